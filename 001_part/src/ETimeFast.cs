/// <summary>
/// The nType of a cs.handler.timeFast request: what is finished at once. The food contest sends
/// its own 2 (FoodContest.cs).
/// </summary>
public enum ETimeFast
{
	Cookbook = 1,
	Restaurant = 3
}
