/// <summary>
/// Ten field positions, 0 to 9; max, 10, equals their count.
/// </summary>
public enum ENear
{
	RoleID,
	RoleName,
	HeadId,
	HeadModelId,
	BodyModelId,
	SexID,
	RestName,
	Star,
	PosX,
	PosY,
	max
}
