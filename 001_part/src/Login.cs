using System;
using SimpleJson;
using UnityEngine;
using Network;

/// <summary>
/// The login: the gate names the connector, the connector takes the account, the login server checks it and lists
/// its roles; then the game is joined with the first role (or, with none, once CreatRole made one). The join reply
/// holds the player's lists, which GameManager caches by EJsonOrder (the DAOs cache the same lists when the server
/// pushes them); from them the player is built, its scene drawn, and load end sent. A refused step shows the
/// relogin prompt (MessageBox).
/// </summary>
public class Login
{
    private static Login m_singleton;

    public static Login singleton
    {
        get
        {
            if (m_singleton == null)
                m_singleton = new Login();
            return m_singleton;
        }
    }

    /// <summary>
    /// True once the game is joined; false from a new login until then, and after a refusal.
    /// </summary>
    public bool isConnected { get; private set; }

    /// <summary>
    /// True while a login runs; another LoginStart on the same link meanwhile is ignored.
    /// </summary>
    public bool isLogging { get; private set; }

    PomeloClient m_LoggingClient;

    PomeloClient Client
    {
        get { return ServerConfig.pclient; }
    }

    public void LoginStart(string InGuid)
    {
        if (isLogging && m_LoggingClient == Client)
            return;
        if (Client == null)
        {
            Debuger.LogError("登录失败: 没有网络客户端");
            return;
        }
        isLogging = true;
        m_LoggingClient = Client;
        isConnected = false;
        ServerConfig.strGuid = InGuid;
        LoginConstValue.loginState = LoginStatus.Login;

        Debuger.Log("连接网关 " + ServerConfig.host + ":" + ServerConfig.port);
        Connect(ServerConfig.host, ServerConfig.port, InGuid, RequestRoute.GET_GATE, OnGate);
    }

    void OnGate(JsonObject data)
    {
        if (RefusedAt(RequestRoute.GET_GATE, data))
            return;
        object host;
        object port;
        string connectorHost = data.TryGetValue("host", out host) ? Convert.ToString(host) : ServerConfig.host;
        int connectorPort = data.TryGetValue("port", out port) ? Convert.ToInt32(port) : ServerConfig.port;

        Debuger.Log("连接服务器 " + connectorHost + ":" + connectorPort);
        Connect(connectorHost, connectorPort, ServerConfig.strGuid, RequestRoute.CONNECTOR, OnConnector);
    }

    /// <summary>
    /// Connects to InHost:InPort, then asks InRoute with the uid.
    /// </summary>
    void Connect(string InHost, int InPort, string InUid, string InRoute, Action<JsonObject> InNext)
    {
        Client.disconnect();
        Client.connect(InHost, InPort, delegate(JsonObject handshake)
        {
            JsonObject msg = new JsonObject();
            msg.Add("uid", InUid);
            Client.request(InRoute, msg, null, InNext);
        });
    }

    void OnConnector(JsonObject data)
    {
        if (RefusedAt(RequestRoute.CONNECTOR, data))
            return;
        JsonObject msg = new JsonObject();
        msg.Add("guid", ServerConfig.strGuid);
        Client.request(RequestRoute.CHECK_LOGIN, msg, null, OnCheckLogin);
    }

    void OnCheckLogin(JsonObject data)
    {
        if (RefusedAt(RequestRoute.CHECK_LOGIN, data))
            return;
        Debuger.Log("登录成功");
        Client.request(RequestRoute.GET_ROLELIST, new JsonObject(), null, OnRoleList);
    }

    /// <summary>
    /// "roleList": one array per role, the role id first.
    /// </summary>
    void OnRoleList(JsonObject data)
    {
        if (RefusedAt(RequestRoute.GET_ROLELIST, data))
            return;
        object list;
        JsonArray roles = data.TryGetValue("roleList", out list) ? list as JsonArray : null;
        if (roles == null || roles.Count == 0)
        {
            // The role is made on the role scene's CreatRole screen, which calls CreateRole.
            isLogging = false;
            Debuger.Log("没有角色, 请创建角色");
            Application.LoadLevel("Role");
            return;
        }
        JoinGame(Convert.ToInt32(((JsonArray)roles[0])[0]));
    }

    /// <summary>
    /// Creates the account's role and its first restaurant, then joins the game with it. A refusal goes back to
    /// CreatRole (its code says why: 12 name taken, 13 and 23 blocked words).
    /// </summary>
    public void CreateRole(string InRoleName, int InSexID, int InHeadID, int InRestAddressID, string InRestName)
    {
        if (Client == null)
        {
            Debuger.LogError("创建角色失败: 没有网络客户端");
            return;
        }
        JsonObject msg = new JsonObject();
        msg.Add("roleName", InRoleName);
        msg.Add("sexID", InSexID);
        msg.Add("headID", InHeadID);
        msg.Add("restAddressID", InRestAddressID);
        msg.Add("restName", InRestName);
        Client.request(RequestRoute.CREATE_ROLE, msg, null, delegate(JsonObject data)
        {
            if (!IsOk(data))
            {
                Debuger.Log("创建角色失败: " + data);
                if (CreatRole.singleton != null)
                    CreatRole.singleton.ReturnFail(Code(data));
                return;
            }
            object id;
            data.TryGetValue("roleID", out id);
            JoinGame(Convert.ToInt32(id));
        });
    }

    void JoinGame(int InRoleID)
    {
        isLogging = true;
        m_LoggingClient = Client;
        JsonObject msg = new JsonObject();
        msg.Add("roleID", InRoleID);
        Client.request(RequestRoute.JOIN_GAME, msg, null, OnJoinGame);
    }

