// Stand-in for NGUI 3 (renderer, not rebuilt): tweens (UITweener, TweenPosition, TweenScale, TweenAlpha), UIPlayTween
// and SpringPosition. An enabled tween moves its factor from 0 to 1 (or back, when played in reverse) over `duration`
// seconds of Time.deltaTime after `delay`, linearly, in its Update (run by the engine stand-in's frame loop), sets the
// value on the transform or widget, and on reaching the end (style Once) stops and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the tweens.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[NonSerialized] bool mStarted = false;
	[NonSerialized] float mDelayLeft = 0f;
	[NonSerialized] float mFactor = 0f;
	[NonSerialized] float mDirection = 1f;

	void Start() { Update(); }

	void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
			delta = 0f;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		float step = duration > 0f ? delta / duration : 1000f;
		mFactor += step * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			List<EventDelegate> finished = new List<EventDelegate>(onFinished);
			EventDelegate.Execute(finished);
		}
		else OnUpdate(mFactor, false);
	}

	/// <summary>Adds a delegate to run when the tween reaches its end.</summary>
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	/// <summary>Plays the tween towards `to` (forward) or back towards `from`, from where it is.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Puts the tween back at its beginning (0 forward, 1 in reverse); its delay applies again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	/// <summary>Sets the value for the factor.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}

/// <summary>Tweens the local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>Tweens the alpha of the object's widget or panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from * (1f - factor) + to * factor;
	}
}

/// <summary>Plays the tweens of a target object (itself when none), and of its children when includeChildren.</summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public bool includeChildren = false;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens) tw.Play(forward);
	}
}

/// <summary>Springs an object towards a position (no motion here: scripts only switch it off).</summary>
public class SpringPosition : MonoBehaviour { }
