using System;
using UnityEngine;
using Xunit;

public class RankTests
{
    // A player in the game's second year (GameTime one year and an hour), prize not yet taken today, meter full.
    const string Role = "[10001, 1, \"小厨神\", 1, 1, 0, 20, 5000, 120, 5, 3, 1, 1, 0, 31539600, 0, 0, 0, 0, 0, 0, 0, 0, 0, 5, 0]";

    const string Ranking = "{\"code\": 200, \"selfPos\": 12, \"rankList\": [[1, 30003, \"张三\", 900], [2, 30004, \"李四\", 800], [3, 30005, \"王五\", 700]]," +
        " \"score\": {\"cookbook\": 120, \"employee\": 80, \"table\": 50, \"total\": 250}}";

    [Fact]
    public void TheShopIsRatedRankedAndItsPrizeTaken()
    {
        Screens s = Start();
        GameWorld.Server.Reply(RequestRoute.RANK, GameWorld.Json(Ranking));
        GameWorld.Server.Reply(RequestRoute.SHOP_MARKING, GameWorld.Json("{\"code\": 200, \"prize\": [[6, 10], [8, 200]]}"));
        s.AddShopMark();
        GameWorld.Steps(2);

        // At the start of a new day the ranking is asked for: a prize waits, its icon shows over the restaurant.
        Assert.Equal(5, Convert.ToInt32(Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.RANK)).Msg["rankType"]));
        Assert.NotNull(s.icons.transform.Find("prize"));
        Assert.False(s.result.activeSelf);

        // The rating NPC: the scores and the world rank, with the button to compete.
        GameWorld.Click(s.npc);
        GameWorld.Steps(1);
        Assert.True(s.result.activeSelf);
        Assert.Equal("120分", Label(s.result, "LiaoLi/Label_Score"));
        Assert.Equal("250分", Label(s.result, "Label_Grade"));
        Assert.Equal("世界排名：12", Label(s.result, "Label_WorldNum"));
        Assert.True(s.result.transform.Find("Button_Start").gameObject.activeSelf);
        Assert.False(s.result.transform.Find("Button_Share").gameObject.activeSelf);

        // Competing: the scores count up, then the share button.
        GameWorld.Click(s.result.transform.Find("Button_Start").gameObject);
        GameWorld.Steps(1);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.SHOP_MARKING));
        Assert.Equal("0分", Label(s.result, "CanTing/Label_Score"));
        GameWorld.Steps(80);
        Assert.Equal("120分", Label(s.result, "LiaoLi/Label_Score"));
        Assert.Equal("80分", Label(s.result, "YuanGong/Label_Score"));
        Assert.Equal("50分", Label(s.result, "CanTing/Label_Score"));
        Assert.False(s.result.transform.Find("Button_Start").gameObject.activeSelf);
        GameObject share = s.result.transform.Find("Button_Share").gameObject;
        Assert.True(share.activeSelf);

        // Shared to the WeChat timeline: when the device reports it done, the share reward is claimed.
        GameWorld.Click(share);
        Assert.False(share.activeSelf);
        s.ui.SendMessage("WXFriCallBack", "Done");
        GameWorld.Steps(1);
        var claim = Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.WXINVITEGETAWARDS)).Msg;
        Assert.Equal((int)WXShare.ShareType.Shopmark, Convert.ToInt32(claim["type"]));
        Assert.Equal(0, Convert.ToInt32(claim["wRoleID"]));
        Assert.Equal("领取奖励成功", Label(s.dialog, "Label"));

        // Closing shows the top three and the prizes; the icon goes.
        GameWorld.Click(s.result.transform.Find("Button_Close").gameObject);
        GameWorld.Steps(1);
        Assert.False(s.result.activeSelf);
        Assert.True(s.prize.activeSelf);
        Assert.Equal(new[] { "张三", "李四", "王五" },
            new[] { Label(s.prize, "Label_First"), Label(s.prize, "Label_Second"), Label(s.prize, "Label_Third") });
        Assert.Equal("ggzy_00013", s.prize.transform.Find("Prize0").GetComponent<UISprite>().spriteName);
        Assert.Equal("10", Label(s.prize, "Prize0/Num"));
        Assert.Equal("zuijijin", s.prize.transform.Find("Prize1").GetComponent<UISprite>().spriteName);
        Assert.Equal("200", Label(s.prize, "Prize1/Num"));
        Assert.False(s.prize.transform.Find("Prize2").gameObject.activeSelf);
        Assert.Null(s.icons.transform.Find("prize"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFullMeterStartsAPromotionWhoseCoinsFlyThenThePrizeShows()
    {
        Screens s = Start();
        GameWorld.Server.Reply(RequestRoute.Promotion, GameWorld.Json("{\"code\": 200, \"gold\": 300, \"prize\": {\"id\": 8001, \"num\": 1}}"));
        GameWorld.Steps(1);
        Assert.True(s.meterButton.activeSelf);
        Assert.False(s.meter.transform.Find("HeartNum").gameObject.activeSelf);

        GameWorld.Click(s.meterButton);
        GameWorld.Steps(2);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.Promotion));
        Assert.False(s.meterButton.activeSelf);
        Assert.True(s.meter.transform.Find("HeartNum").gameObject.activeSelf);
        Assert.True(s.coins.transform.childCount > 1);

        // Fifteen seconds of coins drain the bar; then the prize panel and an empty meter.
        GameWorld.Steps(180);
        Assert.True(s.promotionPrize.activeSelf);
        Assert.Equal("300", Label(s.promotionPrize, "GoldGobj/Label_Coin"));
        Assert.Equal("X 1", Label(s.promotionPrize, "ItemGobj/Label_Item"));
        Assert.Equal("0 / 5", Label(s.meter, "Label_Num"));
        Assert.Equal(0f, s.meter.transform.Find("HeartNum").GetComponent<UIProgressBar>().value, 3);
        Assert.Equal(1, s.coins.transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    static Screens Start()
    {
        Scene.NewGame();
        GameWorld.NewServer(GameWorld.SampleWorld);
        Network.GameServer server = GameWorld.Server;
        SimpleJson.JsonObject join = GameWorld.Json(System.IO.File.ReadAllText(GameWorld.SampleWorld));
        SimpleJson.JsonObject reply = (SimpleJson.JsonObject)((SimpleJson.JsonObject)join["routes"])[RequestRoute.JOIN_GAME];
        reply["roleInfo"] = SimpleJson.SimpleJson.DeserializeObject(Role);
        server.Reply(RequestRoute.JOIN_GAME, reply);
        Scene.Register();
        Scene.UI();
        GameWorld.Boot(Scene.Frames);
        Application.loadedLevelName = "UI";
        Screens s = new Screens();
        GameWorld.Steps(1);
        return s;
    }

    static string Label(GameObject root, string path)
    {
        return root.transform.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// The UI scene's objects: the UI camera; UISystem with the panel manager and the main UI (its gold, diamond
    /// and fund icons, the gold's coin paths P1-P6), the clock (TimeManager and what it calls), the building icons,
    /// the diamond and fund effects, the share bridge, the request sender, the message box and the invite screen;
    /// the promotion meter (HeartNum, Label_Num, Sprite, Butt with
    /// FriHeartNumManager) and its prize panel CuXiaoPanel; the rating window ShopMark (Resualt, Prize) added by
    /// AddShopMark once the clock runs; the rating NPC in the restaurant, and its till's PayGold point.
    /// </summary>
    class Screens
    {
        public GameObject ui, dialog, icons, npc, result, prize, meter, meterButton, promotionPrize, coins;

        public Screens()
        {
            GameObject uiCamera = new GameObject("UICamera");
            uiCamera.tag = "UICamera";
            uiCamera.AddComponent<Camera>();
            ui = GameObject.Find("UISystem");
            GUIManager gui = ui.AddComponent<GUIManager>();
            GameObject main = gui.MainUIGo = Child(ui.transform.parent.gameObject, "MainUI");
            coins = Child(main, "Top_Left/Information/Gold");
            coins.tag = "UIGold";
            for (int p = 1; p <= 6; p++)
            {
                for (int i = 1; i <= 6; i++)
                {
                    Child(coins, "Paths/P" + p + "/" + i).transform.localPosition = new Vector3(10 * i, 10 * p, 0);
                }
            }
            Child(main, "Diamond").tag = "UIDiamond";
            Child(main, "Fund").tag = "UIFund";
            main.AddComponent<UIGoldAddNumControll>().MainUI = main;
            ui.AddComponent<DiamondControll>();
            ui.AddComponent<FundControll>();
            ui.AddComponent<WXShare>();
            ui.AddComponent<WXSendToServer>();
            GameObject boxes = Child(ui, "MessageBox", false);
            MessageBox box = boxes.AddComponent<MessageBox>();
            dialog = Child(ui, "DialogBox", false);
            Child(dialog, "Label").AddComponent<UILabel>();
            box.dialogBox = dialog.AddComponent<DialogBox>();
            box.propBuy = Child(ui, "PropBuy", false).AddComponent<PropBuyBox>();
            boxes.SetActive(true);
            GameObject invite = Child(ui, "WXInvite", false);
            invite.AddComponent<WXInvite>().awards = Child(invite, "Awards", false);
            invite.SetActive(true);

            TimeManager time = ui.AddComponent<TimeManager>();
            time.g_month = Child(main, "Month");
            time.g_day = Child(main, "Day");
            time.g_hour = Child(main, "Hour");
            time.g_minite = Child(main, "Minute");
            foreach (GameObject label in new[] { time.g_month, time.g_day, time.g_hour, time.g_minite })
            {
                label.AddComponent<UILabel>();
            }
            ui.AddComponent<GossipManager>();
            ui.AddComponent<WeatherSystem>();
            GameObject sky = Child(ui, "Sky");
            sky.tag = "DayNight";
            sky.AddComponent<UISprite>();

            GameObject icon = new GameObject("Icon");
            Engine.SetResource("UI/BuildingIcon", icon);
            icons = Child(ui, "BuildingIcons");
            icons.AddComponent<BuildingIconTips>().tipPrefab = icon;

            meter = Child(main, "Promotion");
            Child(meter, "HeartNum").AddComponent<UIProgressBar>();
            Child(meter, "Label_Num").AddComponent<UILabel>();
            GameObject heart = Child(meter, "Sprite");
            heart.AddComponent<TweenScale>().enabled = false;
            Child(heart, "Shine", false);
            meterButton = Child(meter, "Butt");
            meterButton.AddComponent<FriHeartNumManager>();
            promotionPrize = Child(ui, "CuXiaoPanel", false);
            Child(promotionPrize, "GoldGobj/Label_Coin").AddComponent<UILabel>();
            Child(promotionPrize, "ItemGobj/Label_Item").AddComponent<UILabel>();

            Transform restaurant = GameObject.Find("LoadRestaurants/10001/1_1").transform;
            Child(restaurant.gameObject, "Restaurant/Baishe/Shouyintai/PayGold");
            npc = Child(restaurant.gameObject, "ResNPC/ShopMarkNPC");
            npc.AddComponent<ShopMarkNPC>();
        }

        /// <summary>The rating window, which asks the clock for the year when it starts.</summary>
        public void AddShopMark()
        {
            GameObject window = Child(ui, "ShopMark");
            result = Child(window, "Resualt", false);
            foreach (string label in new[] { "LiaoLi/Label_Score", "YuanGong/Label_Score", "CanTing/Label_Score", "Label_Grade", "Label_WorldNum" })
            {
                Child(result, label).AddComponent<UILabel>();
            }
            prize = Child(window, "Prize", false);
            foreach (string label in new[] { "Label_First", "Label_Second", "Label_Third", "Prize0/Num", "Prize1/Num", "Prize2/Num" })
            {
                Child(prize, label).AddComponent<UILabel>();
            }
            for (int i = 0; i < 3; i++)
            {
                prize.transform.Find("Prize" + i).gameObject.AddComponent<UISprite>();
            }
            ShopMark mark = window.AddComponent<ShopMark>();
            Child(result, "Button_Start").AddComponent<UIButton>().onClick.Add(new EventDelegate(mark, "StartMark"));
            GameObject share = Child(result, "Button_Share");
            share.AddComponent<BoxCollider>();
            EventDelegate shareIt = new EventDelegate(mark, "ShareToFriend");
            shareIt.parameters[0] = new EventDelegate.Parameter(share);
            share.AddComponent<UIButton>().onClick.Add(shareIt);
            Child(result, "Button_Close").AddComponent<UIButton>().onClick.Add(new EventDelegate(mark, "CloseResualt"));
        }
    }

    static GameObject Child(GameObject parent, string path, bool active = true)
    {
        Transform t = parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = t.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.parent = t;
            }
            t = next;
        }
        t.gameObject.SetActive(active);
        return t.gameObject;
    }
}
