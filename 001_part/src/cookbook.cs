/// <summary>
/// Steps of the buy-a-recipe tutorial; the value is the step that TutorialManager.isTheTask checks.
/// </summary>
public enum cookbook
{
    one = 1,    // buy the first recipe
}
