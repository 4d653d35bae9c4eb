/// <summary>
/// A role's or employee's sex, with the server's sex IDs (1 male, 2 female) as values.
/// </summary>
public enum ESex
{
	Male = 1,
	Female = 2
}
