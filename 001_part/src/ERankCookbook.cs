/// <summary>
/// Five field positions, 0 to 4; max, 5, equals their count.
/// </summary>
public enum ERankCookbook
{
	rolePos,
	roleID,
	roleName,
	cookbookID,
	price,
	max
}
