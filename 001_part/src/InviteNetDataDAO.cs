using System;
using SimpleJson;
using UnityEngine;

/// <summary>
/// The WeChat invites (ConstDaoValue.INVITENETDATADAO), kept in SystemDataManager.invNetData by role id:
/// "onWeiList" {"list": [[roleID, roleName, headID, restLevel, prizeNum], ...]} (EInvNetData order) is every friend
/// the player invited, "onWeiOne" {"info": [...]} one of them anew (after a stage's reward was taken, or when the
/// friend's restaurant went up). The invite panel, when open, shows them again.
/// </summary>
public class InviteNetDataDAO : SuperDAO
{
    private RequestState states;

    public RequestState state
    {
        get { return states; }
        set { states = value; }
    }

    public void On()
    {
        if (ServerConfig.pclient != null)
        {
            ServerConfig.pclient.on("onWeiList", delegate(JsonObject data)
            {
                Debuger.Log("onWeiList:" + data);
                UpdateAll(data);
            });
            ServerConfig.pclient.on("onWeiOne", delegate(JsonObject data)
            {
                Debuger.Log("onWeiOne:" + data);
                UpdateOne(data);
            });
        }
    }

    public void UpdateAll(JsonObject data)
    {
        object list;
        JsonArray ja = data.TryGetValue("list", out list) ? list as JsonArray : null;
        if (ja == null)
        {
            Debuger.LogError("onWeiList data wrong! data = " + data);
            return;
        }
        SystemDataManager.invNetData.GetAllData().Clear();
        for (int i = 0; i < ja.Count; i++)
        {
            Keep(ja[i] as JsonArray);
        }
        Refresh();
    }

    public void UpdateOne(JsonObject data)
    {
        object info;
        if (!data.TryGetValue("info", out info) || !Keep(info as JsonArray))
        {
            Debuger.LogError("onWeiOne data wrong! data = " + data);
            return;
        }
        Refresh();
    }

    static bool Keep(JsonArray row)
    {
        if (row == null || row.Count < (int)EInvNetData.max)
        {
            return false;
        }
        InviteNetData invite = new InviteNetData();
        for (EInvNetData field = EInvNetData.roleID; field < EInvNetData.max; field++)
        {
            if (field == EInvNetData.roleName)
            {
                invite.SetName(Convert.ToString(row[(int)field]));
            }
            else
            {
                invite.SetIntInfo(field, Convert.ToInt32(row[(int)field]));
            }
        }
        SystemDataManager.invNetData.GetAllData()[invite.GetIntInfo(EInvNetData.roleID)] = invite;
        return true;
    }

    static void Refresh()
    {
        if (WXInvite.singleton != null && WXInvite.singleton.wxInvite != null && WXInvite.singleton.wxInvite.activeInHierarchy)
        {
            WXInvite.singleton.InitAwardsData(false);
        }
    }
}
