/// <summary>
/// Which recipe-piece request is waiting for its reply: asking friends for help or combining.
/// </summary>
public enum UpLoadState
{
	Help,
	Combine
}
