/// <summary>
/// Ten field positions, 0 to 9; max, 10, equals their count.
/// </summary>
public enum EFriend
{
	roleID,
	roleName,
	headID,
	headModeID,
	bodyModeID,
	sexID,
	restaurantName,
	levelNum,
	closeNum,
	employTime,
	max
}
