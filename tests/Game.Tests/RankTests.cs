using System;
using UnityEngine;
using Xunit;
using static Scene;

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
        Assert.Equal("120分", Text(s.result, "LiaoLi/Label_Score"));
        Assert.Equal("250分", Text(s.result, "Label_Grade"));
        Assert.Equal("世界排名：12", Text(s.result, "Label_WorldNum"));
        Assert.True(s.result.transform.Find("Button_Start").gameObject.activeSelf);
        Assert.False(s.result.transform.Find("Button_Share").gameObject.activeSelf);

        // Competing: the scores count up, then the share button.
        GameWorld.Click(s.result.transform.Find("Button_Start").gameObject);
        GameWorld.Steps(1);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.SHOP_MARKING));
        Assert.Equal("0分", Text(s.result, "CanTing/Label_Score"));
        GameWorld.Steps(80);
        Assert.Equal("120分", Text(s.result, "LiaoLi/Label_Score"));
        Assert.Equal("80分", Text(s.result, "YuanGong/Label_Score"));
        Assert.Equal("50分", Text(s.result, "CanTing/Label_Score"));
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
        Assert.Equal("领取奖励成功", Text(s.dialog, "Label"));

        // Closing shows the top three and the prizes; the icon goes.
        GameWorld.Click(s.result.transform.Find("Button_Close").gameObject);
        GameWorld.Steps(1);
        Assert.False(s.result.activeSelf);
        Assert.True(s.prize.activeSelf);
        Assert.Equal(new[] { "张三", "李四", "王五" },
            new[] { Text(s.prize, "Label_First"), Text(s.prize, "Label_Second"), Text(s.prize, "Label_Third") });
        Assert.Equal("ggzy_00013", s.prize.transform.Find("Prize0").GetComponent<UISprite>().spriteName);
        Assert.Equal("10", Text(s.prize, "Prize0/Num"));
        Assert.Equal("zuijijin", s.prize.transform.Find("Prize1").GetComponent<UISprite>().spriteName);
        Assert.Equal("200", Text(s.prize, "Prize1/Num"));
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
        CustomerManager guests = raltavioDrawGameObject.Singleton.CurrentRestaurant.CusManager;
        Assert.True(guests.isPromotionState);       // guests walk faster meanwhile

        // Fifteen seconds of coins drain the bar; then the prize panel and an empty meter.
        GameWorld.Steps(180);
        Assert.True(s.promotionPrize.activeSelf);
        Assert.Equal("300", Text(s.promotionPrize, "GoldGobj/Label_Coin"));
        Assert.Equal("X 1", Text(s.promotionPrize, "ItemGobj/Label_Item"));
        Assert.Equal("0 / 5", Text(s.meter, "Label_Num"));
        Assert.Equal(0f, s.meter.transform.Find("HeartNum").GetComponent<UIProgressBar>().value, 3);
        Assert.Equal(1, s.coins.transform.childCount);
        Assert.False(guests.isPromotionState);

        // The meter follows the role's PromLevel pushes; full, the button is back.
        GameWorld.Server.Push("onRoleInfo", GameWorld.Json("{\"info\": " + Role.Replace(", 5, 0]", ", 3, 0]") + "}"));
        GameWorld.Steps(1);
        Assert.Equal("3 / 5", Text(s.meter, "Label_Num"));
        GameWorld.Server.Push("onRoleInfo", GameWorld.Json("{\"info\": " + Role + "}"));
        GameWorld.Steps(1);
        Assert.True(s.meterButton.activeSelf);

        // A second promotion that wins only gold shows no item row.
        GUIManager.singleton.UISkip(s.promotionPrize);
        GameWorld.Server.Reply(RequestRoute.Promotion, GameWorld.Json("{\"code\": 200, \"gold\": 200}"));
        GameWorld.Click(s.meterButton);
        GameWorld.Steps(182);
        Assert.Equal("200", Text(s.promotionPrize, "GoldGobj/Label_Coin"));
        Assert.False(s.promotionPrize.transform.Find("ItemGobj").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRankingIsAskedForAgainWhenTheMonthTurns()
    {
        // The second year's 31 January, ten minutes to midnight.
        Scene.Start(join => join["roleInfo"] = SimpleJson.SimpleJson.DeserializeObject(Role.Replace("31539600", "34177800")));
        Screens s = new Screens();
        GameWorld.Server.Reply(RequestRoute.RANK, GameWorld.Json(Ranking));
        s.AddShopMark();
        GameWorld.Steps(2);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.RANK));
        GameWorld.Steps(3, 1f);
        Assert.Equal(2, GameWorld.Server.RequestsTo(RequestRoute.RANK).Count);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>A refused promotion (the day's were used) says so; it, like a reply that tells no gold, leaves the
    /// gold labels shown.</summary>
    [Fact]
    public void ARefusedPromotionSaysSoAndLeavesTheGoldLabels()
    {
        Screens s = Start();
        GameWorld.Server.Reply(RequestRoute.Promotion, GameWorld.Json("{\"code\": 200}"));
        GameWorld.Click(s.meterButton);
        GameWorld.Steps(1);
        Assert.False(UIGoldAddNumControll.singleton.isSalingState);

        GameWorld.Steps(4, 1f);
        GameWorld.Server.Reply(RequestRoute.Promotion, GameWorld.Json("{\"code\": 500}"));
        GameWorld.Click(s.meterButton);
        GameWorld.Steps(1);
        Assert.Equal(2, GameWorld.Server.RequestsTo(RequestRoute.Promotion).Count);
        Assert.Equal("今日促销次数已经达到上限！", Text(s.dialog, "Label"));
        Assert.False(UIGoldAddNumControll.singleton.isSalingState);
        Assert.Empty(Engine.Errors);
    }

    static Screens Start()
    {
        Scene.Start(join => join["roleInfo"] = SimpleJson.SimpleJson.DeserializeObject(Role));
        Screens s = new Screens();
        GameWorld.Steps(1);
        return s;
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
            NewCamera("UICamera", "UICamera");
            ui = GameObject.Find("UISystem");
            GameObject main = Panels(ui, Child(ui.transform.parent.gameObject, "MainUI")).MainUIGo;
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
            dialog = Boxes(ui);
            GameObject invite = Child(ui, "WXInvite", false);
            invite.AddComponent<WXInvite>().awards = Child(invite, "Awards", false);
            invite.SetActive(true);

            Clock(ui, main);
            GameObject sky = Child(ui, "Sky");
            sky.tag = "DayNight";
            sky.AddComponent<UISprite>();

            GameObject icon = new GameObject("Icon");
            Engine.SetResource("UI/BuildingIcon", icon);
            icons = Child(ui, "BuildingIcons");
            icons.AddComponent<BuildingIconTips>().tipPrefab = icon;

            meter = Child(main, "Promotion");
            Child(meter, "HeartNum").AddComponent<UIProgressBar>();
            Label(meter, "Label_Num");
            GameObject heart = Child(meter, "Sprite");
            heart.AddComponent<TweenScale>().enabled = false;
            Child(heart, "Shine", false);
            meterButton = Child(meter, "Butt");
            meterButton.AddComponent<FriHeartNumManager>();
            promotionPrize = Child(ui, "CuXiaoPanel", false);
            Label(promotionPrize, "GoldGobj/Label_Coin");
            Label(promotionPrize, "ItemGobj/Label_Item");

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
                Label(result, label);
            }
            prize = Child(window, "Prize", false);
            foreach (string label in new[] { "Label_First", "Label_Second", "Label_Third", "Prize0/Num", "Prize1/Num", "Prize2/Num" })
            {
                Label(prize, label);
            }
            for (int i = 0; i < 3; i++)
            {
                prize.transform.Find("Prize" + i).gameObject.AddComponent<UISprite>();
            }
            ShopMark mark = window.AddComponent<ShopMark>();
            Button(Child(result, "Button_Start"), mark, "StartMark");
            GameObject share = Child(result, "Button_Share");
            share.AddComponent<BoxCollider>();
            Button(share, mark, "ShareToFriend", share);
            Button(Child(result, "Button_Close"), mark, "CloseResualt");
        }
    }
}
