using UnityEngine;

/// <summary>
/// A scene change of the time of day and season (TimeManager's environment table, type 2): the
/// object tagged tag, with its children, is drawn or not (street lamps lit at night, snow in
/// winter ...). Only its renderers are switched, so the object stays in the scene and is found by
/// its tag again.
/// </summary>
public class Visible : TimeEnvironmentSettings.EnvironmentHandler
{
	public string tag;
	public bool isVisible;

	/// <summary>
	/// InTag: the scene object's tag; the colour is not used; InVisible: whether it is drawn.
	/// </summary>
	public void SetParama(string InTag, Color InColor, bool InVisible)
	{
		tag = InTag;
		isVisible = InVisible;
	}

	/// <summary>
	/// Shows or hides the object; the same at the first showing (1) and on a live change (0).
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
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = isVisible;
		}
	}
}
