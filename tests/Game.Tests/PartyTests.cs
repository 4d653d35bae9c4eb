/*
 * Tests the banquet screen across its life: BuildParty makes the scene with the player at a chosen
 * VIP level and builds the party screen and its windows, OpenBanquets pushes the role's friend
 * record that decides how many banquets are open, and each test then clicks through the screen. A
 * start is requested through the holdBanquet route, and later pushes of onRoleBanquet move the
 * banquet into running or ended states; onBanquetMoney brings the prize. The tests assert on the
 * labels, sprites and active flags of named children, so those names must match what BuildParty
 * builds.
 */
using System;
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 20: the party — a banquet opens to the player, friends are invited, it runs, its prize at the end.</summary>
public class PartyTests
{
    [Fact]
    public void ABanquetOpensTheFriendIsInvitedItRunsAndItsPrizeShowsAtTheEnd()
    {
        // BuildParty must run first: it starts the scene that every later lookup and push relies
        // on.
        Transform party = BuildParty();
        GameObject building = Building("Jiuba").gameObject;
        // The Jiuba building gets the banquet building behaviour, so the lit icon added on top of
        // it has something to act for.
        building.AddComponent<JuBanYanHuiBuild>();

        // The server opens the first banquet to the player: the building lights and the first-time tip shows.
        OpenBanquets(1);
        Assert.NotNull(BuildingIconTips.singleton.transform.Find("party"));
        Transform tip = GameObject.Find("UISystem/PartyInvite").transform.Find("PartyTriggle");
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal(PartyDataFromServer.partyTip[0], Text(tip, "Label"));
        GameWorld.Click(tip.Find("Close").gameObject);

        GameWorld.Click(BuildingIconTips.singleton.transform.Find("party").gameObject);   // the icon acts as its building
        GameWorld.Steps(1);
        Assert.True(party.gameObject.activeInHierarchy);
        // Only the first banquet is open, so Party1 offers its start button and Party2 still shows
        // its condition.
        Assert.True(party.Find("Item/Party1/CanDo").gameObject.activeSelf);
        Assert.False(party.Find("Item/Party1/Condation").gameObject.activeSelf);
        Assert.True(party.Find("Item/Party2/Condation").gameObject.activeSelf);

        // The banquet: its price, the friends to invite, the venues with their weather; the player picks venue 2.
        GameWorld.Click(party.Find("Item/Party1/CanDo").gameObject);
        Transform form = party.Find("ErJiJieMian");
        Assert.True(form.gameObject.activeSelf);
        Assert.Equal("1000", Text(form, "PartyCost/CostNum"));
        Assert.Equal("ggzy_00011", UiKit.Sprite(form, "PartyCost/MoneyIcon"));
        // The count shows as 0 / 3 with spaces when the form opens, while a tick below rewrites it
        // as 1/3 without them; both forms are asserted across the tests.
        Assert.Equal("0 / 3", Text(form, "FriendInvite/InviteFriendNum"));
        GameWorld.Steps(1);
        // Friend items are named by role id, so 20002 is the friend from the pushed record.
        Transform friend = form.Find("FriendList/Scroll View/Grid/20002");
        Assert.Equal("老王的餐厅", Text(friend, "WhosRestaurant"));
        // The friend's level of 3 lights star sprites 0 to 2, so Sprite2 shows and Sprite3 stays
        // hidden.
        Assert.True(friend.Find("StarLevel/Sprite2").gameObject.activeSelf);
        Assert.False(friend.Find("StarLevel/Sprite3").gameObject.activeSelf);
        Assert.Equal(5, form.Find("Addresslist/Scroll View/Grid").childCount);
        // Venues are named 1 to 5 in the grid; picking 2 sets the chosen place sprite and its
        // weather sprite.
        GameWorld.Click(form.Find("Addresslist/Scroll View/Grid/2").gameObject);
        Assert.Equal("gy_diming02", UiKit.Sprite(form, "AddressSelect/ItemPlace/PlaceSprite"));
        Assert.Equal("Yutian", UiKit.Sprite(form, "AddressSelect/ItemPlace/Sprite/Sprite"));
        GameWorld.Click(friend.Find("Select").gameObject);
        Assert.Equal("1/3", Text(form, "FriendInvite/InviteFriendNum"));
        Assert.True(friend.Find("Select/Selected").gameObject.activeSelf);

        // It begins: the server is asked, and its answer announces the banquet.
        GameWorld.Click(form.Find("Begin").gameObject);
        JsonObject hold = GameWorld.Server.RequestsTo("fs.handler.holdBanquet")[0].Msg;
        Assert.Equal(1, Convert.ToInt32(hold["banquetID"]));
        // The invited friends go out as a string of role ids; with one friend it is just that id.
        Assert.Equal("20002", hold["friendStr"]);
        Assert.Equal(2, Convert.ToInt32(hold["restID"]));
        GameWorld.Steps(1);
        Assert.False(form.gameObject.activeSelf);
        Assert.Equal("家常宴宴会将在山顶庄园隆重举行，请为您的好友准备丰盛的食物吧！", Text(party, "StartPartyTips/Discribe"));

        // It runs for its hour: the banquet shows its time left and the price to finish it now.
        int now = TimeManager.singlenton.NowRealSeconds();
        // The record reads banquet 1, state 2 and an end time half an hour from now; state 2 is
        // the one that shows the running view.
        GameWorld.Server.Push("onRoleBanquet", GameWorld.Json("{\"info\": [1, 2, " + (now + 1800) + "]}"));
        GameWorld.Steps(3, 1f);
        Transform run = party.Find("Item/Party1/Process");
        Assert.True(run.gameObject.activeSelf);
        Assert.False(party.Find("Item/Party1/CanDo").gameObject.activeSelf);
        Assert.Equal("4", Text(run, "Button_Clean/Label_Prize"));
        // A few seconds have gone by the check, so just under 1800 seconds remain and the label
        // reads 0:29 and some seconds; the assertion stops at the minutes.
        Assert.StartsWith("剩余时间0:29:", Text(run, "Button_Clean/CD/Label"));
        // While the banquet runs, the party icon is taken off the building.
        Assert.Null(BuildingIconTips.singleton.transform.Find("party"));

        // It ends: it cools down, and its prize (gold and closeness to the guests) shows.
        GameWorld.Server.Push("onRoleBanquet", GameWorld.Json("{\"info\": [1, 3, " + (now + 7200) + "]}"));
        GameWorld.Server.Push("onBanquetMoney", GameWorld.Json("{\"info\": [1, 7, 500]}"));
        GameWorld.Steps(2);
        Assert.False(run.gameObject.activeSelf);
        Assert.True(party.Find("Item/Party1/CanNotDo").gameObject.activeSelf);
        Transform prize = GameObject.Find("UISystem/PartyInvite").transform.Find("PrizeWindow");
        Assert.True(prize.gameObject.activeSelf);
        Assert.Equal("金币500", Text(prize, "Prize/Prize1"));
        Assert.Equal("ggzy_00011", UiKit.Sprite(prize, "Prize/Prize1/Sprite"));
        Assert.Equal("与被邀请好友的亲密度+5", Text(prize, "Prize/Prize2"));
        Assert.False(prize.Find("Prize/Prize2/Sprite").gameObject.activeSelf);
        // Only two prize lines are used here: gold with its icon, and closeness without one; the
        // third stays hidden.
        Assert.False(prize.Find("Prize/Prize3").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Checks the form's local refusals, a server refusal, the one-banquet-at-a-time rule and the
    /// finish-now path.
    /// </summary>
    [Fact]
    public void TheBanquetFormRefusesWhatCannotBeHeldAndOneRunningBanquetCanBeFinishedEarly()
    {
        Transform party = BuildParty();
        OpenBanquets(3);
        GameWorld.Click(GameObject.Find("UISystem/PartyInvite/PartyTriggle/Close"));
        // The party screen is reached through the Operation screen's third tab, not through the
        // building.
        GUIManager.singleton.UISkip(party.parent.gameObject);
        party.parent.Find("Tabs/Tab 3").GetComponent<UIToggle>().value = true;
        GameWorld.Steps(1);
        Transform form = party.Find("ErJiJieMian");
        Transform tips = party.Find("TipWindow");

        // Without a guest, and beyond the player's 5000 gold (the third banquet costs 6000), nothing is asked.
        GameWorld.Click(party.Find("Item/Party1/CanDo").gameObject);
        GameWorld.Click(form.Find("Begin").gameObject);
        Assert.Equal("请至少邀请一个好友参加宴会。", Text(tips, "Tips"));
        GameWorld.Click(tips.Find("Close").gameObject);
        GameWorld.Click(form.Find("Close").gameObject);
        // The third banquet costs 6000 against the player's 5000 gold, so a guest is ticked first
        // to reach the gold check.
        GameWorld.Click(party.Find("Item/Party3/CanDo").gameObject);
        GameWorld.Steps(1);
        GameWorld.Click(form.Find("FriendList/Scroll View/Grid/20002/Select").gameObject);
        GameWorld.Click(form.Find("Begin").gameObject);
        Assert.Equal("金币不足！", Text(tips, "Tips"));
        GameWorld.Click(tips.Find("Close").gameObject);
        // Neither refusal reached the server.
        Assert.Empty(GameWorld.Server.RequestsTo("fs.handler.holdBanquet"));

        // A refused start lets the player try again.
        GameWorld.Click(form.Find("Close").gameObject);
        GameWorld.Click(party.Find("Item/Party1/CanDo").gameObject);
        // The queued refusal answers the next start request; the form still closes and the banquet
        // can be tapped again.
        GameWorld.Server.Reply("fs.handler.holdBanquet", GameWorld.Json("{\"code\": 17}"));
        GameWorld.Click(form.Find("Begin").gameObject);
        GameWorld.Steps(1);
        Assert.False(form.gameObject.activeSelf);
        GameWorld.Click(party.Find("Item/Party1/CanDo").gameObject);
        GameWorld.Click(form.Find("Begin").gameObject);
        // The retry sends a second request, so the refusal did not lock the banquet.
        Assert.Equal(2, GameWorld.Server.RequestsTo("fs.handler.holdBanquet").Count);

        // While the first banquet runs no other opens; finishing it now costs its share of 10 RMB.
        GameWorld.Server.Push("onRoleBanquet", GameWorld.Json("{\"info\": [1, 2, " + (TimeManager.singlenton.NowRealSeconds() + 1800) + "]}"));
        GameWorld.Steps(2, 1f);
        GameWorld.Click(party.Find("Item/Party2/CanDo").gameObject);
        Assert.Equal("有一个宴会正在举行，同一时间只能开启一个宴会！", Text(tips, "Tips"));
        GameWorld.Click(tips.Find("Close").gameObject);
        // The finish-now button of the running banquet asks for confirmation with its price of 4
        // and its money sprite.
        GameWorld.Click(party.Find("Item/Party1/Process/Button_Clean").gameObject);
        Assert.Equal("4", Text(party, "WillFinishTip/Count"));
        Assert.Equal("ggzy_00013", UiKit.Sprite(party, "WillFinishTip/MoneySprite"));
        GameWorld.Click(party.Find("WillFinishTip/Confirm").gameObject);
        GameWorld.Steps(1);
        Assert.Equal(1, Convert.ToInt32(GameWorld.Server.RequestsTo("fs.handler.banquetFast")[0].Msg["banquetID"]));
        Assert.False(party.Find("WillFinishTip").gameObject.activeSelf);
        // Confirming sends banquetFast for banquet 1, closes the tip and sets the manager's flag.
        Assert.True(PartyManager.singleton.willFinishFlag);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Checks that a VIP's larger guest limit holds, that ticked friends survive reopening the form
    /// and that an ended banquet opens the next one.
    /// </summary>
    [Fact]
    public void AVipKeepsHisFullerInvitationAndASuccessfulBanquetLetsTheNextOneOpen()
    {
        // VIP 1 invites two friends more than the first banquet's three.
        Transform party = BuildParty(1);
        OpenBanquets(2);
        foreach (string name in new[] { "30003, \"翠花", "40004, \"小张", "50005, \"阿强" })
        {
            // Each push adds one friend to the list; the name string is split to close the quote
            // around the name.
            GameWorld.Server.Push("onFriendAdd", GameWorld.Json("{\"role\": [" + name + "\", 2, 1, 1, 1, \"小馆\", 2, 1, 0, 0]}"));
        }
        GameWorld.Steps(1);
        GameWorld.Click(GameObject.Find("UISystem/PartyInvite/PartyTriggle/Close"));
        GUIManager.singleton.UISkip(party.parent.gameObject);
        party.parent.Find("Tabs/Tab 3").GetComponent<UIToggle>().value = true;
        GameWorld.Steps(1);
        Transform form = party.Find("ErJiJieMian");
        GameWorld.Click(party.Find("Item/Party1/CanDo").gameObject);
        GameWorld.Steps(1);
        foreach (string id in new[] { "20002", "30003", "40004", "50005" })
        {
            GameWorld.Click(form.Find("FriendList/Scroll View/Grid/" + id + "/Select").gameObject);
        }
        // VIP level 1 raises the limit from 3 to 5, so four ticks read 4/5.
        Assert.Equal("4/5", Text(form, "FriendInvite/InviteFriendNum"));

        // Closed and tapped again, the banquet keeps the four friends ticked.
        GameWorld.Click(form.Find("Close").gameObject);
        GameWorld.Click(party.Find("Item/Party1/CanDo").gameObject);
        GameWorld.Steps(1);
        Assert.Equal("4 / 5", Text(form, "FriendInvite/InviteFriendNum"));
        Assert.True(form.Find("FriendList/Scroll View/Grid/50005/Select/Selected").gameObject.activeSelf);

        // It begins and the server accepts; once it has run and ended, the second banquet opens.
        GameWorld.Click(form.Find("Begin").gameObject);
        GameWorld.Steps(1);
        // Several guests are joined with @ in the order they were ticked.
        Assert.Equal("20002@30003@40004@50005", GameWorld.Server.RequestsTo("fs.handler.holdBanquet")[0].Msg["friendStr"]);
        GameWorld.Server.Push("onRoleBanquet", GameWorld.Json("{\"info\": [1, 3, " + (TimeManager.singlenton.NowRealSeconds() + 7200) + "]}"));
        GameWorld.Steps(1);
        GameWorld.Click(party.Find("Item/Party2/CanDo").gameObject);
        // With banquet 1 ended, Party2 opens its form with no tip.
        Assert.False(party.Find("TipWindow").gameObject.activeSelf);
        Assert.True(form.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The server's record opening the first count banquets to the joined friend 老王 (level 3).</summary>
    static void OpenBanquets(int count)
    {
        // The third field of the record carries how many banquets are open; the rest of the record
        // is the same in every test.
        GameWorld.Server.Push("onRoleFriend", GameWorld.Json("{\"info\": [10001, 0, " + count + ", 3, 0, 2, 1, 3, 4]}"));
        GameWorld.Steps(2);
    }

    /// <summary>
    /// The party screen (UISystem/Operation, tab 3) as the prefab holds it, the invitation and prize windows
    /// (UISystem/PartyInvite), the scene's party data, prize and speed-up holders, and the venue and friend item
    /// prefabs; the player at the VIP level given. Returns the screen.
    /// </summary>
    static Transform BuildParty(int vipLevel = 0)
    {
        // The join message's role info is edited before the scene starts, setting the VIP level at
        // the ERole.VipLevel index.
        Scene.Start(join => ((JsonArray)join["roleInfo"])[(int)ERole.VipLevel] = vipLevel);
        Transform system = CommonScreens();
        Transform root = GameObject.Find("UI Root").transform;
        UiKit.Make(root, "Camera/Panel/MainUI/Gold");
        // The gold label is tagged UIGold before the gold components are added to the root.
        root.Find("Camera/Panel/MainUI/Gold").gameObject.tag = "UIGold";
        // Paths beginning with a colon attach the listed components to the given object itself.
        UiKit.Make(root, ":TaskManager,GoldControll,PartyDataFromServer,WhenPartyOver,PartyWillFinish");

        GameObject place = new GameObject("ItemPlace");
        Engine.SetResource("Party/ItemPlace", place);
        // The venue item prefab, cloned once per venue into the address grid.
        UiKit.Make(place.transform, ":UIButton", "PlaceSprite:UISprite", "Sprite/Sprite:UISprite");
        GameObject friend = new GameObject("FriendItem");
        Engine.SetResource("Party/FriendItem", friend);
        // The friend item prefab; Select holds the Selected and YetNot marks the form toggles when
        // a friend is ticked.
        UiKit.Make(friend.transform, "TouXiang:UISprite", "FriendName:UILabel", "WhosRestaurant:UILabel", "Select:UIButton",
            "Select/-Selected", "Select/YetNot");
        // Five star sprites, Sprite0 to Sprite4, lit up to the friend's level.
        for (int i = 0; i < 5; i++)
        {
            UiKit.Make(friend.transform, "StarLevel/-Sprite" + i);
        }

        // Paths with a leading dash are the parts the tests later see become active, such as the
        // first-time tip and the prize window.
        Transform invite = UiKit.Make(system, "PartyInvite/-PartyTriggle/Label:UILabel").Find("PartyInvite");
        for (int i = 1; i <= 4; i++)
        {
            // Four prize lines, each with a sprite for its money icon.
            UiKit.Make(invite, "-PrizeWindow/Prize/Prize" + i + ":UILabel", "PrizeWindow/Prize/Prize" + i + "/-Sprite:UISprite");
        }
        Transform operation = UiKit.Operation();
        Transform party = operation.Find("Content 3");
        // Five banquet items, each with its start button, its condition, a cooling view and a
        // running view with their finish buttons and timers.
        for (int i = 1; i <= 5; i++)
        {
            string item = "Item/Party" + i;
            UiKit.Make(party, item + "/CanDo/Sprite:UISprite", item + "/Condation", item + "/-CanNotDo/Button_Clean/CD:UISlider",
                item + "/CanNotDo/Button_Clean/CD/Label:UILabel", item + "/-Process/Button_Clean/CD:UISlider",
                item + "/Process/Button_Clean/CD/Label:UILabel", item + "/Process/Button_Clean/Label_Prize:UILabel",
                item + "/Process/Button_Clean/Sprite:UISprite", item + "/BGSprite:UISprite", item + "/BGSprite/-Sprite");
        }
        // The banquet form, the tip window, the start announcement and the finish-now tip, named
        // as the tests look them up.
        UiKit.Make(party, "-ErJiJieMian/PartyPic:UISprite", "ErJiJieMian/FriendInvite/InviteFriendNum:UILabel",
            "ErJiJieMian/Addresslist/Scroll View/Grid:UIGrid", "ErJiJieMian/AddressSelect/ItemPlace/PlaceSprite:UISprite",
            "ErJiJieMian/AddressSelect/ItemPlace/Sprite/Sprite:UISprite", "ErJiJieMian/PartyCost/CostNum:UILabel",
            "ErJiJieMian/PartyCost/MoneyIcon:UISprite", "ErJiJieMian/FriendList/Scroll View:UIScrollView",
            "ErJiJieMian/FriendList/Scroll View/Grid:UIGrid", "-TipWindow/Tips:UILabel", "-StartPartyTips/Name:UILabel",
            "StartPartyTips/Discribe:UILabel", "-WillFinishTip/Count:UILabel", "WillFinishTip/MoneySprite:UISprite");
        PartyManager screen = party.gameObject.AddComponent<PartyManager>();
        for (int i = 1; i <= 5; i++)
        {
            // Each item's start and finish buttons pass their own item to the manager, so it knows
            // which banquet was tapped.
            Button(party.Find("Item/Party" + i + "/CanDo"), screen, "SelectParty", party.Find("Item/Party" + i).gameObject);
            Button(party.Find("Item/Party" + i + "/Process/Button_Clean"), screen, "QucikFinish", party.Find("Item/Party" + i).gameObject);
        }
        Button(Child(party, "ErJiJieMian/Begin"), screen, "BeginParty");
        Button(Child(party, "ErJiJieMian/Close"), screen, "ClosePartyInterface");
        Button(Child(party, "TipWindow/Close"), screen, "CloseTipWindow");
        Button(Child(party, "WillFinishTip/Confirm"), screen, "WillFinishConfirm");
        // The first-time tip's Close button also goes to the party manager.
        Button(Child(invite, "PartyTriggle/Close"), screen, "ClosePartyTipWindow");
        // One step lets the new components start before any test pushes data.
        GameWorld.Steps(1);
        return party;
    }
}
