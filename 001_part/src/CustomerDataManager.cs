using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The guest table, read once from Resources/Data/Customer.json on first use and keyed by ID.
/// </summary>
public class CustomerDataManager
{
    private static CustomerDataManager m_singleton;

    private Dictionary<string, CustomerData> m_CustomerDic;

    public CustomerDataManager()
    {
        m_CustomerDic = new Dictionary<string, CustomerData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Customer");
        foreach (CustomerData row in JsonMapper.ToObject<List<CustomerData>>(text.text))
        {
            m_CustomerDic[row.ID] = row;
        }
    }

    public static CustomerDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new CustomerDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public CustomerData GetData(string id)
    {
        CustomerData data;
        m_CustomerDic.TryGetValue(id, out data);
        return data;
    }
}
