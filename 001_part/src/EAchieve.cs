/// <summary>
/// Six field positions, 0 to 5; max, 6, equals their count.
/// </summary>
internal enum EAchieve
{
	roleID,
	achieveID,
	achieveType,
	itemID,
	state,
	overNum,
	max
}
