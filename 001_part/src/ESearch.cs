/// <summary>
/// Positions in the player-search reply's array (Friend.2.cs reads positions 0 to 7), the same
/// leading fields as EFriend: roleName and restaurantName are strings, the rest ints.
/// </summary>
public enum ESearch
{
	roleID,
	roleName,
	headID,
	headModeID,
	bodyModeID,
	sexID,
	restaurantName,
	levelNum,
	max
}
