/// <summary>
/// Positions in the food contest push's array (onRoleMatch): the role, each round's cooldown end
/// time (0 when the round can be played), the number of open tiers and the strengthen count that
/// opens the street tier; max is the length.
/// </summary>
public enum ERoleMatch
{
	roleID,
	matchTime_1,
	matchTime_2,
	matchTime_3,
	matchTime_4,
	matchTime_5,
	matchTime_6,
	matchTime_7,
	openNum,
	intensifyNum,
	max
}
