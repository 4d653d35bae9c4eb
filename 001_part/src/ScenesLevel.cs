/// <summary>
/// Build indexes of the scenes: the game's main scene "UI" (the restaurants) is 1.
/// </summary>
public enum ScenesLevel
{
    UI = 1,
}
