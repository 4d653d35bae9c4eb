using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// A table of names that CreatRole's dice draws from, read once from Resources/Data/&lt;table&gt;.json
/// on first use and keyed by ID as a string ("1", "2", ...). TManager is the table's manager,
/// TRow its row (the ID and the name).
/// </summary>
public class NameManager<TManager, TRow>
    where TManager : NameManager<TManager, TRow>, new()
    where TRow : NameRow
{
    private static TManager m_singlenton;

    private Dictionary<string, TRow> m_NameDic;

    protected NameManager(string InTable)
    {
        m_NameDic = new Dictionary<string, TRow>();
        TextAsset text = (TextAsset)Resources.Load("Data/" + InTable);
        foreach (TRow row in JsonMapper.ToObject<List<TRow>>(text.text))
        {
            m_NameDic[row.ID.ToString()] = row;
        }
    }

    public static TManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new TManager();
        }
        return m_singlenton;
    }

    public Dictionary<string, TRow> GetData()
    {
        return m_NameDic;
    }
}
