/*
 * Parses friend data, sent as positional arrays, into FriendList records keyed by the friend's
 * role id in SystemDataManager.m_Friendlist. "onFriendList" builds a whole new dictionary that
 * replaces the old one, and caches the raw array with GameManager. "onFriendAdd" inserts or
 * overwrites one entry, passes the raw array to raltavioGameGlobal, and refreshes the Friend panel
 * if it is open. FriendList keeps its integer fields in an array indexed by EFriend and its two
 * names in separate strings. FriendInfo is a separate property holder.
 */
using SimpleJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友数据解析基类
/// </summary>
public class FriendList
{
    private string m_friendName;
    private string m_restName;
    /// <summary>
    /// Indexed by EFriend value; in records built here, the slots for roleName and restaurantName
    /// stay 0 because those values go to the string fields.
    /// </summary>
    private int[] m_friend = new int[EFriend.max.GetHashCode()];

    public FriendList()
    {
        for (int i = 0; i < EFriend.max.GetHashCode(); i++)
        {
            m_friend[i] = 0;
        }
        m_friendName = string.Empty;
        m_restName = string.Empty;
    }

    public int GetIntInfo(EFriend eInfo)
    {
        return m_friend[eInfo.GetHashCode()];
    }

    /// <summary>
    /// Only the two name keys have strings; any other key returns null.
    /// </summary>
    public string GetStrInfo(EFriend eInfo)
    {
        if (eInfo == EFriend.roleName)
        {
            return m_friendName;
        }
        else if (eInfo == EFriend.restaurantName)
        {
            return m_restName;
        }
        return null;
    }

    public void SetIntInfo(EFriend eInfo, int value)
    {
        m_friend[eInfo.GetHashCode()] = value;
    }

    /// <summary>
    /// Keys other than the two names are ignored without error.
    /// </summary>
    public void SetStrInfo(EFriend eInfo, string value)
    {
        if (eInfo == EFriend.roleName)
        {
            m_friendName = value;
        }
        else if (eInfo == EFriend.restaurantName)
        {
            m_restName = value;
        }
    }
}

/// <summary>
/// 好友信息类
/// </summary>
public class FriendInfo
{
    private int roleId;
    private int wRoleId;
    private int banquetNum;
    private int visitPrize;

    private int banquetSky_1;
    private int banquetSky_2;
    private int banquetSky_3;
    private int banquetSky_4;
    private int banquetSky_5;
    /// <summary>
    /// This public array is separate from the five BanquetSky properties, and nothing here keeps
    /// them in step.
    /// </summary>
    public int[] banquetSkys;
    public int RoleId
    {
        get { return roleId; }
        set { roleId = value; }
    }
    public int WRoleId
    {
        get { return wRoleId; }
        set { wRoleId = value; }
    }
    public int BanquetNum
    {
        get { return banquetNum; }
        set { banquetNum = value; }
    }
    public int VisitPrize
    {
        get { return visitPrize; }
        set { visitPrize = value; }
    }
    public int BanquetSky_1
    {
        get { return banquetSky_1; }
        set { banquetSky_1 = value; }
    }
    public int BanquetSky_2
    {
        get { return banquetSky_2; }
        set { banquetSky_2 = value; }
    }
    public int BanquetSky_3
    {
        get { return banquetSky_3; }
        set { banquetSky_3 = value; }
    }
    public int BanquetSky_4
    {
        get { return banquetSky_4; }
        set { banquetSky_4 = value; }
    }
    public int BanquetSky_5
    {
        get { return banquetSky_5; }
        set { banquetSky_5 = value; }
    }
}

/// <summary>
/// 获取好友列表
/// </summary>
public class FriendListDao : SuperDAO
{
    /// <summary>
    /// 状态
    /// </summary>
    private RequestState states;

    /// <summary>
    /// 请求的状态
    /// </summary>
    public RequestState state
    {
        get { return states; }
        set { states = value; }
    }

