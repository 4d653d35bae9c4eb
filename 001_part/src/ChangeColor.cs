using UnityEngine;

/// <summary>
/// A scene change of the time of day and season (TimeManager's environment table, type 1): the
/// object tagged tag, with its children, takes the colour given (the season's day or night
/// colour) on its widgets.
/// </summary>
public class ChangeColor : TimeEnvironmentSettings.EnvironmentHandler
{
	public string tag;
	public Color color;

	/// <summary>
	/// InTag: the scene object's tag; InColor: its colour; the flag is not used (a colour change
	/// always applies).
	/// </summary>
	public void SetParama(string InTag, Color InColor, bool InFlag)
	{
		tag = InTag;
		color = InColor;
	}

	/// <summary>
	/// Colours the object; the same at the first showing (1) and on a live change (0).
	/// </summary>
	public override void Do(int InFlag)
	{
		if (string.IsNullOrEmpty(tag))
		{
			return;
		}
		GameObject go = GameObject.FindGameObjectWithTag(tag);
		if (go == null)
		{
			return;
		}
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			w.color = color;
		}
	}
}
