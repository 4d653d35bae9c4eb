using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The banquet table, read once from Resources/Data/Party.json on first use and keyed by type.
/// </summary>
public class PartyDataManager
{
    private static PartyDataManager m_singleton;

    private Dictionary<PartyType, Party> m_PartyDic;

    public PartyDataManager()
    {
        m_PartyDic = new Dictionary<PartyType, Party>();
        TextAsset text = (TextAsset)Resources.Load("Data/Party");
        foreach (Party row in JsonMapper.ToObject<List<Party>>(text.text))
        {
            m_PartyDic[row.type] = row;
        }
    }

    public static PartyDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new PartyDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for a type the table lacks.
    /// </summary>
    public Party GetData(PartyType type)
    {
        Party data;
        m_PartyDic.TryGetValue(type, out data);
        return data;
    }

    /// <summary>
    /// The table's own rows, Party1 first; PartyDataFromServer keeps them and sets their state.
    /// </summary>
    public Dictionary<PartyType, Party> GetAllData()
    {
        return m_PartyDic;
    }
}
