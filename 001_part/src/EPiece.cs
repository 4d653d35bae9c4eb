/// <summary>
/// Six field positions, 0 to 5; max, 6, equals their count.
/// </summary>
public enum EPiece
{
	roleId,
	pId,
	cookId,
	num,
	star,
	reqNum,
	max
}
