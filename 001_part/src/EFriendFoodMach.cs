/// <summary>
/// Five field positions, 0 to 4; max, 5, equals their count.
/// </summary>
public enum EFriendFoodMach
{
	roleName,
	headID,
	cookbookID,
	medal,
	score,
	max
}
