/// <summary>
/// The weather that WeatherSystem shows.
/// </summary>
public enum WeatherState
{
	Sunny,
	Rain,
	Snow
}