    /// <summary>
    /// 开始监听服务器向客户端推送数据
    /// </summary>
    public void On()
    {
        if (ServerConfig.pclient != null)
        {
            ServerConfig.pclient.on("onFriendAdd", delegate(JsonObject data)
            {
                Debuger.Log("好友信息更新:" + data);
                UpdateOne(data);
            });

            ServerConfig.pclient.on("onFriendList", delegate(JsonObject data)
            {
                Debuger.Log("onFriendList所有好友信息收到:" + data);
                UpdateAll(data);
            });
        }
    }
    /// <summary>
    /// 单一个数据更新
    /// </summary>
    /// <param name="data"></param>
    public void UpdateOne(JsonObject data)
    {
        object info = null;
        // "role" carries one friend array laid out like each item of the full list.
        if (data.TryGetValue("role", out info))
        {
            JsonArray ja = (JsonArray)info;
            FriendList fListData = new FriendList();
            int friendId = 0;
            // Every EFriend field is read from the slot equal to its enum value, so the array
            // needs at least EFriend.max entries.
            for (EFriend etype = EFriend.roleID; etype < EFriend.max; etype += 1)
            {
                if (etype == EFriend.roleName || etype == EFriend.restaurantName)
                {
                    fListData.SetStrInfo(etype, Convert.ToString(ja[etype.GetHashCode()]));
                }
                else
                {
                    fListData.SetIntInfo(etype, Convert.ToInt32(ja[etype.GetHashCode()]));
                    if (etype == EFriend.roleID)
                    {
                        // The roleID slot becomes the dictionary key.
                        friendId = Convert.ToInt32(ja[etype.GetHashCode()]);
                    }
                }
            }
            // An existing friend is overwritten in place and a new id is added.
            if (SystemDataManager.m_Friendlist.ContainsKey(friendId))
            {
                SystemDataManager.m_Friendlist[friendId] = fListData;
            }
            else
            {
                SystemDataManager.m_Friendlist.Add(friendId, fListData);
            }
            raltavioGameGlobal.Singleton.SC_SycFriends(ja);
            // A closed or missing panel is not refreshed; it picks up the dictionary the next time
            // it is built.
            if (null != Friend.instance && Friend.instance.gameObject.activeInHierarchy)
            {
                Friend.instance.UpdateFriendList(null);
            }
        }
        else
        {
            Debuger.LogError("onFriendAdd 数据解析错误！ data = " + data);
        }
    }

    public void UpdateAll(JsonObject data)
    {
        // Starting from an empty dictionary means any friend missing from this push is dropped
        // when it replaces the stored one.
        Dictionary<int,FriendList> fList = new Dictionary<int, FriendList>();
        object info = null;
        if (data.TryGetValue("list", out info))
        {
            JsonArray ja = (JsonArray)info;
            // Declared outside the loop, but reset for each item because roleID is always among
            // the fields read.
            int friendId = 0;
            for (int i = 0; i < ja.Count; i++)
            {
                FriendList fListData = new FriendList();
                JsonArray subJa = (JsonArray)ja[i];
                for (EFriend etype = EFriend.roleID; etype < EFriend.max; etype += 1)
                {
                    if (etype == EFriend.roleName || etype == EFriend.restaurantName)
                    {
                        fListData.SetStrInfo(etype, Convert.ToString(subJa[etype.GetHashCode()]));
                    }
                    else
                    {
                        fListData.SetIntInfo(etype, Convert.ToInt32(subJa[etype.GetHashCode()]));
                        if (etype == EFriend.roleID)
                        {
                            friendId = Convert.ToInt32(subJa[etype.GetHashCode()]);
                        }
                    }
                }
                // For a duplicate role id in one list, the later item wins; two items with id 42
                // leave only the second.
                if (fList.ContainsKey(friendId))
                {
                    fList[friendId] = fListData;
                }
                else
                {
                    fList.Add(friendId, fListData);
                }
            }
            // The stored reference is swapped for the new dictionary rather than filled in place.
            SystemDataManager.m_Friendlist = fList;
            // 缓存数据
            GameManager.singleton.AddCache(EJsonOrder.onFriendList.GetHashCode(), ja);
        }
        else
        {
            // Without "list", the previous friend dictionary stays untouched.
            Debuger.LogError("onFriendList 数据解析错误！ data = " + data);
        }
    }

    /// <summary>
    /// The Upload overloads send nothing; this one returns -1.
    /// </summary>
    public int Upload(int id)
    {
        return -1;
    }

    public void Upload(JsonObject message)
    {
    }

    public void Upload()
    {
    }
}
