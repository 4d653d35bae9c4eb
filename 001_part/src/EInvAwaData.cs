/// <summary>
/// Four field positions numbered 0 to 3, with no trailing count member.
/// </summary>
public enum EInvAwaData
{
	roleID,
	roleName,
	restLevel,
	prizeNum
}
