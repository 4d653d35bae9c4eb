/// <summary>
/// Four field positions, 0 to 3; max, 4, equals their count.
/// </summary>
public enum EPieceGift
{
	roleId,
	froleId,
	froleName,
	fheadId,
	max
}
