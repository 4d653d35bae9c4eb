/// <summary>
/// Three field positions, 0 to 2; max, 3, equals their count.
/// </summary>
public enum EDepot
{
	tempID,
	roleID,
	currentNum,
	max
}
