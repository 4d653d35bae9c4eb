/// <summary>
/// Internal enum of four kinds, numbered 0 to 3 as listed.
/// </summary>
internal enum CookType
{
	get,
	develop,
	intensify,
	stabilize
}
