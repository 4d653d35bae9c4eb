using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The restaurant grade table, read once from Resources/Data/Grade.json on first use and keyed by
/// restaurant level. Grade holds the two upper limits of the furnishings' total points: up to
/// Grade[0] is grade 1, up to Grade[1] grade 2, above it grade 3.
/// </summary>
public class GradeDataManager
{
    public class GradeData
    {
        public int Level;
        public int[] Grade;
    }

    private static GradeDataManager m_singleton;

    private Dictionary<int, GradeData> m_GradeDic;

    public GradeDataManager()
    {
        m_GradeDic = new Dictionary<int, GradeData>();
        TextAsset text = (TextAsset)Resources.Load("Data/Grade");
        foreach (GradeData row in JsonMapper.ToObject<List<GradeData>>(text.text))
        {
            m_GradeDic[row.Level] = row;
        }
    }

    public static GradeDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new GradeDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for a level the table lacks.
    /// </summary>
    public GradeData GetData(int level)
    {
        GradeData data;
        m_GradeDic.TryGetValue(level, out data);
        return data;
    }
}
