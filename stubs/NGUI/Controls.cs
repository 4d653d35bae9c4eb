// Stand-in for NGUI 3 (renderer, not rebuilt): the controls (UIButtonColor, UIButton, UIToggle, UIProgressBar,
// UISlider, UIInput, UIScrollView, UIDragScrollView). They hold their values; UIButton runs its onClick delegates and
// UIToggle flips and runs onChange when the object gets the OnClick message (UICamera.Notify or SendMessage).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the NGUI controls that hold widgets.</summary>
public abstract class UIWidgetContainer : MonoBehaviour { }

/// <summary>The colour of a button's widget.</summary>
public class UIButtonColor : UIWidgetContainer
{
	[NonSerialized] Color mDefaultColor;
	[NonSerialized] bool mColorInit;

	/// <summary>The widget's colour in the normal state (the widget's own colour until set).</summary>
	public Color defaultColor
	{
		get
		{
			if (!mColorInit) InitColor();
			return mDefaultColor;
		}
		set
		{
			mColorInit = true;
			mDefaultColor = value;
		}
	}

	void InitColor()
	{
		mColorInit = true;
		UIWidget w = GetComponent<UIWidget>();
		mDefaultColor = w != null ? w.color : Color.white;
	}

	/// <summary>Puts the normal-state colour back on the widget.</summary>
	public void UpdateColor(bool instant)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = defaultColor;
	}
}

/// <summary>A button: runs its onClick delegates when clicked while enabled.</summary>
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[NonSerialized] string mNormalSprite;
	static UIButton current;

	/// <summary>
	/// The button takes clicks when it is enabled and its collider (if it has one) is enabled; setting it
	/// switches the collider, or the button itself when it has no collider.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			if (col != null) return col.enabled;
			Collider2D c2d = GetComponent<Collider2D>();
			if (c2d != null) return c2d.enabled;
			return true;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) { col.enabled = value; return; }
			Collider2D c2d = GetComponent<Collider2D>();
			if (c2d != null) { c2d.enabled = value; return; }
			enabled = value;
		}
	}

	/// <summary>The sprite shown in the normal state: setting it also sets the object's UISprite.</summary>
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite sp = GetComponent<UISprite>();
				if (sp != null) mNormalSprite = sp.spriteName;
			}
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}

	void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}
}

/// <summary>A check box or tab: flips on a click and runs onChange when its value changes.</summary>
public class UIToggle : UIWidgetContainer
{
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[NonSerialized] bool mIsActive;
	[NonSerialized] bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) { startsActive = value; return; }
			if (mIsActive == value) return;
			mIsActive = value;
			EventDelegate.Execute(onChange);
		}
	}

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		value = startsActive;
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

/// <summary>A progress bar: its value lies between 0 and 1.</summary>
public class UIProgressBar : UIWidgetContainer
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

/// <summary>A slider: a progress bar with a thumb.</summary>
public class UISlider : UIProgressBar { }

/// <summary>A text input: holds its text.</summary>
public class UIInput : MonoBehaviour
{
	string mValue = "";
	[NonSerialized] bool mSelected;

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}

	/// <summary>Selection of the input (no keyboard here).</summary>
	public void OnSelect(bool isSelected) { mSelected = isSelected; }
}

/// <summary>A scrolled list: no content is rendered or scrolled, so resetting its position changes nothing.</summary>
public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

/// <summary>Lets a drag on the object scroll the given scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
