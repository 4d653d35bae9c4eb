using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The recruitment table, read once from Resources/Data/EmployeeCall.json on first use and keyed
/// by ECallType.
/// </summary>
public class EmployeeCallDataManager
{
    private static EmployeeCallDataManager m_singleton;

    private Dictionary<int, EmployeeCallData> m_CallDic;

    public EmployeeCallDataManager()
    {
        m_CallDic = new Dictionary<int, EmployeeCallData>();
        TextAsset text = (TextAsset)Resources.Load("Data/EmployeeCall");
        foreach (EmployeeCallData row in JsonMapper.ToObject<List<EmployeeCallData>>(text.text))
        {
            m_CallDic[row.ID] = row;
        }
    }

    public static EmployeeCallDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new EmployeeCallDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for a kind the table lacks.
    /// </summary>
    public EmployeeCallData GetData(ECallType InType)
    {
        EmployeeCallData data;
        m_CallDic.TryGetValue((int)InType, out data);
        return data;
    }
}
