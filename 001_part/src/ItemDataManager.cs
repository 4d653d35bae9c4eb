using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The item table, read once from Resources/Data/Item.json on first use and keyed by item ID.
/// </summary>
public class ItemDataManager
{
    private static ItemDataManager m_singlenton;

    private Dictionary<int, ItemData> m_ItemDic;

    public ItemDataManager()
    {
        m_ItemDic = new Dictionary<int, ItemData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Item");
        foreach (ItemData row in JsonMapper.ToObject<List<ItemData>>(text.text))
        {
            m_ItemDic[row.ID] = row;
        }
    }

    public static ItemDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new ItemDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public ItemData GetData(int id)
    {
        ItemData data;
        m_ItemDic.TryGetValue(id, out data);
        return data;
    }

    public Dictionary<int, ItemData> GetItemData()
    {
        return m_ItemDic;
    }
}
