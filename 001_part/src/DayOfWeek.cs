/// <summary>
/// Seven days numbered from Sunday at 0 to Saturday at 6.
/// </summary>
public enum DayOfWeek
{
	Sunday,
	Monday,
	Tuesday,
	Wednesday,
	Thursday,
	Friday,
	Saturday
}
