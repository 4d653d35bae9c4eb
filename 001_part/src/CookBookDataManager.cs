using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The recipe table, read once from Resources/Data/CookBook.json on first use and keyed by ID.
/// </summary>
public class CookBookDataManager
{
    private static CookBookDataManager m_singlenton;

    private Dictionary<int, CookBookData> m_CookBookDic;

    public CookBookDataManager()
    {
        m_CookBookDic = new Dictionary<int, CookBookData>();
        TextAsset text = (TextAsset)Resources.Load("Data/CookBook");
        foreach (CookBookData row in JsonMapper.ToObject<List<CookBookData>>(text.text))
        {
            m_CookBookDic[row.ID] = row;
        }
    }

    public static CookBookDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new CookBookDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public CookBookData GetData(int id)
    {
        CookBookData data;
        m_CookBookDic.TryGetValue(id, out data);
        return data;
    }
}
