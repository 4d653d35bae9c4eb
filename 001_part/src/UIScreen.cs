/// <summary>
/// Screen-wide UI settings. uiScale is how much the UI is scaled on this screen; drag deltas are
/// divided by it so a dragged widget keeps up with the finger. 1 means no scaling.
/// </summary>
public class UIScreen
{
    public static float uiScale = 1f;
}
