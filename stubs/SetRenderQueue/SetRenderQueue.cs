// Stand-in for the SetRenderQueue helper script (a third-party NGUI add-on, not rebuilt): it would keep a particle
// effect's render queue above the given widget's; nothing is rendered here, so it only holds the widget.
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
	/// <summary>The widget whose draw order the effect follows.</summary>
	public UIWidget uiWidget;
}
