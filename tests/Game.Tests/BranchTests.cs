using System;
using SimpleJson;
using UnityEngine;
using Xunit;

/// <summary>Job 24: the branch panel — open a branch, buy the wood and stone it needs, speed its opening up.</summary>
public class BranchTests
{
    [Fact]
    public void BranchOpensAfterBuyingTheWoodAndStoneItLacks()
    {
        // Two restaurants open; 300 fund, 20000 gold, 35 wood, 48 stone, 100 RMB.
        raltavioGameObjectPlayer player = ScreenKit.StartWith(join =>
        {
            JsonArray rests = (JsonArray)join["restaurantList"];
            ((JsonArray)rests[0])[(int)ERestaurnat.State] = 0;
            ((JsonArray)rests[1])[(int)ERestaurnat.State] = 0;
            JsonArray role = ScreenKit.Role(join);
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

        // With the role's new stock (as the server's role update sets it), the branch opens under the name typed.
        player.OnNetSyncOne((int)ERole.WoodNum, 50);
        player.OnNetSyncOne((int)ERole.StoneNum, 50);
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
        raltavioGameObjectPlayer player = ScreenKit.StartWith(join =>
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

        GameWorld.Click(second.Find("Opening/SpeedUp").gameObject);
        GameWorld.Steps(1, 1f);
        Transform box = view.Find("SeckillBox");
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("10", Text(box, "Cost"));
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
    }

    static string Text(Transform t, string path)
    {
        return t.Find(path).GetComponent<UILabel>().text;
    }

    static void Button(Transform parent, string name, MonoBehaviour target, string method)
    {
        ScreenKit.Child(parent, name).gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
    }

    static Transform Stars(Transform parent)
    {
        Transform star = ScreenKit.Child(parent, "Star");
        star.gameObject.AddComponent<UITable>();
        for (int i = 1; i <= 5; i++)
        {
            ScreenKit.Child(star, i.ToString());
        }
        return star;
    }

    /// <summary>The branch panel as its prefab holds it: a slot per restaurant, the open dialog with its buy view,
    /// the speed-up dialog. Returns the closed main view.</summary>
    static Transform BuildPanel()
    {
        ScreenKit.Screens();
        GameObject root = new GameObject("Branch");
        root.SetActive(false);
        BranchViewManager manager = root.AddComponent<BranchViewManager>();
        manager.StartTips = ScreenKit.Child(root.transform, "StartTips", false).gameObject;
        Transform view = ScreenKit.Child(root.transform, "MainView", false);
        manager.MainView = view.gameObject;
        Button(view, "Close", manager, "OnClickCloseMainView");

        Transform checkGo = ScreenKit.Child(view, "CheckView", false);
        BranchCheckView check = checkGo.gameObject.AddComponent<BranchCheckView>();
        check.InputName = ScreenKit.Child(checkGo, "InputName").gameObject.AddComponent<UIInput>();
        check.Address = ScreenKit.Label(checkGo, "Address");
        check.Fund = ScreenKit.Label(checkGo, "Fund");
        check.Gold = ScreenKit.Label(checkGo, "Gold");
        check.Timber = ScreenKit.Label(checkGo, "Timber");
        check.Stone = ScreenKit.Label(checkGo, "Stone");
        Transform buyView = ScreenKit.Child(checkGo, "BuyView", false);
        check.BuyView = buyView.gameObject;
        check.BuyTimber = ScreenKit.Label(buyView, "BuyTimber");
        check.BuyStone = ScreenKit.Label(buyView, "BuyStone");
        check.BuyRMB = ScreenKit.Label(buyView, "BuyRMB");
        Button(checkGo, "Open", check, "OnClickOpenButton");
        Button(checkGo, "Buy", check, "OnClickBuyButton");
        Button(checkGo, "Cancel", check, "OnClickCancelButton");

        Transform boxGo = ScreenKit.Child(view, "SeckillBox", false);
        BranchCheckSeckillTime box = boxGo.gameObject.AddComponent<BranchCheckSeckillTime>();
        box.GoldSprite = ScreenKit.Child(boxGo, "Money").gameObject.AddComponent<UISprite>();
        box.GoldLabel = ScreenKit.Label(boxGo, "Cost");
        Button(boxGo, "Yes", box, "OnClickYesSeckillTime");
        Button(boxGo, "No", box, "OnClickNoSeckillTime");

        for (int id = 1; id <= 3; id++)
        {
            Transform slot = ScreenKit.Child(view, id.ToString());
            slot.gameObject.SetActive(false);
            BranchViewItem item = slot.gameObject.AddComponent<BranchViewItem>();
            Transform condition = ScreenKit.Child(slot, "OpenCondition");
            item.OpenCondition = condition.gameObject;
            item.OpenCondition_Condition = ScreenKit.Child(condition, "Conditions");
            item.OpenCondition_Condition.gameObject.AddComponent<UITable>();
            for (int row = 0; row < 2; row++)
            {
                Transform r = ScreenKit.Child(item.OpenCondition_Condition, row.ToString());
                ScreenKit.Label(r, "Name");
                Stars(r);
            }
            Button(condition, "OpenButton", item, "OnClickOpenButton");
            item.OpenCondition_OpenButton = condition.Find("OpenButton").gameObject;
            item.OpenCondition_CheckView = check;

            Transform opening = ScreenKit.Child(slot, "Opening");
            item.Opening = opening.gameObject;
            item.Opening_CDTime = ScreenKit.Label(opening, "CDTime");
            item.Opening_CDMoney = ScreenKit.Label(opening, "CDMoney");
            item.Opening_CDMoneySprite = ScreenKit.Child(opening, "MoneySprite").gameObject.AddComponent<UISprite>();
            item.Opening_Progress = ScreenKit.Child(opening, "Progress").gameObject.AddComponent<UISlider>();
            item.Opening_SeckillTimeCheckBox = box;
            Button(opening, "SpeedUp", item, "OnClickSeckillTime");

            Transform opened = ScreenKit.Child(slot, "Opened");
            item.Opened = opened.gameObject;
            item.Opened_Name = ScreenKit.Label(opened, "Name");
            item.Opened_Star = Stars(opened);
            Button(opened, "Visit", item, "OnClickVisitButton");
            item.Opened_VistitButton = opened.Find("Visit").GetComponent<UIButton>();
            slot.gameObject.SetActive(true);
        }
        root.SetActive(true);
        GameWorld.Steps(1);
        return view;
    }
}
