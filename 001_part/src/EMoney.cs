/// <summary>
/// Explicit codes: RMB is 6, the next four are 7 to 10, and QinMiDu is 20.
/// </summary>
public enum EMoney
{
	RMB = 6,
	Gold,
	MeiShiJiJin,
	Wood,
	Stone,
	QinMiDu = 20
}
