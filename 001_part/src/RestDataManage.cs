using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The restaurant table, read once from Resources/Data/Restaurant.json on first use and keyed by
/// restaurant ID.
/// </summary>
public class RestDataManage
{
    private static RestDataManage m_singlenton;

    private Dictionary<int, RestaurantData> m_RestDic;

    public RestDataManage()
    {
        m_RestDic = new Dictionary<int, RestaurantData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Restaurant");
        foreach (RestaurantData row in JsonMapper.ToObject<List<RestaurantData>>(text.text))
        {
            m_RestDic[row.ID] = row;
        }
    }

    public static RestDataManage GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new RestDataManage();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public RestaurantData GetData(int id)
    {
        RestaurantData data;
        m_RestDic.TryGetValue(id, out data);
        return data;
    }

    public Dictionary<int, RestaurantData> GetAllData()
    {
        return m_RestDic;
    }
}
