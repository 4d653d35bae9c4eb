// Stand-in for iTween (a third-party Unity tweening script, not rebuilt): Hash and MoveTo. MoveTo adds an iTween
// component that moves the object's world position to "position" (or along the points of "path", in straight lines,
// to its last point) over "time" seconds (or at "speed" units a second; 1 second when neither is given), in its Update
// over Time.deltaTime, then removes itself. A new MoveTo on an object replaces the one still running there. Only the
// linear ease is known; loopType "none" is the only loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Vector3[] mPoints;
	float[] mLengths;
	float mTotal;
	float mTime;
	float mElapsed;

	/// <summary>A table of the argument pairs name, value.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
		return table;
	}

	/// <summary>Moves target to "position" or along "path", over "time" or at "speed".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null) return;
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;

		List<Vector3> points = new List<Vector3>();
		Vector3 start = target.transform.position;
		points.Add(start);
		if (a.ContainsKey("path"))
		{
			foreach (object p in (IEnumerable)a["path"])
			{
				Vector3 v = p is Transform ? ((Transform)p).position : (Vector3)p;
				if (points.Count == 1 && v == start) continue;
				points.Add(v);
			}
		}
		else if (a.ContainsKey("position"))
		{
			object p = a["position"];
			points.Add(p is Transform ? ((Transform)p).position : (Vector3)p);
		}
		else return;

		foreach (iTween old in target.GetComponents<iTween>())
		{
			old.mPoints = null;
			Destroy(old);
		}

		iTween tween = target.AddComponent<iTween>();
		tween.mPoints = points.ToArray();
		tween.mLengths = new float[points.Count];
		for (int i = 1; i < points.Count; ++i)
		{
			tween.mLengths[i] = Vector3.Distance(points[i - 1], points[i]);
			tween.mTotal += tween.mLengths[i];
		}
		if (a.ContainsKey("time")) tween.mTime = Convert.ToSingle(a["time"]);
		else if (a.ContainsKey("speed"))
		{
			float speed = Convert.ToSingle(a["speed"]);
			tween.mTime = speed > 0f ? tween.mTotal / speed : 0f;
		}
		else tween.mTime = 1f;
	}

	void Update()
	{
		if (mPoints == null) return;
		mElapsed += Time.deltaTime;
		float percentage = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		transform.position = PointAt(percentage);
		if (percentage >= 1f)
		{
			mPoints = null;
			Destroy(this);
		}
	}

	/// <summary>The point at the given share of the path's length.</summary>
	Vector3 PointAt(float percentage)
	{
		if (percentage >= 1f || mTotal <= 0f) return mPoints[mPoints.Length - 1];
		float along = percentage * mTotal;
		for (int i = 1; i < mPoints.Length; ++i)
		{
			if (along <= mLengths[i] && mLengths[i] > 0f) return Vector3.Lerp(mPoints[i - 1], mPoints[i], along / mLengths[i]);
			along -= mLengths[i];
		}
		return mPoints[mPoints.Length - 1];
	}
}
