using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The weather table, one row per month 1 to 12, read once from Resources/Data/Weather.json on
/// first use.
/// </summary>
public class WeatherDataManager
{
    private static WeatherDataManager m_singleton;

    private Dictionary<int, Weather> m_WeatherDic;

    public WeatherDataManager()
    {
        m_WeatherDic = new Dictionary<int, Weather>();
        TextAsset text = (TextAsset)Resources.Load("Data/Weather");
        foreach (Weather row in JsonMapper.ToObject<List<Weather>>(text.text))
        {
            m_WeatherDic[row.Month] = row;
        }
    }

    public static WeatherDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new WeatherDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for a month the table lacks.
    /// </summary>
    public Weather GetData(int month)
    {
        Weather data;
        m_WeatherDic.TryGetValue(month, out data);
        return data;
    }
}
