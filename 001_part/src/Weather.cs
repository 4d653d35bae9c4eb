/// <summary>
/// A month's weather (Resources/Data/Weather.json): Probability is the chance in percent that
/// rain or snow falls on a day of that month, Type which of the two falls.
/// </summary>
public class Weather
{
    public int Month;
    public int Probability;
    public WeatherState Type;
}
