using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The advert table, read once from Resources/Data/Advertisement.json on first use and keyed by Id.
/// </summary>
public class AdvertisementDataManager
{
    private static AdvertisementDataManager m_singleton;

    private Dictionary<int, AdvertisementData> m_AdDic;

    public AdvertisementDataManager()
    {
        m_AdDic = new Dictionary<int, AdvertisementData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Advertisement");
        foreach (AdvertisementData row in JsonMapper.ToObject<List<AdvertisementData>>(text.text))
        {
            m_AdDic[row.Id] = row;
        }
    }

    public static AdvertisementDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new AdvertisementDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public AdvertisementData GetData(int id)
    {
        AdvertisementData data;
        m_AdDic.TryGetValue(id, out data);
        return data;
    }
}
