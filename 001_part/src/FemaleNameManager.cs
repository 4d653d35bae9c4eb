using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The given names for a female role that CreatRole's dice draws from, read once from Resources/Data/FemaleName.json
/// on first use and keyed by ID as a string ("1", "2", ...).
/// </summary>
public class FemaleNameManager
{
    public class NameRow
    {
        public int ID;
        public string FemaleName;
    }

    private static FemaleNameManager m_singlenton;

    private Dictionary<string, NameRow> m_NameDic;

    public FemaleNameManager()
    {
        m_NameDic = new Dictionary<string, NameRow>();
        TextAsset text = (TextAsset)Resources.Load("Data/FemaleName");
        foreach (NameRow row in JsonMapper.ToObject<List<NameRow>>(text.text))
        {
            m_NameDic[row.ID.ToString()] = row;
        }
    }

    public static FemaleNameManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new FemaleNameManager();
        }
        return m_singlenton;
    }

    public Dictionary<string, NameRow> GetData()
    {
        return m_NameDic;
    }
}
