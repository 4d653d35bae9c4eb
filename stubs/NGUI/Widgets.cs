// Stand-in for NGUI 3 (renderer, not rebuilt): the widgets and panels (UIRect, UIWidget, UISprite, UILabel,
// UITexture, UI2DSprite, UI2DSpriteAnimation, UIAtlas/UISpriteData, UIPanel, UIRoot). Nothing is drawn: each widget
// holds the values the scripts give it (text, sprite name, size, depth, colour, alpha) so that they can be read back.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels.</summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>Alpha of the rectangle (widget colour alpha, or panel alpha).</summary>
	public abstract float alpha { get; set; }

	/// <summary>Anchors follow nothing here: no screen layout is computed.</summary>
	public void UpdateAnchors() { }
}

/// <summary>A widget: size, depth and colour, as set.</summary>
public class UIWidget : UIRect
{
	protected Color mColor = Color.white;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>Places the widget (centre pivot) on the given rectangle of its parent and takes its size.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Floor(x + width * 0.5f + 0.5f);
		pos.y = Mathf.Floor(y + height * 0.5f + 0.5f);
		transform.localPosition = pos;
		mWidth = Mathf.FloorToInt(width + 0.5f);
		mHeight = Mathf.FloorToInt(height + 0.5f);
	}

	/// <summary>No pixels here: the size stays as set.</summary>
	public virtual void MakePixelPerfect() { }
}

/// <summary>Base of the sprite widgets.</summary>
public abstract class UIBasicSprite : UIWidget { }

/// <summary>Size of one sprite of an atlas.</summary>
public class UISpriteData
{
	public string name = "Sprite";
	public int width = 0;
	public int height = 0;
}

/// <summary>A sprite atlas: only the list of its sprites and their sizes (no texture).</summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in spriteList)
			if (s != null && s.name == name) return s;
		return null;
	}
}

/// <summary>A sprite from an atlas, named by spriteName.</summary>
public class UISprite : UIBasicSprite
{
	string mSpriteName;

	/// <summary>The atlas the sprite comes from (none unless the host sets one).</summary>
	public UIAtlas atlas;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>
	/// The sprite's data: from the atlas when there is one (null when the atlas lacks the name); with no atlas
	/// (no art here) a sprite of the widget's own size, or null when no sprite name is set.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		if (atlas != null) return atlas.GetSprite(mSpriteName);
		if (string.IsNullOrEmpty(mSpriteName)) return null;
		UISpriteData sd = new UISpriteData();
		sd.name = mSpriteName;
		sd.width = mWidth;
		sd.height = mHeight;
		return sd;
	}
}

/// <summary>A text label: holds its text.</summary>
public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

/// <summary>A widget that shows a texture (none here).</summary>
public class UITexture : UIBasicSprite { }

/// <summary>A widget that shows a Unity 2D sprite (none here).</summary>
public class UI2DSprite : UIBasicSprite { }

/// <summary>Frame animation of a UI2DSprite: Play only marks it playing (no frames are drawn).</summary>
public class UI2DSpriteAnimation : MonoBehaviour
{
	[NonSerialized] bool mActive;

	public bool isPlaying { get { return enabled && mActive; } }

	public void Play()
	{
		mActive = true;
		enabled = true;
	}
}

/// <summary>A panel: depth, alpha and the offset of its clipping region, as set.</summary>
public class UIPanel : UIRect
{
	int mDepth = 0;
	float mAlpha = 1f;
	Vector2 mClipOffset = Vector2.zero;

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}
}

/// <summary>The root of a UI: no screen here, so one UI unit is one pixel.</summary>
public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment { get { return 1f; } }
}
