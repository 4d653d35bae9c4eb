/// <summary>
/// Fourteen field positions, 0 to 13; max, 14, equals their count.
/// </summary>
public enum EEmployee
{
	RoleID,
	EmployeeID,
	RestaurantID,
	LoyalNum,
	LevelNum,
	ExpNum,
	Cook,
	Develop,
	Charm,
	Speed,
	State,
	UpOrder,
	DevelopID,
	Power,
	max
}
