// Not MONEYTYPE.cs: the compiler takes file names without case, and MoneyType.cs is another class.
/// <summary>
/// Decorate-screen price types, as ItemShop.PriceType holds them: DIAMOND is the gold price
/// (shown with the gold sprite, counted by MakeSure.ChangeMoney as 7), CASH the RMB price (6).
/// </summary>
public enum MONEYTYPE
{
	CASH = 6,
	DIAMOND = 7
}
