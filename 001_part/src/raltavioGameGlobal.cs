/*
 * Holds the client-side state of the local player, the player being visited and the friend list,
 * and builds these objects from server JSON arrays. SC_CreatePlayer and SC_CreateFriends fill
 * Player and Friends; friend entries are keyed by the integer role ID in element 0 of each array
 * and are reused on later syncs. GetPlayerByRoleID looks a role up across the visiting player, the
 * local player and the friends, in that order. The friend queries treat an FRestID of 0 as not
 * employed. CreateGameObject caches loaded prefabs by path and hides new instances that belong to
 * a restaurant other than the one being drawn.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using SimpleJson;


public class raltavioGameGlobal : raltavioGameObjectBase
{
    /// <summary>
    /// Created lazily on the first read of Singleton; the property takes no lock.
    /// </summary>
    private static raltavioGameGlobal msSingleton;
    public const int RestaurantPerPlayer = 3;

    /// <summary>
    /// Prefab cache shared across the whole class: each path goes through Resources.Load once, and
    /// every later CreateGameObject call instantiates the cached object.
    /// </summary>
    private static Dictionary<string, UnityEngine.Object> objects = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// Set only by InitVisitPlayer and cleared by DeleteVisitingPlayer; GetPlayerByRoleID checks it
    /// first.
    /// </summary>
    private raltavioGameObjectPlayer visitingPlayer;

    public static raltavioGameGlobal Singleton
    {
        get
        {
            if (raltavioGameGlobal.msSingleton == null)
            {
                raltavioGameGlobal.msSingleton = new raltavioGameGlobal();
            }

            return raltavioGameGlobal.msSingleton;
        }
    }

    public raltavioGameGlobal()
    {
    }

    public raltavioGameObjectPlayer Player { get; private set; }

    /// <summary>
    /// 清除掉当前拜访玩家的缓存
    /// </summary>
    public void DeleteVisitingPlayer()
    {
        this.visitingPlayer = null;
        // GC.Collect blocks the calling thread while the collection runs, so this call can stall a
        // frame.
        GC.Collect();
    }

    /// <summary>
    /// Keyed by role ID and null until SC_CreateFriends or SC_SyncFriendsAllInfo runs, so one of
    /// those must come before any friend query below.
    /// </summary>
    public Dictionary<int, raltavioGameObjectFriend> Friends { get; private set; }

    public List<raltavioGameObjectFriend> GetAllFriend()
    {
        // Returns a new list, so callers may sort or change it without touching the dictionary.
        List<raltavioGameObjectFriend> list = new List<raltavioGameObjectFriend>(this.Friends.Values);

        return list;
    }

    public int GetEmployFriendCount(int InRestId)
    {
        // Counts friends whose FRestID equals the given ID; passing 0 counts friends not employed
        // anywhere.
        int count = 0;

        foreach (var item in this.Friends.Values)
        {
            if (item.FRestID == InRestId)
            {
                count++;
            }
        }

        return count;
    }

    public int GetAllEmployFriendCount()
    {
        int count = 0;

        foreach (var item in this.Friends.Values)
        {
            // An FRestID of 0 means the friend works in no restaurant, so every other value
            // counts.
            if (item.FRestID != 0)
            {
                count++;
            }
        }

        return count;
    }


    /// <summary>
    /// 获得有哪些好友的员工在这的餐厅里面
    /// </summary>
    /// <param name="InRestID"></param>
    /// <returns></returns>
    public List<raltavioGameObjectFriend> GetFriendEmployeeByRestaurantID(int InRestID)
    {
        List<raltavioGameObjectFriend> fes = new List<raltavioGameObjectFriend>();

        foreach (var item in this.Friends.Values)
        {
            if (item.FRestID == InRestID)
            {
                fes.Add(item);
            }
        }

        return fes;
    }


    public raltavioGameObjectPlayer GetPlayerByRoleID(int InRoleID)
    {
        // When the same role ID is in more than one place, the visiting player wins over the local
        // player, and both win over the friend table; null means no match.
        if (this.visitingPlayer != null && this.visitingPlayer.RoleID == InRoleID)
        {
            return this.visitingPlayer;
        }

        if (this.Player != null && this.Player.RoleID == InRoleID)
        {
            return this.Player;
        }

        raltavioGameObjectFriend friend = null;
        if (this.Friends.TryGetValue(InRoleID, out friend))
        {
            return friend;
        }

        return null;
    
    }

    internal void SC_CreatePlayer(JsonArray InJsonArray)
    {
        try
        {
            // Reuses an existing Player, so a later sync overwrites the same object that other
            // code already holds.
            if (this.Player == null)
            {
                this.Player = new raltavioGameObjectPlayer();
            }
            this.Player.OnNetSyncAll(InJsonArray);
        }
        catch (Exception e)
        {
            // Parse errors are logged and swallowed, which can leave Player partly synced.
            Debuger.LogError(e.ToString());
        }
    }

    internal void SC_CreateFriends(JsonArray InJsonArray)
    {
        try
        {
            if (this.Friends == null)
            {
                this.Friends = new Dictionary<int, raltavioGameObjectFriend>();
            }
            // Each element must itself be a JSON array; it is handed to SC_SycFriends.
            for (int i = 0; i < InJsonArray.Count; i++)
            {
                JsonArray jArray = InJsonArray[i] as JsonArray;

                this.SC_SycFriends(jArray);
            }
        }
        catch (Exception e)
        {
            Debuger.LogError(e.ToString());
        }
    }

    internal void SC_SycFriends(JsonArray InJsonArray)
    {
        raltavioGameObjectFriend gameObjectFriend = null;
        int id = Convert.ToInt32(InJsonArray[0]);
        // An existing entry is updated in place, so repeated syncs never add duplicate keys; for
        // example, element 0 equal to 42 always lands under key 42.
        if (this.Friends.TryGetValue(id, out gameObjectFriend) == false)
        {
            gameObjectFriend = new raltavioGameObjectFriend();
            this.Friends.Add(id, gameObjectFriend);

        }
        gameObjectFriend.SC_SyncFriendData(InJsonArray);
    }

    internal raltavioGameObjectPlayer SC_SyncFriendsAllInfo(JsonArray InJsonArray)
    {
        raltavioGameObjectFriend gameObjectFriend = null;
        try
        {
            if (this.Friends == null)
            {
                this.Friends = new Dictionary<int, raltavioGameObjectFriend>();
            }

            var roleId = Convert.ToInt32(InJsonArray[0]);
            if (this.Friends.TryGetValue(roleId, out gameObjectFriend) == false)
            {
                gameObjectFriend = new raltavioGameObjectFriend();
                this.Friends.Add(roleId, gameObjectFriend);

            }
            // Unlike SC_SycFriends, this applies the full player sync instead of the 11-field
            // friend record.
            gameObjectFriend.OnNetSyncAll(InJsonArray);

        }
        catch (Exception e)
        {
            Debuger.LogError(e.ToString());
        }

        // Null if the exception came before the friend was found or created; otherwise the friend,
        // possibly partly synced.
        return gameObjectFriend;
    }

    internal raltavioGameObjectPlayer InitVisitPlayer(JsonArray InJsonArray)
    {
        if (InJsonArray == null)
        {
            Debuger.LogError("...........................................");
            return null;
        }


        try
        {
            // Each call replaces any earlier visiting player with a new friend object.
            this.visitingPlayer = new raltavioGameObjectFriend();
            this.visitingPlayer.OnNetSyncAll(InJsonArray);
        }
        catch (Exception e)
        {
            Debuger.LogError(e.ToString());
        }
        return this.visitingPlayer;
    }

    public static GameObject CreateGameObject(string path, raltavioGameObjectRestaurant InRest)
    {
        GameObject go;

        // The first call for a path loads and stores it; a second call with the same path skips
        // Resources.Load.
        if (!objects.ContainsKey(path))
        {
            UnityEngine.Object obj = Resources.Load(path);
            objects.Add(path, obj);
        }

        go = UnityEngine.Object.Instantiate(objects[path]) as GameObject;
        if (go == null)
        {

            Debuger.LogError("实例化失败");
        }

        // Renderers, inactive children included, are disabled when some restaurant is being drawn
        // and it is not InRest; with no current restaurant the object stays visible.
        if (raltavioDrawGameObject.Singleton.CurrentRestaurant != null && raltavioDrawGameObject.Singleton.CurrentRestaurant != InRest)
        {
            Renderer[] rs = go.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < rs.Length; i++)
            {
                rs[i].enabled = false;
            }
        }
        return go;
    }
}
