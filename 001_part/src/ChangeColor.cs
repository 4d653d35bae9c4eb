using UnityEngine;

/// <summary>
/// A scene change of the time of day and season (TimeManager's environment table, type 1): the
/// object tagged tag, with its children, takes the colour given (the season's day or night
/// colour) on its widgets.
/// </summary>
public class ChangeColor : TimeEnvironmentSettings.EnvironmentHandler
{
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

	protected override void Apply(GameObject InObject)
	{
		foreach (UIWidget w in InObject.GetComponentsInChildren<UIWidget>(true))
		{
			w.color = color;
		}
	}
}
