using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The VIP table, read once from Resources/Data/VipLevel.json on first use and keyed by VIP level.
/// It only describes what a level grants; the level itself comes from the server.
/// </summary>
public class VipLevelDataManager
{
    private static VipLevelDataManager m_singlenton;

    private Dictionary<int, VipLevelData> m_VipDic;

    public VipLevelDataManager()
    {
        m_VipDic = new Dictionary<int, VipLevelData>();
        TextAsset text = (TextAsset)Resources.Load("Data/VipLevel");
        foreach (VipLevelData row in JsonMapper.ToObject<List<VipLevelData>>(text.text))
        {
            m_VipDic[row.ID] = row;
        }
    }

    public static VipLevelDataManager GetSinglenton()
    {
        if (m_singlenton == null)
        {
            m_singlenton = new VipLevelDataManager();
        }
        return m_singlenton;
    }

    /// <summary>
    /// Null for a level the table lacks.
    /// </summary>
    public VipLevelData GetData(int id)
    {
        VipLevelData data;
        m_VipDic.TryGetValue(id, out data);
        return data;
    }
}
