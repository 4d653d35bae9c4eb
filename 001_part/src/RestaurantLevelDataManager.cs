using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The restaurant level table, read once from Resources/Data/RestaurantLevel.json on first use and
/// keyed by level.
/// </summary>
public class RestaurantLevelDataManager
{
    private static RestaurantLevelDataManager m_singleton;

    private Dictionary<int, RestaurantLevelData> m_LevelDic;

    public RestaurantLevelDataManager()
    {
        m_LevelDic = new Dictionary<int, RestaurantLevelData>();
        TextAsset text = (TextAsset)Resources.Load("Data/RestaurantLevel");
        foreach (RestaurantLevelData row in JsonMapper.ToObject<List<RestaurantLevelData>>(text.text))
        {
            m_LevelDic[row.ID] = row;
        }
    }

    public static RestaurantLevelDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new RestaurantLevelDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for a level the table lacks.
    /// </summary>
    public RestaurantLevelData GetData(int id)
    {
        RestaurantLevelData data;
        m_LevelDic.TryGetValue(id, out data);
        return data;
    }
}
