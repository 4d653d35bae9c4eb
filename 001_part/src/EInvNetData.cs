/// <summary>
/// Five field positions, 0 to 4; max, 5, equals their count.
/// </summary>
public enum EInvNetData
{
	roleID,
	roleName,
	headID,
	restLevel,
	prizeNum,
	max
}
