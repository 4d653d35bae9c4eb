using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The daily activity tasks, read once from Resources/Data/BriskTask.json on first use and keyed by Id.
/// </summary>
public class BriskTaskDataManager
{
    private static BriskTaskDataManager m_singlenton;

    private Dictionary<int, BriskTaskData> m_TaskDic;

    public BriskTaskDataManager()
    {
        m_TaskDic = new Dictionary<int, BriskTaskData>();
        TextAsset text = (TextAsset)Resources.Load("Data/BriskTask");
        foreach (BriskTaskData row in JsonMapper.ToObject<List<BriskTaskData>>(text.text))
        {
            m_TaskDic[row.Id] = row;
        }
    }

    public static BriskTaskDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new BriskTaskDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for an Id the table lacks.
    /// </summary>
    public BriskTaskData GetData(int id)
    {
        BriskTaskData data;
        m_TaskDic.TryGetValue(id, out data);
        return data;
    }

    public Dictionary<int, BriskTaskData> GetAllData()
    {
        return m_TaskDic;
    }
}
