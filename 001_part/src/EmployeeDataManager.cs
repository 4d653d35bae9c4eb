using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The staff table, read once from Resources/Data/Employee.json on first use and keyed by ID.
/// </summary>
public class EmployeeDataManager
{
    private static EmployeeDataManager m_singleton;

    private Dictionary<int, EmployeeData> m_EmployeeDic;

    public EmployeeDataManager()
    {
        m_EmployeeDic = new Dictionary<int, EmployeeData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Employee");
        foreach (EmployeeData row in JsonMapper.ToObject<List<EmployeeData>>(text.text))
        {
            m_EmployeeDic[row.ID] = row;
        }
    }

    public static EmployeeDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new EmployeeDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public EmployeeData GetData(int id)
    {
        EmployeeData data;
        m_EmployeeDic.TryGetValue(id, out data);
        return data;
    }
}
