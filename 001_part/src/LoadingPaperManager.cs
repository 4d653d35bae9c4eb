using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The hints shown on the loading screen, read once from Resources/Data/LoadingPaper.json on
/// first use and keyed by ID (1, 2, ...).
/// </summary>
public class LoadingPaperManager
{
    public class Paper
    {
        public int ID;
        public string Content;
    }

    private static LoadingPaperManager m_singlenton;

    private Dictionary<int, Paper> m_PaperDic;

    public LoadingPaperManager()
    {
        m_PaperDic = new Dictionary<int, Paper>();
        TextAsset text = (TextAsset)Resources.Load("Data/LoadingPaper");
        foreach (Paper row in JsonMapper.ToObject<List<Paper>>(text.text))
        {
            m_PaperDic[row.ID] = row;
        }
    }

    public static LoadingPaperManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new LoadingPaperManager();
        }
        return m_singlenton;
    }

    public int GetLoadingPaperCount()
    {
        return m_PaperDic.Count;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public Paper GetData(int id)
    {
        Paper data;
        m_PaperDic.TryGetValue(id, out data);
        return data;
    }
}
