using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The general shop's goods table, read once from Resources/Data/RandomShop.json on first use;
/// the server names the goods of each refresh by these IDs.
/// </summary>
public class RandomShopManager
{
    private static RandomShopManager m_singleton;

    private Dictionary<int, RandomShopData> m_ShopDic;

    public RandomShopManager()
    {
        m_ShopDic = new Dictionary<int, RandomShopData>();
        TextAsset text = (TextAsset)Resources.Load("Data/RandomShop");
        foreach (RandomShopData row in JsonMapper.ToObject<List<RandomShopData>>(text.text))
        {
            m_ShopDic[row.Id] = row;
        }
    }

    public static RandomShopManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new RandomShopManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public RandomShopData GetDataByKey(int key)
    {
        RandomShopData data;
        m_ShopDic.TryGetValue(key, out data);
        return data;
    }
}
