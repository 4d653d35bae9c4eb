using System;
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 24: the branch panel — open a branch, buy the wood and stone it needs, speed its opening up.</summary>
public class BranchTests
{
    [Fact]
    public void BranchOpensAfterBuyingTheWoodAndStoneItLacks()
    {
        // Two restaurants open; 300 fund, 20000 gold, 35 wood, 48 stone, 100 RMB.
        raltavioGameObjectPlayer player = Scene.Start(join =>
        {
            JsonArray rests = (JsonArray)join["restaurantList"];
            ((JsonArray)rests[0])[(int)ERestaurnat.State] = 0;
            ((JsonArray)rests[1])[(int)ERestaurnat.State] = 0;
            JsonArray role = (JsonArray)join["roleInfo"];
            role[(int)ERole.FamousNum] = 300;
            role[(int)ERole.RoleGold] = 20000;
            role[(int)ERole.WoodNum] = 35;
            role[(int)ERole.StoneNum] = 48;
            role[(int)ERole.RoleRMB] = 100;
        });
        Transform view = BuildPanel();
        GUIManager.singleton.UISkip(view.gameObject);
        Transform second = view.Find("2"), third = view.Find("3");
        Assert.True(second.Find("Opened").gameObject.activeSelf);
        Assert.Equal("滨江路分店", Text(second, "Opened/Name"));
        Assert.True(third.Find("OpenCondition").gameObject.activeSelf);
        Assert.Equal("滨江路分店店达到", Text(third, "OpenCondition/Conditions/1/Name"));
        Assert.True(third.Find("OpenCondition/Conditions/1/Star/2").gameObject.activeSelf);
        Assert.False(third.Find("OpenCondition/Conditions/1/Star/3").gameObject.activeSelf);

        // The third restaurant costs 300 fund, 20000 gold, 50 wood and 50 stone.
        GameWorld.Click(third.Find("OpenCondition/OpenButton").gameObject);
        Transform check = view.Find("CheckView");
        Assert.True(check.gameObject.activeSelf);
        Assert.Equal("新城广场", Text(check, "Address"));
        Assert.Equal("20000", Text(check, "Gold"));
        Assert.Equal("35/50", Text(check, "Timber"));
        Assert.Equal("48/50", Text(check, "Stone"));

        // Too little wood and stone: Open offers to buy them (15 x 2 + 2 x 3 RMB), and buying asks the server.
        GameWorld.Click(check.Find("Open").gameObject);
        Assert.True(check.Find("BuyView").gameObject.activeSelf);
        Assert.Equal("×15", Text(check, "BuyView/BuyTimber"));
        Assert.Equal("×2", Text(check, "BuyView/BuyStone"));
        Assert.Equal("36", Text(check, "BuyView/BuyRMB"));
        GameWorld.Click(check.Find("Buy").gameObject);
        GameWorld.Steps(2);
        var buys = GameWorld.Server.RequestsTo(RequestRoute.BUY_ITEM);
        Assert.Equal(2, buys.Count);
        Assert.Equal("{\"shopID\":9,\"itemNum\":15}", buys[0].Msg.ToString());
        Assert.Equal("{\"shopID\":10,\"itemNum\":2}", buys[1].Msg.ToString());
        Assert.False(check.Find("BuyView").gameObject.activeSelf);

        // With the stone in stock (as the server's role update sets it) and wood short, the buy view stays until the
        // server answers, and its answer leaves the open dialog in place.
        player.OnNetSyncOne((int)ERole.WoodNum, 40);
        player.OnNetSyncOne((int)ERole.StoneNum, 50);
        GameWorld.Click(third.Find("OpenCondition/OpenButton").gameObject);
        GameWorld.Click(check.Find("Open").gameObject);
        Assert.Equal("×0", Text(check, "BuyView/BuyStone"));
        GameWorld.Click(check.Find("Buy").gameObject);
        Assert.True(check.Find("BuyView").gameObject.activeSelf);
        GameWorld.Steps(2);
        Assert.Equal("{\"shopID\":9,\"itemNum\":10}", GameWorld.Server.RequestsTo(RequestRoute.BUY_ITEM)[2].Msg.ToString());
        Assert.False(check.Find("BuyView").gameObject.activeSelf);
        Assert.True(check.gameObject.activeSelf);

        // With the new wood, the branch opens under the name typed.
        player.OnNetSyncOne((int)ERole.WoodNum, 50);
        GameWorld.Click(third.Find("OpenCondition/OpenButton").gameObject);
        Assert.Equal("50/50", Text(check, "Timber"));
        check.Find("InputName").GetComponent<UIInput>().value = "江边小馆";
        GameWorld.Click(check.Find("Open").gameObject);
        GameWorld.Steps(2);
        JsonObject open = GameWorld.Server.RequestsTo(RequestRoute.OpenRestaurant)[0].Msg;
        Assert.Equal(3, Convert.ToInt32(open["restaurantID"]));
        Assert.Equal("江边小馆", open["restName"]);
        Assert.False(check.gameObject.activeSelf);

        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OpeningBranchCountsDownAndSpeedsUpForItsShareOfThePrice()
    {
        // The second restaurant is opening, just over half of its 3600 s left; finishing at once costs up to 20 RMB.
        int end = (int)Math.Ceiling((DateTime.Now - TimeConstValue.realStartTime).TotalSeconds) + 1802 - SystemDataManager.timeDifference;
        raltavioGameObjectPlayer player = Scene.Start(join =>
        {
            JsonArray rests = (JsonArray)join["restaurantList"];
            ((JsonArray)rests[0])[(int)ERestaurnat.State] = 0;
            ((JsonArray)rests[1])[(int)ERestaurnat.State] = 2;
            ((JsonArray)rests[1])[(int)ERestaurnat.RestTime] = end;
        });
        Transform view = BuildPanel();
        GUIManager.singleton.UISkip(view.gameObject);
        Transform second = view.Find("2");
        GameWorld.Steps(1);
        Assert.True(second.Find("Opening").gameObject.activeSelf);
        Assert.Equal("00:30", Text(second, "Opening/CDTime"));
        Assert.Equal("10", Text(second, "Opening/CDMoney"));
        Assert.Equal(0.5f, second.Find("Opening/Progress").GetComponent<UISlider>().value, 2);
        Assert.Equal("gy_00003", second.Find("Opening/MoneySprite").GetComponent<UISprite>().spriteName);

        // Closed and reopened twice, the panel still counts down a second a second: ten minutes later, 20 left.
        for (int i = 0; i < 2; i++)
        {
            GameWorld.Click(view.Find("Close").gameObject);
            GameWorld.Steps(5);
            GUIManager.singleton.UISkip(view.gameObject);
            GameWorld.Steps(5);
        }
        GameWorld.Steps(600, 1f);
        Assert.Equal("00:20", Text(second, "Opening/CDTime"));
        Assert.Equal("6", Text(second, "Opening/CDMoney"));

        GameWorld.Click(second.Find("Opening/SpeedUp").gameObject);
        GameWorld.Steps(1, 1f);
        Transform box = view.Find("SeckillBox");
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("6", Text(box, "Cost"));
        GameWorld.Click(box.Find("Yes").gameObject);
        GameWorld.Steps(2);
        JsonObject fast = GameWorld.Server.RequestsTo(RequestRoute.TIME_FAST)[0].Msg;
        Assert.Equal((int)ETimeFast.Restaurant, Convert.ToInt32(fast["nType"]));
        Assert.Equal(2, Convert.ToInt32(fast["itemID"]));
        Assert.False(box.gameObject.activeSelf);

        // The server's restaurant update ends the opening: the slot shows the branch open.
        raltavioGameObjectRestaurant rest = player.GetRestaurantById(2);
        rest.OnNetSyncOne((int)ERestaurnat.State, 0);
        rest.OnNetSyncOne((int)ERestaurnat.RestTime, 0);
        GameWorld.Steps(5);
        Assert.True(second.Find("Opened").gameObject.activeSelf);
        Assert.Equal("滨江路分店", Text(second, "Opened/Name"));
        Assert.Equal(20, player.RoleRMB);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The branch panel as its prefab holds it: a slot per restaurant, the open dialog with its buy view,
    /// the speed-up dialog. Returns the closed main view.</summary>
    static Transform BuildPanel()
    {
        CommonScreens();
        GameObject root = new GameObject("Branch");
        root.SetActive(false);
        BranchViewManager manager = root.AddComponent<BranchViewManager>();
        manager.StartTips = Child(root, "StartTips", false);
        Transform view = Child(root.transform, "MainView", false);
        manager.MainView = view.gameObject;
        Button(Child(view, "Close"), manager, "OnClickCloseMainView");

        Transform checkGo = Child(view, "CheckView", false);
        BranchCheckView check = checkGo.gameObject.AddComponent<BranchCheckView>();
        check.InputName = Child(checkGo, "InputName").gameObject.AddComponent<UIInput>();
        check.Address = Label(checkGo, "Address");
        check.Fund = Label(checkGo, "Fund");
        check.Gold = Label(checkGo, "Gold");
        check.Timber = Label(checkGo, "Timber");
        check.Stone = Label(checkGo, "Stone");
        Transform buyView = Child(checkGo, "BuyView", false);
        check.BuyView = buyView.gameObject;
        check.BuyTimber = Label(buyView, "BuyTimber");
        check.BuyStone = Label(buyView, "BuyStone");
        check.BuyRMB = Label(buyView, "BuyRMB");
        Button(Child(checkGo, "Open"), check, "OnClickOpenButton");
        Button(Child(checkGo, "Buy"), check, "OnClickBuyButton");
        Button(Child(checkGo, "Cancel"), check, "OnClickCancelButton");

        Transform boxGo = Child(view, "SeckillBox", false);
        BranchCheckSeckillTime box = boxGo.gameObject.AddComponent<BranchCheckSeckillTime>();
        box.GoldSprite = Child(boxGo, "Money").gameObject.AddComponent<UISprite>();
        box.GoldLabel = Label(boxGo, "Cost");
        Button(Child(boxGo, "Yes"), box, "OnClickYesSeckillTime");
        Button(Child(boxGo, "No"), box, "OnClickNoSeckillTime");

        for (int id = 1; id <= 3; id++)
        {
            Transform slot = Child(view, id.ToString());
            slot.gameObject.SetActive(false);
            BranchViewItem item = slot.gameObject.AddComponent<BranchViewItem>();
            Transform condition = Child(slot, "OpenCondition");
            item.OpenCondition = condition.gameObject;
            item.OpenCondition_Condition = Child(condition, "Conditions");
            item.OpenCondition_Condition.gameObject.AddComponent<UITable>();
            for (int row = 0; row < 2; row++)
            {
                Transform r = Child(item.OpenCondition_Condition, row.ToString());
                Label(r, "Name");
                Stars(r.gameObject, "Star").AddComponent<UITable>();
            }
            Button(Child(condition, "OpenButton"), item, "OnClickOpenButton");
            item.OpenCondition_OpenButton = condition.Find("OpenButton").gameObject;
            item.OpenCondition_CheckView = check;

            Transform opening = Child(slot, "Opening");
            item.Opening = opening.gameObject;
            item.Opening_CDTime = Label(opening, "CDTime");
            item.Opening_CDMoney = Label(opening, "CDMoney");
            item.Opening_CDMoneySprite = Child(opening, "MoneySprite").gameObject.AddComponent<UISprite>();
            item.Opening_Progress = Child(opening, "Progress").gameObject.AddComponent<UISlider>();
            item.Opening_SeckillTimeCheckBox = box;
            Button(Child(opening, "SpeedUp"), item, "OnClickSeckillTime");

            Transform opened = Child(slot, "Opened");
            item.Opened = opened.gameObject;
            item.Opened_Name = Label(opened, "Name");
            item.Opened_Star = Stars(opened.gameObject, "Star").AddComponent<UITable>().transform;
            Button(Child(opened, "Visit"), item, "OnClickVisitButton");
            item.Opened_VistitButton = opened.Find("Visit").GetComponent<UIButton>();
            slot.gameObject.SetActive(true);
        }
        root.SetActive(true);
        GameWorld.Steps(1);
        return view;
    }
}
