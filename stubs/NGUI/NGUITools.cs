// Stand-in for NGUI 3 (renderer, not rebuilt): NGUITools (the helpers the scripts call) and RealTime (time that
// ignores the time scale; here the engine stand-in's clock).
using UnityEngine;

/// <summary>NGUI helper functions.</summary>
public static class NGUITools
{
	/// <summary>Instantiates prefab under parent, at its origin with no rotation and unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	/// <summary>Detaches the object (so layouts skip it at once) and destroys it.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>True when the object exists and is active in the hierarchy.</summary>
	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	/// <summary>The component of type T on the object or its nearest parent that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	/// <summary>The component of type T on the transform's object or its nearest parent that has one.</summary>
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>Widgets would redraw under their new parent; nothing is drawn here.</summary>
	public static void MarkParentAsChanged(GameObject go) { }
}

/// <summary>Time unaffected by the time scale.</summary>
public class RealTime : MonoBehaviour
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}
