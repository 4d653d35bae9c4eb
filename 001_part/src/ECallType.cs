/// <summary>
/// Four kinds numbered from 1, so values run 1 to 4.
/// </summary>
public enum ECallType
{
	online = 1,
	recommend,
	recruit,
	headhunting
}
