/// <summary>
/// Tutorial tasks named by kind; the value is the task id that TutorialManager.isTheTask checks.
/// </summary>
public enum itemtype
{
    cook = 2003,    // buy a recipe
}
