/// <summary>
/// Null is 0, and the four professions follow at 1 to 4.
/// </summary>
public enum EEmployeeProfession
{
	Null,
	Kitchener,
	Waiter,
	Cashier,
	Greeter
}
