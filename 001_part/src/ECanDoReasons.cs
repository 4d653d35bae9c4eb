/// <summary>
/// Success is 0; the eleven other members follow at 1 through 11.
/// </summary>
public enum ECanDoReasons
{
	Success,
	Unknown,
	NotYourItem,
	ExtendMaxSize,
	LoyaltyMaxSize,
	ExtendMaxRecruit,
	GoldLack,
	RMBLack,
	PropLack,
	OpLocked,
	PowerFull,
	ConfigError
}
