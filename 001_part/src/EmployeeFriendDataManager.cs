using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The hired-friend table, read once from Resources/Data/EmployeeFriend.json on first use and
/// keyed by close level.
/// </summary>
public class EmployeeFriendDataManager
{
    private static EmployeeFriendDataManager m_singleton;

    private Dictionary<int, EmployeeFriendData> m_FriendDic;

    public EmployeeFriendDataManager()
    {
        m_FriendDic = new Dictionary<int, EmployeeFriendData>();
        TextAsset text = (TextAsset)Resources.Load("Data/EmployeeFriend");
        foreach (EmployeeFriendData row in JsonMapper.ToObject<List<EmployeeFriendData>>(text.text))
        {
            m_FriendDic[row.ID] = row;
        }
    }

    public static EmployeeFriendDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new EmployeeFriendDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for a close level the table lacks.
    /// </summary>
    public EmployeeFriendData GetData(int id)
    {
        EmployeeFriendData data;
        m_FriendDic.TryGetValue(id, out data);
        return data;
    }
}
