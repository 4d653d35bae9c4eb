using System;
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 12: friends hired as staff (the hire screen) and friends who drop in as guests.</summary>
public class FriendStaffTests
{
    [Fact]
    public void AFriendIsHiredFromTheHireScreen()
    {
        Scene.Start(OffWork);
        HireScene s = new HireScene();
        s.Open();

        // The friend's card: closeness 1 brings 100 gold and 5 food fund, and costs 80 gold in restaurant 1.
        UIFriendItem card = s.Card(0);
        Assert.Equal("老王", card.fname.text);
        Assert.Equal("1", card.qinMiDu.text);
        Assert.Equal("金币*100\n美食基金*5", card.guYongXiaoGuo.text);
        Assert.Equal("80", card.salary.text);
        Assert.Equal("b02", card.avatar.spriteName);
        Assert.True(card.guYongBtn.activeSelf);
        Assert.False(card.slider.gameObject.activeSelf);
        Assert.Equal("1", s.Screen.employSum.text);
        Assert.Equal("0", s.Screen.employedNum.text);

        // Hire: the request names the friend and the restaurant; the server's push starts his 2.5 hours of work.
        GameWorld.Click(card.guYongBtn);
        JsonObject sent = GameWorld.Server.RequestsTo(RequestRoute.EMPLOY_FRIEND)[0].Msg;
        Assert.Equal(20002, Convert.ToInt32(sent["idList"]));
        Assert.Equal(1, Convert.ToInt32(sent["restID"]));
        GameWorld.Steps(1);
        GameWorld.Server.Push("onFriendAdd", Friend(EmployTime(9000), 1));
        GameWorld.Steps(1);
        Assert.Equal(1, raltavioGameGlobal.Singleton.Friends[20002].FRestID);
        Assert.False(card.guYongBtn.activeSelf);
        Assert.True(card.slider.gameObject.activeSelf);
        Assert.Matches("^02:(30:00|29:59)$", card.time.text);
        Assert.Equal("1", s.Screen.employedNum.text);
        GameWorld.Steps(2, 1f);
        Assert.Matches("^02:29:5[78]$", card.time.text);

        // His work is over: the card offers him again.
        GameWorld.Server.Push("onFriendAdd", Friend(0, 0));
        GameWorld.Steps(1);
        Assert.True(card.guYongBtn.activeSelf);
        Assert.Equal("0", s.Screen.employedNum.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HiringIsRefusedWithoutTheMoneyOrAFreePlace()
    {
        // 80 gold to hire with 50: refused here.
        StartWith(ERole.RoleGold, 50);
        HireScene s = new HireScene();
        s.Open();
        GameWorld.Click(s.Card(0).guYongBtn);
        Assert.Equal(Tips.lackGold, s.Said());
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.EMPLOY_FRIEND));

        // Without VIP one friend works at a time, in any restaurant: with a friend at work in restaurant 2, the
        // screen of restaurant 1 counts none of its own at work, yet there is no place for another.
        Scene.Start(OffWork);
        s = new HireScene();
        GameWorld.Server.Push("onFriendAdd", GameWorld.Json("{\"role\": [30003, \"小李\", 12, 1, 1, 2, \"李家小厨\", 2, 0, " + EmployTime(3600) + ", 2]}"));
        GameWorld.Steps(1);
        s.Open();
        Assert.Equal("老王", s.Card(0).fname.text);
        Assert.Equal("小李", s.Card(1).fname.text);
        Assert.False(s.Card(1).guYongBtn.activeSelf);
        Assert.Equal("1", s.Screen.employSum.text);
        Assert.Equal("0", s.Screen.employedNum.text);
        GameWorld.Click(s.Card(0).guYongBtn);
        Assert.Equal("雇佣人数已满，餐厅升级和VIP可增加雇佣人数", s.Said());
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.EMPLOY_FRIEND));
        Assert.Empty(Engine.Errors);

        // VIP 1 adds one place (ExtCookNum 1): the screen counts the two places the hire allows.
        StartWith(ERole.VipLevel, 1);
        s = new HireScene();
        s.Open();
        Assert.Equal("2", s.Screen.employSum.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFriendDropsInAsAGuestUnlessHeWorksHere()
    {
        Scene.Start();
        Clock(new GameObject("TimeManager"));
        GameWorld.Server.Push("onFriendAdd", Friend(EmployTime(9000), 1));
        GameWorld.Steps(1);
        new GameObject("FriCusManager").AddComponent<FriCusManager>();

        // A friend at work is not sent as a guest.
        GameWorld.Steps(50, 1f);
        Assert.Null(GameObject.Find("FriCustomer_20002"));

        // Once his work is over, the next round (every 22 s) sends him to the restaurant.
        GameWorld.Server.Push("onFriendAdd", Friend(0, 0));
        GameWorld.Steps(30, 1f);
        GameObject guest = GameObject.Find("FriCustomer_20002");
        Assert.NotNull(guest);
        Assert.True(guest.GetComponent<CustomerAlone>().fatherCus.isFriend);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFriendMovedToTheBranchLeavesTheFirstRestaurant()
    {
        Scene.Start(OffWork);
        RoleBuilders();
        GameWorld.Steps(20);
        GameWorld.Server.Push("onFriendAdd", Friend(EmployTime(9000), 1));
        GameWorld.Steps(3, 1f);
        GameWorld.Server.Push("onFriendAdd", Friend(EmployTime(9000), 2));
        GameWorld.Steps(3, 1f);
        raltavioGameObjectPlayer player = raltavioGameGlobal.Singleton.Player;
        Assert.Null(player.GetRestaurantById(1).EmployeeGameObjects.transform.Find("FriendEmployee_20002"));
        Assert.NotNull(player.GetRestaurantById(2).EmployeeGameObjects.transform.Find("FriendEmployee_20002"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AHiredFriendWorksInTheRestaurantUnderHisNameTag()
    {
        Scene.Start(OffWork);
        Transform talk = GameObject.Find("UISystem/Communication").transform;
        RoleBuilders();
        GameWorld.Steps(20);

        // Hired into restaurant 1: his figure joins its staff, his name over his head.
        GameWorld.Server.Push("onFriendAdd", Friend(EmployTime(9000), 1));
        GameWorld.Steps(3, 1f);
        raltavioGameObjectRestaurant rest = raltavioGameGlobal.Singleton.Player.GetRestaurantById(1);
        Transform figure = rest.EmployeeGameObjects.transform.Find("FriendEmployee_20002");
        Assert.NotNull(figure.GetComponent<FriEmployee>());
        Transform name = talk.Find("20002"), card = talk.Find("FriInfo");
        Assert.Equal("老王", name.GetComponentInChildren<UILabel>().text);
        Assert.True(name.gameObject.activeSelf);

        // A tap on his chest (his capsule stands on his feet, 2 high) swaps the tag for his card (name, restaurant,
        // level 3 in stars); a tap on it swaps back.
        new GameObject("Input").AddComponent<ProcessInput3D>();
        SceneInputTests.Tap(figure.position.x, figure.position.y + 1.5f);
        Assert.True(card.gameObject.activeSelf);
        Assert.False(name.gameObject.activeSelf);
        Assert.Equal("王记面馆", Text(card, "Label_RestName"));
        Assert.True(card.Find("Star/3").gameObject.activeSelf);
        Assert.False(card.Find("Star/4").gameObject.activeSelf);
        GameWorld.Click(card.Find("BG").gameObject);
        Assert.False(card.gameObject.activeSelf);
        GameWorld.Steps(1);
        Assert.True(name.gameObject.activeSelf);

        // His work over, he leaves with his tag and card.
        GameWorld.Server.Push("onFriendAdd", Friend(0, 0));
        GameWorld.Steps(2);
        Assert.Null(rest.EmployeeGameObjects.transform.Find("FriendEmployee_20002"));
        Assert.Equal(0, talk.childCount);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The friend 20002 as the server pushes it, with his employ time, restaurant and closeness.</summary>
    static JsonObject Friend(int employTime, int restaurant, int close = 1)
    {
        return GameWorld.Json("{\"role\": [20002, \"老王\", 2, 1, 1, 1, \"王记面馆\", 3, " + close + ", " + employTime + ", " + restaurant + "]}");
    }

    /// <summary>The server's time stamp (seconds on the game's real-time clock) for seconds from now.</summary>
    static int EmployTime(int seconds)
    {
        return (int)Math.Round((DateTime.Now - TimeConstValue.realStartTime).TotalSeconds) + seconds;
    }

    /// <summary>The sample player, its friend off work, with one field of its role set otherwise.</summary>
    static raltavioGameObjectPlayer StartWith(ERole field, object value)
    {
        return Scene.Start(join =>
        {
            OffWork(join);
            ((JsonArray)join["roleInfo"])[(int)field] = value;
        });
    }

    /// <summary>The join with the sample world's friend off work (he works in restaurant 1 there).</summary>
    internal static void OffWork(JsonObject join)
    {
        ((JsonArray)join["friendList"])[0] = Friend(0, 0)["role"];
    }
}

/// <summary>
/// The friend-hire screen as the UI scene holds it: the panel manager and dialog box, the clock the countdown reads,
/// the hire panel (its grid with UIFriendEmployee, the place counts) and the card prefab "UI/Employee/FriendItem".
/// </summary>
internal class HireScene : UISystemScene
{
    public GameObject Panel;
    public UIFriendEmployee Screen;

    public HireScene()
    {
        GameObject card = new GameObject("FriendItem");
        Engine.SetResource("UI/Employee/FriendItem", card);
        UIFriendItem item = card.AddComponent<UIFriendItem>();
        item.fname = Label(card, "Label_Name");
        item.qinMiDu = Label(card, "Label_Close");
        item.guYongXiaoGuo = Label(card, "Label_Effect");
        item.salary = Label(card, "Label_Salary");
        item.avatar = Child(card, "Head").AddComponent<UISprite>();
        item.slider = Child(card, "Slider").AddComponent<UISlider>();
        item.time = Label(item.slider.gameObject, "Label_Time");
        item.guYongBtn = Child(card, "Button_Employ");
        Button(item.guYongBtn, item, "OnClickEmployButton");

        TimeManager.singlenton = Clock(Child(UI, "TimeManager"));

        Panel = Child(UI, "FriendEmployee", false);
        GameObject grid = Child(Panel, "Scroll/Grid");
        grid.AddComponent<UIGrid>();
        Screen = grid.AddComponent<UIFriendEmployee>();
        Screen.employSum = Label(Panel, "Label_Sum");
        Screen.employedNum = Label(Panel, "Label_Employed");
        UI.SetActive(true);
    }

    /// <summary>The staff screen's friend tab opens the panel; its cards come over the next frames.</summary>
    public void Open()
    {
        GUIManager.singleton.UISkip(Panel, true, true, true);
        GameWorld.Steps(2);
    }

    public void Close()
    {
        GUIManager.singleton.UISkip(Panel, true, true, true);
        GameWorld.Steps(1);
    }

    public UIFriendItem Card(int i)
    {
        return Screen.transform.GetChild(i).GetComponent<UIFriendItem>();
    }
}
