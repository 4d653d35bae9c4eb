/// <summary>
/// Positions in one entry of a gift's item list (GiftCPNetDao reads them in turn up to max).
/// </summary>
public enum ETempPieceGift
{
	id,
	max
}
