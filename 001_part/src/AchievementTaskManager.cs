using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The achievement table, read once from Resources/Data/AchievementTask.json on first use and
/// keyed by id.
/// </summary>
public class AchievementTaskManager
{
    private static AchievementTaskManager m_singleton;

    private Dictionary<int, AchievementTask> m_TaskDic;

    public AchievementTaskManager()
    {
        m_TaskDic = new Dictionary<int, AchievementTask>();
        TextAsset text = (TextAsset)Resources.Load("Data/AchievementTask");
        foreach (AchievementTask row in JsonMapper.ToObject<List<AchievementTask>>(text.text))
        {
            m_TaskDic[row.id] = row;
        }
    }

    public static AchievementTaskManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new AchievementTaskManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// The table's own row (callers clone it before setting progress); null for an id the table lacks.
    /// </summary>
    public AchievementTask GetData(int id)
    {
        AchievementTask data;
        m_TaskDic.TryGetValue(id, out data);
        return data;
    }
}
