using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The banquet venue table, read once from Resources/Data/Address.json on first use and keyed by ID.
/// </summary>
public class AddressDataManager
{
    private static AddressDataManager m_singleton;

    private Dictionary<int, AddressData> m_AddressDic;

    public AddressDataManager()
    {
        m_AddressDic = new Dictionary<int, AddressData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Address");
        foreach (AddressData row in JsonMapper.ToObject<List<AddressData>>(text.text))
        {
            m_AddressDic[row.ID] = row;
        }
    }

    public static AddressDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new AddressDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public AddressData GetData(int id)
    {
        AddressData data;
        m_AddressDic.TryGetValue(id, out data);
        return data;
    }

    public Dictionary<int, AddressData> GetAllAddress()
    {
        return m_AddressDic;
    }
}
