using System;
using SimpleJson;
using UnityEngine;

/// <summary>
/// The banquet pushes, kept in PartyDataFromServer:
/// "onRoleFriend" {"info": [roleID, wRoleID, banquetNum, visitPrize, banquetSky_1 .. banquetSky_5]} (FriendInfo's
/// fields in order) is the role's friend record: the first banquetNum banquets are open to it, the skies are the
/// venues' weather;
/// "onRoleBanquet" {"info": [banquetID, state, time]} is one banquet's PartyState and the end time (real seconds) of
/// its run or cooldown;
/// "onBanquetMoney" {"info": [banquetID, moneyID, moneyNum]} (BanquetMoney) is the prize of a banquet that ended.
/// </summary>
public class PartyDao : SuperDAO
{
    private RequestState states;

    /// <summary>
    /// 请求的状态
    /// </summary>
    public RequestState state
    {
        get { return states; }
        set { states = value; }
    }

    public void On()
    {
        if (ServerConfig.pclient != null)
        {
            ServerConfig.pclient.on("onRoleFriend", delegate(JsonObject data)
            {
                Debuger.Log("onRoleFriend:" + data);
                UpdateAll(data);
            });
            ServerConfig.pclient.on("onRoleBanquet", delegate(JsonObject data)
            {
                Debuger.Log("onRoleBanquet:" + data);
                UpdateOne(data);
            });
            ServerConfig.pclient.on("onBanquetMoney", delegate(JsonObject data)
            {
                Debuger.Log("onBanquetMoney:" + data);
                UpdateMoney(data);
            });
        }
    }

    /// <summary>
    /// The friend record: stored, the banquets opened or closed by banquetNum (a running or cooling banquet keeps
    /// its state), then the party hints.
    /// </summary>
    public void UpdateAll(JsonObject data)
    {
        JsonArray ja = Info(data);
        if (ja == null || ja.Count < 9)
        {
            Debuger.LogError("onRoleFriend data wrong! data = " + data);
            return;
        }
        if (PartyDataFromServer.singleton == null || PartyDataFromServer.singleton.partyDir == null)
        {
            Debuger.LogError("onRoleFriend: no banquet data in the scene");
            return;
        }
        FriendInfo info = new FriendInfo();
        info.RoleId = Convert.ToInt32(ja[0]);
        info.WRoleId = Convert.ToInt32(ja[1]);
        info.BanquetNum = Convert.ToInt32(ja[2]);
        info.VisitPrize = Convert.ToInt32(ja[3]);
        info.BanquetSky_1 = Convert.ToInt32(ja[4]);
        info.BanquetSky_2 = Convert.ToInt32(ja[5]);
        info.BanquetSky_3 = Convert.ToInt32(ja[6]);
        info.BanquetSky_4 = Convert.ToInt32(ja[7]);
        info.BanquetSky_5 = Convert.ToInt32(ja[8]);
        info.banquetSkys = new int[] { info.BanquetSky_1, info.BanquetSky_2, info.BanquetSky_3, info.BanquetSky_4, info.BanquetSky_5 };
        PartyDataFromServer.singleton.friendInfo = info;

        foreach (Party party in PartyDataFromServer.singleton.partyDir.Values)
        {
            if (party.state == PartyState.Limited || party.state == PartyState.CanOpen)
            {
                party.state = (int)party.type <= info.BanquetNum ? PartyState.CanOpen : PartyState.Limited;
                Reload(party.type);
            }
        }
        PartyDataFromServer.singleton.AddTipInScene();
        PartyDataFromServer.singleton.TriggleTip();
    }

    /// <summary>
    /// One banquet's state and end time; the party screen, when open, shows it anew.
    /// </summary>
    public void UpdateOne(JsonObject data)
    {
        JsonArray ja = Info(data);
        Party party = null;
        if (ja == null || ja.Count < 3 || PartyDataFromServer.singleton == null || PartyDataFromServer.singleton.partyDir == null
            || !PartyDataFromServer.singleton.partyDir.TryGetValue((PartyType)Convert.ToInt32(ja[0]), out party))
        {
            Debuger.LogError("onRoleBanquet data wrong! data = " + data);
            return;
        }
        party.state = (PartyState)Convert.ToInt32(ja[1]);
        party.time = Convert.ToInt32(ja[2]);
        Reload(party.type);
        PartyDataFromServer.singleton.AddTipInScene();
    }

    /// <summary>
    /// The prize of a banquet that ended, shown in the prize window.
    /// </summary>
    public void UpdateMoney(JsonObject data)
    {
        JsonArray ja = Info(data);
        if (ja == null || ja.Count < (int)BanquetMoney.max || WhenPartyOver.singleton == null)
        {
            Debuger.LogError("onBanquetMoney data wrong! data = " + data);
            return;
        }
        WhenPartyOver.singleton.PrizeWindow((PartyType)Convert.ToInt32(ja[(int)BanquetMoney.banquetID]),
            (EMoney)Convert.ToInt32(ja[(int)BanquetMoney.moneyID]), Convert.ToInt32(ja[(int)BanquetMoney.moneyNum]));
    }

    private static JsonArray Info(JsonObject data)
    {
        object info = null;
        data.TryGetValue("info", out info);
        return info as JsonArray;
    }

    private static void Reload(PartyType type)
    {
        if (PartyManager.singleton != null && PartyManager.singleton.gameObject.activeInHierarchy)
        {
            PartyManager.singleton.LoadParty(type);
        }
    }
}
