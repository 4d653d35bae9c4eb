/// <summary>
/// The five banquets; the value is the number in the screen's "Item/Party1".."Party5" names.
/// </summary>
public enum PartyType
{
	Party1 = 1,
	Party2,
	Party3,
	Party4,
	Party5
}
