using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The branch table, read once from Resources/Data/OpenRestaurant.json on first use and keyed by
/// the number of the restaurant it opens.
/// </summary>
public class OpenRestaurantDataManager
{
    private static OpenRestaurantDataManager m_singlenton;

    private Dictionary<int, OpenRestaurantData> m_OpenDic;

    public OpenRestaurantDataManager()
    {
        m_OpenDic = new Dictionary<int, OpenRestaurantData>();
        TextAsset text = (TextAsset)Resources.Load("Data/OpenRestaurant");
        foreach (OpenRestaurantData row in JsonMapper.ToObject<List<OpenRestaurantData>>(text.text))
        {
            m_OpenDic[row.ID] = row;
        }
    }

    public static OpenRestaurantDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new OpenRestaurantDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null past the last restaurant that can be opened.
    /// </summary>
    public OpenRestaurantData GetData(int id)
    {
        OpenRestaurantData data;
        m_OpenDic.TryGetValue(id, out data);
        return data;
    }
}
