using UnityEngine;

/// <summary>
/// A scene change of the time of day and season (TimeManager's environment table, type 2): the
/// object tagged tag, with its children, is drawn or not (street lamps lit at night, snow in
/// winter ...). Only its renderers are switched, so the object stays in the scene and is found by
/// its tag again.
/// </summary>
public class Visible : TimeEnvironmentSettings.EnvironmentHandler
{
	public bool isVisible;

	/// <summary>
	/// InTag: the scene object's tag; the colour is not used; InVisible: whether it is drawn.
	/// </summary>
	public void SetParama(string InTag, Color InColor, bool InVisible)
	{
		tag = InTag;
		isVisible = InVisible;
	}

	protected override void Apply(GameObject InObject)
	{
		foreach (Renderer r in InObject.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = isVisible;
		}
	}
}
