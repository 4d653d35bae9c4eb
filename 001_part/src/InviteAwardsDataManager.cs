using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The invite rewards, read once from Resources/Data/InviteAwards.json on first use and keyed by stage.
/// </summary>
public class InviteAwardsDataManager
{
    private static InviteAwardsDataManager m_singleton;

    private Dictionary<int, InviteAwardsData> m_AwardsDic;

    public InviteAwardsDataManager()
    {
        m_AwardsDic = new Dictionary<int, InviteAwardsData>();
        TextAsset text = (TextAsset)Resources.Load("Data/InviteAwards");
        foreach (InviteAwardsData row in JsonMapper.ToObject<List<InviteAwardsData>>(text.text))
        {
            m_AwardsDic[row.ID] = row;
        }
    }

    public static InviteAwardsDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new InviteAwardsDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for a stage the table lacks.
    /// </summary>
    public InviteAwardsData GetData(int stage)
    {
        InviteAwardsData data;
        m_AwardsDic.TryGetValue(stage, out data);
        return data;
    }
}
