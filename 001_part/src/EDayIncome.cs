/// <summary>
/// Nine field positions, 0 to 8; max, 9, equals their count.
/// </summary>
public enum EDayIncome
{
	customNum,
	moneyNum,
	famousNum,
	lowPower,
	isOnline,
	dayMoney,
	customProfitOne,
	customProfitTwo,
	customProfitThree,
	max
}
