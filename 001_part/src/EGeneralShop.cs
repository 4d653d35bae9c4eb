/// <summary>
/// ID1 through ID4 sit at 0 to 3; Max, 4, equals their count.
/// </summary>
public enum EGeneralShop
{
	ID1,
	ID2,
	ID3,
	ID4,
	Max
}
