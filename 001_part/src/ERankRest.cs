/// <summary>
/// Six field positions, 0 to 5; max, 6, equals their count.
/// </summary>
public enum ERankRest
{
	rolePos,
	roleID,
	roleName,
	restNum,
	restMax,
	restName,
	max
}
