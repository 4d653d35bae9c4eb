using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The family names that CreatRole's dice draws from, read once from Resources/Data/FamilyName.json
/// on first use and keyed by ID as a string ("1", "2", ...).
/// </summary>
public class FamilyNameManager
{
    public class NameRow
    {
        public int ID;
        public string Familyname;
    }

    private static FamilyNameManager m_singlenton;

    private Dictionary<string, NameRow> m_NameDic;

    public FamilyNameManager()
    {
        m_NameDic = new Dictionary<string, NameRow>();
        TextAsset text = (TextAsset)Resources.Load("Data/FamilyName");
        foreach (NameRow row in JsonMapper.ToObject<List<NameRow>>(text.text))
        {
            m_NameDic[row.ID.ToString()] = row;
        }
    }

    public static FamilyNameManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new FamilyNameManager();
        }
        return m_singlenton;
    }

    public Dictionary<string, NameRow> GetData()
    {
        return m_NameDic;
    }
}
