using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The shop table, read once from Resources/Data/ItemShop.json on first use and keyed by shop ID.
/// </summary>
public class ItemShopManager
{
    private static ItemShopManager m_singleton;

    /// <summary>
    /// Every shop row by shop ID; the decorate screen lists those of its tab's ShopType.
    /// </summary>
    public Dictionary<int, ItemShop> DecorateGoodsDir { get; private set; }

    public ItemShopManager()
    {
        DecorateGoodsDir = new Dictionary<int, ItemShop>();
        TextAsset text = (TextAsset)Resources.Load("Data/ItemShop");
        foreach (ItemShop row in JsonMapper.ToObject<List<ItemShop>>(text.text))
        {
            DecorateGoodsDir[row.Id] = row;
        }
    }

    public static ItemShopManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new ItemShopManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public ItemShop GetData(int id)
    {
        ItemShop data;
        DecorateGoodsDir.TryGetValue(id, out data);
        return data;
    }
}
