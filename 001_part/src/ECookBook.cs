/// <summary>
/// Sixteen field positions, 0 to 15; max, 16, equals their count.
/// </summary>
public enum ECookBook
{
	RoleID,
	CookbookID,
	State,
	Color,
	Odour,
	Taste,
	EndTime,
	IsShare,
	Direct,
	cookerID,
	score,
	medal_1,
	medal_2,
	medal_3,
	medal_4,
	medal_5,
	max
}
