/// <summary>
/// Four customer states numbered 0 to 3 in listed order.
/// </summary>
public enum CustomerState
{
	eating,
	coming,
	going,
	passerby
}
