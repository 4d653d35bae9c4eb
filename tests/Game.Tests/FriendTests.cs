/*
 * Drives the friend window as a player would: clicks, typed input, and server pushes or queued
 * replies, then checks the requests sent, the friend dictionaries and the row labels. FriendWindow
 * builds the base objects under the existing UISystem, so Screens is built only after Scene.Start;
 * Screens then adds the search, message and delete tabs. Each queued reply is set before the click
 * that sends its request, and frames are stepped after pushes and tab openings because rows are
 * built over later frames.
 */
using System;
using UnityEngine;
using Xunit;
using static Scene;

public class FriendTests
{
    [Fact]
    public void FriendsAreListedSearchedAddedMessagedAndDeleted()
    {
        Scene.Start();
        Screens s = new Screens();
        // The row has the same layout as an onFriendAdd role: level 3, closeness 1, then employ
        // time 0 and restaurant 0, so this friend is off work.
        GameWorld.Server.Push("onFriendList", GameWorld.Json("{\"list\": [[20002, \"老王\", 2, 1, 1, 1, \"王记面馆\", 3, 1, 0, 0]]}"));
        GameWorld.Steps(1);
        Assert.Equal("老王", SystemDataManager.m_Friendlist[20002].GetStrInfo(EFriend.roleName));

        // The main UI's friend button opens the friend list.
        GameWorld.Click(s.openFriends);
        // Two frames give the list time to build its rows from the friendItem prefab.
        GameWorld.Steps(2);
        Assert.True(s.friendInfo.activeSelf);
        Assert.Equal("老王", Text(s.grid, "20002/Name"));
        Assert.Equal("王记面馆", Text(s.grid, "20002/RestName"));
        // Level 3 lights stars 1 to 3, so star 3 is shown and star 4 is not.
        Assert.True(s.grid.transform.Find("20002/Star/3").gameObject.activeSelf);
        Assert.False(s.grid.transform.Find("20002/Star/4").gameObject.activeSelf);

        // Search by name, then add the player found.
        GameWorld.Server.Reply("fs.handler.findFriendByName", GameWorld.Json("{\"code\": 200, \"info\": [30003, \"小李\", 12, 1, 1, 2, \"李家小厨\", 2]}"));
        GUIManager.singleton.UISkip(s.search);
        s.search.transform.Find("Input_PlayerName").GetComponent<UIInput>().value = "小李";
        GameWorld.Click(s.search.transform.Find("Button_Search").gameObject);
        GameWorld.Steps(1);
        // The search sends the typed name as friendName.
        Assert.Equal("小李", GameWorld.Server.RequestsTo("fs.handler.findFriendByName")[0].Msg["friendName"]);
        Transform found = s.search.transform.Find("Find");
        Assert.True(found.gameObject.activeSelf);
        Assert.Equal("小李", Text(found, "Name"));
        Assert.Equal("g02", found.Find("Head").GetComponent<UISprite>().spriteName);

        GameWorld.Click(found.gameObject);
        GameWorld.Steps(1);
        Assert.Equal(30003, Convert.ToInt32(GameWorld.Server.RequestsTo("fs.handler.addFriend")[0].Msg["friendID"]));
        // The add request closes the search panel, but the friend joins the list only when the
        // server pushes onFriendAdd.
        Assert.False(s.search.activeSelf);
        GameWorld.Server.Push("onFriendAdd", GameWorld.Json("{\"role\": [30003, \"小李\", 12, 1, 1, 2, \"李家小厨\", 2, 0, 0, 0]}"));
        GameWorld.Steps(2);
        Assert.Equal("李家小厨", raltavioGameGlobal.Singleton.Friends[30003].FRestaurantName);
        Assert.Equal("小李", Text(s.grid, "30003/Name"));
        // The count label follows the pushed friend: 20002 plus 30003 makes 2.
        Assert.Equal("2", Text(s.friend, "Label_Num"));

        // A message to the first friend.
        GameWorld.Click(s.grid.transform.Find("20002/Button_Message").gameObject);
        Assert.Equal("TO:老王", Text(s.message, "Label_FriendName"));
        s.message.transform.Find("Input_Message").GetComponent<UIInput>().value = "周末来吃面";
        GameWorld.Click(s.message.transform.Find("Button_Send").gameObject);
        GameWorld.Steps(1);
        SimpleJson.JsonObject sent = GameWorld.Server.RequestsTo("fs.handler.sendMail")[0].Msg;
        Assert.Equal(20002, Convert.ToInt32(sent["roleID"]));
        Assert.Equal("周末来吃面", sent["msg"]);
        Assert.False(s.message.activeSelf);
        // Sending clears the input so the next message starts empty.
        Assert.Equal("", s.message.transform.Find("Input_Message").GetComponent<UIInput>().value);
        Assert.Equal("消息发送成功！！！！！", Text(s.dialog, "Label"));

        // Delete the first friend from the delete tab.
        s.del.SetActive(true);
        GameWorld.Steps(2);
        s.delGrid.transform.Find("20002/Toggle").GetComponent<UIToggle>().value = true;
        GameWorld.Click(s.del.transform.Find("Button_Delete").gameObject);
        GameWorld.Steps(2);
        // The ticked ids go out as a string, here just "20002".
        Assert.Equal("20002", GameWorld.Server.RequestsTo("fs.handler.deleteFriend")[0].Msg["fRoleList"]);
        Assert.False(raltavioGameGlobal.Singleton.Friends.ContainsKey(20002));
        Assert.Null(s.delGrid.transform.Find("20002"));
        // Only the ticked row goes; 30003 stays listed.
        Assert.NotNull(s.delGrid.transform.Find("30003"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RefusedFriendActionsLeaveTheListAsItWas()
    {
        Scene.Start();
        Screens s = new Screens();
        GameWorld.Click(s.openFriends);
        GameWorld.Steps(2);
        Transform said = s.dialog.transform.Find("Label");

        // Adding a friend again or oneself is refused here, without a request.
        AddAndVisit.singleton.AddFriend(null, 20002);
        Assert.Equal("该玩家已经是你的好友了！", Text(said));
        GameWorld.Steps(1, 10f);
        AddAndVisit.singleton.AddFriend(null, 10001);
        Assert.Equal("不能加自己为好友！！", Text(said));
        GameWorld.Steps(1, 10f);
        Assert.Empty(GameWorld.Server.RequestsTo("fs.handler.addFriend"));

        // The server finds no such player.
        GameWorld.Server.Reply("fs.handler.findFriendByName", GameWorld.Json("{\"code\": 6}"));
        GUIManager.singleton.UISkip(s.search);
        s.search.transform.Find("Input_PlayerName").GetComponent<UIInput>().value = "无名";
        GameWorld.Click(s.search.transform.Find("Button_Search").gameObject);
        GameWorld.Steps(1);
        Assert.Equal("没有找到这个玩家！", Text(said));
        Assert.False(s.search.transform.Find("Find").gameObject.activeSelf);

        // The server keeps a friend who works as staff.
        GameWorld.Server.Reply("fs.handler.deleteFriend", GameWorld.Json("{\"code\": 7}"));
        s.del.SetActive(true);
        GameWorld.Steps(2);
        s.delGrid.transform.Find("20002/Toggle").GetComponent<UIToggle>().value = true;
        GameWorld.Click(s.del.transform.Find("Button_Delete").gameObject);
        GameWorld.Steps(2);
        Assert.Equal("角色正在雇佣,不可以删除。", Text(said));
        Assert.True(raltavioGameGlobal.Singleton.Friends.ContainsKey(20002));
        Assert.NotNull(s.delGrid.transform.Find("20002"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The friend screens on top of the friend window: the search, message and delete tabs, the visit window the add
    /// reply looks at, and the delete list's item prefab.
    /// </summary>
    class Screens : FriendWindow
    {
        /// <summary>
        /// The three tab panels and the grid that holds the delete rows.
        /// </summary>
        public GameObject search, message, del, delGrid;

        public Screens()
        {
            // The visit window is created switched off; the add reply looks it up.
            Child(ui, "VisitUI", false);
            search = Child(friend, "Panel_SearchPlayer", false);
            UIInput name = Child(search, "Input_PlayerName").AddComponent<UIInput>();
            // Search calls Friend.SearchPlayer with the name input.
            Button(Child(search, "Button_Search"), list, "SearchPlayer", name);
            GameObject find = Child(search, "Find", false);
            Item(find);
            // The found row is itself the add button, wired to AddAndVisit.AddFriend.
            Button(find, addAndVisit, "AddFriend", find, 0, false);

            message = Child(friend, "Panel_Message", false);
            Label(message, "Label_FriendName");
            UIInput text = Child(message, "Input_Message").AddComponent<UIInput>();
            Button(Child(message, "Button_Send"), list, "SendEmail", text);

            del = Child(friendInfo, "DelFriend", false);
            // DelFriend reads its ticked rows from delGrid, which the delete button also passes
            // in.
            DelFriend delFriend = del.AddComponent<DelFriend>();
            Child(del, "Scroll").AddComponent<UIScrollView>();
            delGrid = Child(del, "Scroll/Grid");
            delGrid.AddComponent<UIGrid>();
            delFriend.grid = delGrid;
            Button(Child(del, "Button_Delete"), delFriend, "DeleteFriend", delGrid);

            // Registered as the "Friend/delFriendItem" resource, so each delete row is a friend
            // row plus the Toggle it is ticked by.
            GameObject delItem = new GameObject("delFriendItem");
            Engine.SetResource("Friend/delFriendItem", delItem);
            Item(delItem);
            Child(delItem, "Toggle").AddComponent<UIToggle>();
        }
    }
}

/// <summary>
/// The friend window as the game scene holds it: UISystem with the panel manager, the message box, the mail window
/// and the add/visit behaviour; the player card; the friend window (its first tab and its list), which the main UI's
/// friend button opens; and the list's row prefab.
/// </summary>
internal class FriendWindow
{
    /// <summary>
    /// ui is the scene's UISystem; friendInfo is the friend window and friend its list tab, whose
    /// rows go in grid.
    /// </summary>
    public GameObject ui, openFriends, friendInfo, friend, grid, playerInfo, dialog;
    public AddAndVisit addAndVisit;
    public Friend list;

    public FriendWindow()
    {
        // UISystem must already exist, so the scene has to be started before this runs.
        ui = GameObject.Find("UISystem");
        GUIManager gui = Panels(ui);
        // AddAndVisit lives on UISystem and is given the friend window and player card below.
        addAndVisit = ui.AddComponent<AddAndVisit>();
        dialog = Boxes(ui);
        Child(ui, "Email", false);

        playerInfo = Child(ui, "PlayerInfo", false);
        Child(playerInfo, "Friend");
        Child(playerInfo, "NotFriend");
        friendInfo = Child(ui, "Friend", false);
        Child(friendInfo, "Tabs/Tab_Friends").AddComponent<UIToggle>();
        addAndVisit.friendInfoGobj = friendInfo;
        addAndVisit.playerInfo = playerInfo;
        openFriends = Child(gui.MainUIGo, "Button_Friend");
        // The main UI's friend button calls OpenFriendInfo, which shows friendInfo.
        Button(openFriends, addAndVisit, "OpenFriendInfo");

        friend = Child(friendInfo, "ShowFriend");
        list = friend.AddComponent<Friend>();
        Label(friend, "Label_Num");
        Child(friend, "Scroll").AddComponent<UIScrollView>();
        grid = Child(friend, "Scroll/Grid");
        // The list's rows are laid out by UIBetterGrid.
        grid.AddComponent<UIBetterGrid>();
        list.friendView = grid;
        // The list needs the player card to show a tapped friend.
        list.playerInfo = playerInfo;

        // Each list row is built from this "Friend/friendItem" resource, with message and visit
        // buttons.
        GameObject item = new GameObject("friendItem");
        Engine.SetResource("Friend/friendItem", item);
        Item(item);
        Child(item, "Button_Message");
        Child(item, "Button_Visit");
    }

    /// <summary>A friend row: name, restaurant, closeness, head and five stars.</summary>
    protected static void Item(GameObject go)
    {
        // Rows are looked up by these child names, such as "20002/Name".
        Label(go, "Name");
        Label(go, "RestName");
        Label(go, "CloseNum");
        Child(go, "Head").AddComponent<UISprite>();
        Stars(go, "Star");
    }
}
