/// <summary>
/// Three states numbered 0, 1 and 2 in declared order.
/// </summary>
public enum CPState
{
	Help,
	Helping,
	Completed
}
