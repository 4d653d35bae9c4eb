using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The system table, read once from Resources/Data/SystemJson.json on first use and keyed by ID.
/// </summary>
public class SystemJsonData
{
    private static SystemJsonData m_singlenton;

    private Dictionary<int, SystemJson> m_SystemDic;

    public SystemJsonData()
    {
        m_SystemDic = new Dictionary<int, SystemJson>();
        TextAsset text = (TextAsset)Resources.Load("Data/SystemJson");
        foreach (SystemJson row in JsonMapper.ToObject<List<SystemJson>>(text.text))
        {
            m_SystemDic[row.ID] = row;
        }
    }

    public static SystemJsonData GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new SystemJsonData();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public SystemJson GetDataByKey(int id)
    {
        SystemJson data;
        m_SystemDic.TryGetValue(id, out data);
        return data;
    }
}
