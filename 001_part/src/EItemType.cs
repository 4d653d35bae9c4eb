/// <summary>
/// The values of ItemData.ItemType that the general shop tells apart.
/// </summary>
public enum EItemType
{
	CookBookChip = 5,
	MakeSauce = 6,
	Blood = 8,
	PieceType = 9
}
