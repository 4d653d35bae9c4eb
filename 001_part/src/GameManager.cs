using System;
using UnityEngine;
using SimpleJson;
using Network;

/// <summary>
/// The boot behaviour of the first scene: it keeps itself across scenes, makes the link to the game server, lets
/// every DAO listen to the server's pushes, and logs in. The screens send their requests through UploadData; the
/// server's replies and pushes are taken in each frame (Update).
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager singleton;

    /// <summary>
    /// The player's lists as the server last sent them, by EJsonOrder.
    /// </summary>
    JsonArray[] m_Cache = new JsonArray[(int)EJsonOrder.max];

    void Awake()
    {
        singleton = this;
        DontDestroyOnLoad(gameObject);
        ServerConfig.pclient = new PomeloClient();
    }

    void Start()
    {
        new AchievementDao().On();
        new AdvertNetDao().On();
        new CookBookDao().On();
        new DayIncomeDAO().On();
        new DepotNetDataDAO().On();
        new EmailDAO().On();
        new EmployeeDAO().On();
        new EventNetDAO().On();
        new FestivalDAO().On();
        new FindFoodDao().On();
        new FoodContestDAO().On();
        new FriendListDao().On();
        new GeneralShopDAO().On();
        new GiftCPNetDao().On();
        new PartyDao().On();
        new PieceDao().On();
        new InviteNetDataDAO().On();
        // The role's own data, its restaurants and its sauces, which no DAO keeps, are pushed in the join's layouts.
        ServerConfig.pclient.on("onRoleInfo", delegate(JsonObject data)
        {
            raltavioGameGlobal.Singleton.SC_CreatePlayer(data["info"] as JsonArray);
        });
        ServerConfig.pclient.on("onRestaurantList", delegate(JsonObject data)
        {
            raltavioGameGlobal.Singleton.Player.SC_CreateRestaurant(data["info"] as JsonArray);
        });
        ServerConfig.pclient.on("onSauceList", delegate(JsonObject data)
        {
            Login.singleton.SyncSauces(data["info"] as JsonArray);
            UINotificationCenter.GetInstance().NotificationEvent("UpdataTiWeiJi", null, null);
        });
        // The server drops this link when the account logs in elsewhere.
        ServerConfig.pclient.on("onKick", delegate(JsonObject data)
        {
            MessageBox.singleton.ShowKickAwayTip();
        });

        if (string.IsNullOrEmpty(ServerConfig.strGuid))
        {
            // The account of this device: made once, then kept.
            if (!PlayerPrefs.HasKey("strGuid"))
                PlayerPrefs.SetString("strGuid", Guid.NewGuid().ToString());
            ServerConfig.strGuid = PlayerPrefs.GetString("strGuid");
        }
        SystemDataManager.loginManager.LoginStart(ServerConfig.strGuid);
    }

    void Update()
    {
        if (ServerConfig.pclient != null)
            ServerConfig.pclient.Poll();
    }

    /// <summary>
    /// Sends a request; on the reply, who hears ReturnSuccess (with the data, then without) when its code is 200,
    /// else ReturnFail (likewise).
    /// </summary>
    public void UploadData(string route, JsonObject msg, INetWork who)
    {
        if (ServerConfig.pclient == null)
        {
            Debuger.LogError("没有网络客户端, 未发送 " + route);
            return;
        }
        ServerConfig.pclient.request(route, msg, null, delegate(JsonObject data)
        {
            if (ReferenceEquals(who, null))
                return;
            object code = null;
            if (data != null && data.TryGetValue("code", out code) && Convert.ToInt32(code) == 200)
            {
                who.ReturnSuccess(data);
                who.ReturnSuccess();
            }
            else
            {
                Debuger.Log(route + " 失败: " + data);
                who.ReturnFail(data);
                who.ReturnFail();
            }
        });
    }

    /// <summary>
    /// Keeps a list the server sent (by its EJsonOrder); the login builds the player from them.
    /// </summary>
    public void AddCache(int order, JsonArray data)
    {
        m_Cache[order] = data;
    }

    public JsonArray GetCache(int order)
    {
        return m_Cache[order];
    }
}
