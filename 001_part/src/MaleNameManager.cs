using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The given names for a male role that CreatRole's dice draws from, read once from Resources/Data/MaleName.json
/// on first use and keyed by ID as a string ("1", "2", ...).
/// </summary>
public class MaleNameManager
{
    public class NameRow
    {
        public int ID;
        public string MaleName;
    }

    private static MaleNameManager m_singlenton;

    private Dictionary<string, NameRow> m_NameDic;

    public MaleNameManager()
    {
        m_NameDic = new Dictionary<string, NameRow>();
        TextAsset text = (TextAsset)Resources.Load("Data/MaleName");
        foreach (NameRow row in JsonMapper.ToObject<List<NameRow>>(text.text))
        {
            m_NameDic[row.ID.ToString()] = row;
        }
    }

    public static MaleNameManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new MaleNameManager();
        }
        return m_singlenton;
    }

    public Dictionary<string, NameRow> GetData()
    {
        return m_NameDic;
    }
}
