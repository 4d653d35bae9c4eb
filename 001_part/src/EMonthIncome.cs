/// <summary>
/// roleID is 0 and month_n sits at n; max is 13.
/// </summary>
public enum EMonthIncome
{
	roleID,
	month_1,
	month_2,
	month_3,
	month_4,
	month_5,
	month_6,
	month_7,
	month_8,
	month_9,
	month_10,
	month_11,
	month_12,
	max
}
