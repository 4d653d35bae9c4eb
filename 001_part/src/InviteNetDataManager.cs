using System.Collections.Generic;

/// <summary>
/// The friends the player invited, by role id (SystemDataManager.invNetData).
/// </summary>
public class InviteNetDataManager
{
    Dictionary<int, InviteNetData> m_InviteDic = new Dictionary<int, InviteNetData>();

    public Dictionary<int, InviteNetData> GetAllData()
    {
        return m_InviteDic;
    }
}
