/// <summary>
/// Seven field positions, 0 to 6; max, 7, equals their count.
/// </summary>
public enum ERankEmployee
{
	rolePos,
	roleID,
	roleName,
	restName,
	restLevel,
	employeeID,
	state,
	max
}