    /// <summary>
    /// The join reply holds the player's lists under the names of EJsonOrder without "on" (roleInfo,
    /// restaurantList, depotList, employeeList, sauceList, cookbookList, friendList, roleAdvert, roleMonth,
    /// fashonList).
    /// </summary>
    void OnJoinGame(JsonObject data)
    {
        if (RefusedAt(RequestRoute.JOIN_GAME, data))
            return;
        for (EJsonOrder order = EJsonOrder.onRoleInfo; order < EJsonOrder.max; order++)
        {
            object list;
            if (data.TryGetValue(ListName(order), out list) && list is JsonArray)
            {
                GameManager.singleton.AddCache((int)order, (JsonArray)list);
            }
        }

        raltavioGameObjectPlayer player = BuildPlayer();
        if (player == null)
        {
            Refused(RequestRoute.JOIN_GAME, data);
            return;
        }
        isConnected = true;
        isLogging = false;
        Debuger.Log("进入游戏: " + player.RoleName + " 金币 " + player.RoleGold + " 餐厅 " + player.GetRestaurantsList().Count);

        // The advert record goes where its push (onRoleAdvert) puts it, for the UI scene's advert manager.
        JsonArray advert = GameManager.singleton.GetCache((int)EJsonOrder.onRoleAdvert);
        if (advert != null)
        {
            JsonObject push = new JsonObject();
            push.Add("info", advert);
            new AdvertNetDao().UpdateAll(push);
        }

        LoadRestaurantScene();

        Client.request(RequestRoute.LOAD_END, new JsonObject(), null, delegate(JsonObject reply)
        {
            Debuger.Log("加载完成: " + reply);
        });
    }

    /// <summary>
    /// Builds the player from the cached lists: role, restaurants, staff, recipes, sauces, depot, fashion, friends.
    /// </summary>
    raltavioGameObjectPlayer BuildPlayer()
    {
        try
        {
            raltavioGameGlobal global = raltavioGameGlobal.Singleton;
            global.SC_CreatePlayer(Cache(EJsonOrder.onRoleInfo));
            raltavioGameObjectPlayer player = global.Player;
            if (player == null)
                return null;
            player.SC_CreateRestaurant(Cache(EJsonOrder.onRestaurantList));
            player.SC_CreateEmployees(Cache(EJsonOrder.onEmployeeList));
            player.SC_CreateCookbook(Cache(EJsonOrder.onCookbookList));
            // The recipe screens also read the recipes' server records, which the list push keeps (CookBookDao).
            JsonObject cookbookList = new JsonObject();
            cookbookList.Add("cookbookList", Cache(EJsonOrder.onCookbookList));
            new CookBookDao().UpdateAll(cookbookList);
            SyncSauces(Cache(EJsonOrder.onSauceList));
            player.SC_CreateDepot(Cache(EJsonOrder.onDepotList));
            player.SC_SyncFashonData(Cache(EJsonOrder.onFashonList));
            global.SC_CreateFriends(Cache(EJsonOrder.onFriendList));
            // The party screen also reads the friends' server records, which the list push keeps (FriendListDao).
            JsonObject friendList = new JsonObject();
            friendList.Add("list", Cache(EJsonOrder.onFriendList));
            new FriendListDao().UpdateAll(friendList);
            return player;
        }
        catch (Exception e)
        {
            Debuger.LogError("角色数据出错: " + e);
            return null;
        }
    }

    /// <summary>
    /// The player's sauce rows [roleID, sauceID, count] (the join's sauceList, the onSauceList push): the player's
    /// sauces, then the records the recipe screens read (SystemDataManager.m_SauceDic).
    /// </summary>
    public void SyncSauces(JsonArray sauces)
    {
        raltavioGameGlobal.Singleton.Player.SC_CreateSauceList(sauces);
        for (int i = 0; i < sauces.Count; i++)
        {
            JsonArray row = (JsonArray)sauces[i];
            SauceNetData sauce = new SauceNetData();
            for (ESauce field = ESauce.RoleID; field < ESauce.max; field++)
            {
                sauce.SetIntInfo(field, Convert.ToInt32(row[(int)field]));
            }
            SystemDataManager.m_SauceDic[sauce.GetIntInfo(ESauce.sauceID)] = sauce;
        }
    }

    /// <summary>
    /// Loads the game's scene (UI) with the restaurants' root LoadRestaurants, whose raltavioDrawGameObject draws the
    /// player when it starts (DrawPlayer). It stays, so a relogin updates the player in place.
    /// </summary>
    void LoadRestaurantScene()
    {
        if (raltavioDrawGameObject.Singleton != null)
            return;
        Application.LoadLevel((int)ScenesLevel.UI);
        new GameObject("LoadRestaurants").AddComponent<raltavioDrawGameObject>();
    }

    JsonArray Cache(EJsonOrder InOrder)
    {
        return GameManager.singleton.GetCache((int)InOrder) ?? new JsonArray();
    }

    static string ListName(EJsonOrder InOrder)
    {
        string name = InOrder.ToString().Substring(2);
        return char.ToLowerInvariant(name[0]) + name.Substring(1);
    }

    static int Code(JsonObject data)
    {
        object code;
        if (data != null && data.TryGetValue("code", out code))
            return Convert.ToInt32(code);
        return 0;
    }

    static bool IsOk(JsonObject data)
    {
        return Code(data) == 200;
    }

    bool RefusedAt(string InRoute, JsonObject data)
    {
        if (IsOk(data))
            return false;
        Refused(InRoute, data);
        return true;
    }

    void Refused(string InRoute, JsonObject data)
    {
        isLogging = false;
        isConnected = false;
        Debuger.LogError("登录失败 " + InRoute + ": " + data);
        if (MessageBox.singleton != null)
            MessageBox.singleton.ShowNetHit();
    }
}
