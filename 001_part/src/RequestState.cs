/// <summary>
/// The state of a DAO's request; a DAO starts in Default.
/// </summary>
public enum RequestState
{
    Default,
}
