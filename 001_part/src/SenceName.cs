/// <summary>
/// The game's scenes, as LodingSence records them.
/// </summary>
public enum SenceName
{
    LOGIN,
}
