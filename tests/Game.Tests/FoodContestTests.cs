using System;
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 18: the food contest — a tier opens, a recipe is entered, the score and the medals, the prize.</summary>
public class FoodContestTests
{
    [Fact]
    public void ARoundOpensTheRecipeScoresSilverAndThePrizeShows()
    {
        Scene.Start();
        CommonScreens();
        Transform contest = BuildContest();
        GameObject building = Building("Bisai").gameObject;
        building.AddComponent<ClickFoodContest>();

        UiKit.Make(GUIManager.singleton.MainUIGo.transform, "Bottom_Right/GoLeft/tween/Conduct");
        Transform tip = UiKit.Make(GameObject.Find("UISystem").transform, "FoodContestTip/-Tip").Find("FoodContestTip");
        tip.gameObject.AddComponent<FoodContestDir>();

        // The server opens the street tier (four strengthenings, one tier open, no round played): the building
        // lights, and the first time the contest tip shows.
        GameWorld.Server.Push("onRoleMatch", GameWorld.Json("{\"info\": [10001, 0, 0, 0, 0, 0, 0, 0, 1, 4]}"));
        GameWorld.Steps(2);
        Assert.NotNull(BuildingIconTips.singleton.transform.Find("foodcontest"));
        Assert.True(tip.Find("Tip").gameObject.activeSelf);
        GUIManager.singleton.UISkip(tip.Find("Tip").gameObject);

        GameWorld.Click(building);
        GameWorld.Steps(2);
        Assert.True(contest.gameObject.activeInHierarchy);
        Assert.False(contest.Find("Street/Condation").gameObject.activeSelf);
        Assert.True(contest.Find("Street/CanDo").gameObject.activeSelf);
        Assert.True(contest.Find("City/Condation").gameObject.activeSelf);

        // The street tier: the owned recipes fill the list, the best one is chosen, the fee is shown.
        GameWorld.Click(contest.Find("Street/CanDo").gameObject);
        GameWorld.Steps(2);
        Transform right = contest.Find("RightInfo");
        Assert.True(right.gameObject.activeSelf);
        Assert.Equal("500", Text(right, "Label_Price"));
        Transform grid = right.Find("CookBookView/Grid");
        Assert.Equal(3, grid.childCount);
        Assert.Equal("青椒肉丝", Text(right, "CookBookChoiced/Label_Name"));
        GameWorld.Click(grid.Find("5006/BGSprite").gameObject);
        Assert.Equal("麻婆豆腐", Text(right, "CookBookChoiced/Label_Name"));

        // The round: the server scores 250 (silver at 200) against the friend's 320 (gold at 300).
        GameWorld.Server.Reply(RequestRoute.START_FOODCONTEST, GameWorld.Json(
            "{\"code\": 200, \"sco\": 250, \"dataList\": [[\"老王\", 2, 5002, 1, 320]], \"prizeList\": [[8, 100], [9001, 2]]}"));
        GameWorld.Click(right.Find("Button_Start").gameObject);
        JsonObject sent = GameWorld.Server.RequestsTo(RequestRoute.START_FOODCONTEST)[0].Msg;
        Assert.Equal(1, Convert.ToInt32(sent["matchID"]));
        Assert.Equal(5006, Convert.ToInt32(sent["cookbookID"]));
        GameWorld.Steps(80, 0.05f);
        Transform result = contest.Find("Resault");
        Assert.False(right.gameObject.activeSelf);
        Assert.True(result.gameObject.activeSelf);
        Assert.Equal("麻婆豆腐", Text(result, "Tips/Sliver"));
        Assert.Equal("获得街道大赛", Text(result, "Tips/Sliver/Label_Name"));
        Assert.False(result.Find("Tips/Gold").gameObject.activeSelf);
        Assert.Equal("250分", Text(result, "MySelf/Grade/Num"));
        Assert.Equal("gy_00090", UiKit.Sprite(result, "MySelf/CookBookItem/Medal/Odd/1"));
        Assert.Equal("老王", Text(result, "FriendGrade/1/Name"));
        Assert.Equal("gy_00089", UiKit.Sprite(result, "FriendGrade/1/CookBookItem/Medal/Odd/1"));

        // The prize: 100 food fund and two recipe pages; closing it offers the share.
        Assert.True(result.Find("Texiao").gameObject.activeSelf);
        GameWorld.Click(result.gameObject);
        Transform prize = contest.Find("Prize");
        Assert.True(prize.gameObject.activeSelf);
        Assert.False(result.gameObject.activeSelf);
        Assert.Equal("X 100", Text(prize, "1/Num"));
        Assert.True(prize.Find("1/Money").gameObject.activeSelf);
        Assert.Equal("番茄炒蛋残页", Text(prize, "2/CookBookChip/Name"));
        Assert.False(prize.Find("3").gameObject.activeSelf);
        GameWorld.Click(prize.Find("Close").gameObject);
        Assert.True(contest.Find("WeiShare").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheGuideResumesAtItsSavedStepAfterARestart()
    {
        // Saved at step 2 the hand points at the operate button again; saved at step 3, at the contest tab.
        foreach (int step in new[] { 2, 3 })
        {
            Scene.Start();
            CommonScreens();
            Transform tab = BuildContest().parent.Find("Tabs/Tab 2");
            Transform conduct = Child(GUIManager.singleton.MainUIGo.transform, "Bottom_Right/GoLeft/tween/Conduct");
            SelfPrefs.SetInt("FoodStep", step);
            Child(GameObject.Find("UISystem"), "FoodContestTip/FoodContestTip").AddComponent<FoodContestDir>();
            GameWorld.Steps(1);
            Assert.Equal(1, (step == 2 ? conduct : tab).childCount);
            Assert.Equal(step, SelfPrefs.GetInt("FoodStep"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void MedalsFollowTheTierThresholdsAndAScoreBelowCopperWinsNothing()
    {
        Transform contest = OpenStreetTier();
        // No friend took part: stand-ins score the street tier's thresholds exactly (copper 100, gold 300, silver 200).
        GameWorld.Server.Reply(RequestRoute.START_FOODCONTEST, GameWorld.Json(
            "{\"code\": 200, \"sco\": 99, \"dataList\": [], \"prizeList\": [[8, 10]]}"));
        GameWorld.Click(contest.Find("RightInfo/Button_Start").gameObject);
        GameWorld.Steps(80, 0.05f);
        Transform result = contest.Find("Resault");
        Assert.Equal("gy_00091", UiKit.Sprite(result, "FriendGrade/1/CookBookItem/Medal/Odd/1"));
        Assert.Equal("gy_00089", UiKit.Sprite(result, "FriendGrade/2/CookBookItem/Medal/Odd/1"));
        Assert.Equal("gy_00090", UiKit.Sprite(result, "FriendGrade/3/CookBookItem/Medal/Odd/1"));
        Assert.Equal("300分", Text(result, "FriendGrade/2/Grade/Num"));
        Assert.False(result.Find("MySelf/CookBookItem/Medal/Odd").gameObject.activeSelf);
        Assert.Equal("您的青椒肉丝在比赛中没有获得名次呢，请再接再厉吧！", Text(result, "Tips/No"));
        Assert.False(result.Find("Texiao").gameObject.activeSelf);
        // The prize still shows; without a medal no share is offered.
        GameWorld.Click(result.gameObject);
        GameWorld.Click(contest.Find("Prize/Close").gameObject);
        Assert.False(contest.Find("Prize").gameObject.activeSelf);
        Assert.False(contest.Find("WeiShare").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGoldRecipeIsRefusedARefusedRoundFreesTheButtonAndAPlayedTierCoolsDownUntilSkipped()
    {
        Transform contest = OpenStreetTier();
        Transform right = contest.Find("RightInfo");
        Transform dialog = MessageBox.singleton.dialogBox.transform;

        // 5002 won street gold (the server's recipe push): it shows the medal and may not enter again.
        GameWorld.Server.Push("onCookbookOne", GameWorld.Json("{\"info\": [10001, 5002, 2, 20, 20, 25, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0]}"));
        GameWorld.Steps(1);
        GUIManager.singleton.UISkip(right.gameObject);
        GameWorld.Click(contest.Find("Street/CanDo").gameObject);
        GameWorld.Steps(1);
        Assert.Equal("gy_00089", UiKit.Sprite(right, "CookBookView/Grid/5002/Medal/Odd/3"));
        Assert.Equal("gy_00092", UiKit.Sprite(right, "CookBookView/Grid/5002/Medal/Odd/3/Word"));
        GameWorld.Click(right.Find("Button_Start").gameObject);
        Assert.Equal("该菜谱已获得当前赛区的金牌，不能再次参加本赛区比赛！", Text(dialog, "Label"));
        GameWorld.Steps(1);
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.START_FOODCONTEST));

        // A refused round tells the player and lets the button ask again.
        GUIManager.singleton.UISkip(dialog.gameObject);
        GameWorld.Click(right.Find("CookBookView/Grid/5001/BGSprite").gameObject);
        GameWorld.Server.Reply(RequestRoute.START_FOODCONTEST, GameWorld.Json("{\"code\": 17}"));
        GameWorld.Click(right.Find("Button_Start").gameObject);
        GameWorld.Steps(2);
        Assert.Equal("请求失败！！！！", Text(dialog, "Label"));
        GameWorld.Click(right.Find("Button_Start").gameObject);
        Assert.Equal(2, GameWorld.Server.RequestsTo(RequestRoute.START_FOODCONTEST).Count);

        // The played tier cools down for 1850 of its 3600 s: skipping costs its share of 10 RMB, plus one.
        int end = TimeManager.singlenton.NowRealSeconds() + 1850;
        GameWorld.Server.Push("onRoleMatch", GameWorld.Json("{\"info\": [10001, " + end + ", 0, 0, 0, 0, 0, 0, 1, 4]}"));
        GameWorld.Steps(1);
        Assert.Null(BuildingIconTips.singleton.transform.Find("foodcontest"));
        contest.GetComponent<FoodContest>().LoadInformation();
        GameWorld.Steps(3, 1f);
        Transform skip = contest.Find("Street/CanNotDo/Button_Clean");
        Assert.False(contest.Find("Street/CanDo").gameObject.activeSelf);
        Assert.Equal("6", Text(skip, "Label_Prize"));
        Assert.Equal("ggzy_00013", UiKit.Sprite(skip, "Sprite"));
        Assert.StartsWith("下次比赛时间0:30:", Text(skip, "CD/Label"));
        GameWorld.Click(skip.gameObject);
        Assert.Equal("6", Text(contest, "IsQuickOff/Label_Cast"));

        // A refused skip opens the recharge screen; an accepted one closes the question, and the server's push
        // ends the cooldown.
        GameWorld.Server.Reply(RequestRoute.TIME_FAST, GameWorld.Json("{\"code\": 17}"));
        GameWorld.Click(contest.Find("IsQuickOff/Button_OK").gameObject);
        GameWorld.Steps(2);
        JsonObject fast = GameWorld.Server.RequestsTo(RequestRoute.TIME_FAST)[0].Msg;
        Assert.Equal(2, Convert.ToInt32(fast["nType"]));
        Assert.Equal(1, Convert.ToInt32(fast["itemID"]));
        Assert.True(GameObject.Find("UISystem").transform.Find("RechargeAndVip").gameObject.activeSelf);
        GameWorld.Server.Reply(RequestRoute.TIME_FAST, GameWorld.Json("{\"code\": 200}"));
        GameWorld.Click(contest.Find("IsQuickOff/Button_OK").gameObject);
        GameWorld.Steps(2);
        Assert.False(contest.Find("IsQuickOff").gameObject.activeSelf);
        GameWorld.Server.Push("onRoleMatch", GameWorld.Json("{\"info\": [10001, 0, 0, 0, 0, 0, 0, 0, 1, 4]}"));
        GameWorld.Steps(3, 1f);
        Assert.True(contest.Find("Street/CanDo").gameObject.activeSelf);
        Assert.False(contest.Find("Street/CanNotDo").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The contest screen open on the street tier (open to the player), with the recharge screen.</summary>
    static Transform OpenStreetTier()
    {
        Scene.Start();
        CommonScreens();
        Transform contest = BuildContest();
        GameWorld.Server.Push("onRoleMatch", GameWorld.Json("{\"info\": [10001, 0, 0, 0, 0, 0, 0, 0, 1, 4]}"));
        GameWorld.Steps(1);
        GUIManager.singleton.UISkip(contest.parent.gameObject);
        contest.parent.Find("Tabs/Tab 2").GetComponent<UIToggle>().value = true;
        GameWorld.Steps(2);
        GameWorld.Click(contest.Find("Street/CanDo").gameObject);
        return contest;
    }

    /// <summary>The food contest screen (UISystem/Operation, tab 2) as the prefab holds it, and the recipe item prefab.</summary>
    static Transform BuildContest()
    {
        Engine.SetResource("UI/Operation/CookBookItem", CookBookItem(new GameObject("CookBookItem").transform, true).gameObject);
        Transform operation = UiKit.Operation();
        Transform contest = operation.Find("Content 2");
        foreach (string tier in new[] { "Street", "City", "Province", "Country", "World" })
        {
            UiKit.Make(contest, tier + "/Condation", tier + "/BGSprite:UISprite", tier + "/CanDo/Label_Name:UILabel",
                tier + "/-CanNotDo/Button_Clean/CD:UIProgressBar", tier + "/CanNotDo/Button_Clean/CD/Label:UILabel",
                tier + "/CanNotDo/Button_Clean/Label_Prize:UILabel", tier + "/CanNotDo/Button_Clean/Sprite:UISprite");
        }
        UiKit.Make(contest, "-RightInfo/CookBookView:UIScrollView", "RightInfo/CookBookView/Grid:UIGrid", "RightInfo/ContestSp:UISprite",
            "RightInfo/Label_Price:UILabel", "-Resault/Tital:UISprite", "Resault/Tips/Gold/Label_Name:UILabel",
            "Resault/Tips/Sliver/Label_Name:UILabel", "Resault/Tips/Copper/Label_Name:UILabel", "Resault/Tips/Gold:UILabel",
            "Resault/Tips/Sliver:UILabel", "Resault/Tips/Copper:UILabel", "Resault/Tips/No:UILabel", "Resault/-Texiao",
            "-Prize", "-IsQuickOff/Label_Cast:UILabel", "IsQuickOff/MatchName:UILabel", "IsQuickOff/MatchSprite:UISprite", "-WeiShare");
        CookBookItem(Child(contest, "RightInfo/CookBookChoiced"), false);
        foreach (string who in new[] { "MySelf", "FriendGrade/1", "FriendGrade/2", "FriendGrade/3" })
        {
            Transform slot = UiKit.Make(contest, "Resault/" + who + "/Name:UILabel", "Resault/" + who + "/Head:UISprite",
                "Resault/" + who + "/Grade:UIProgressBar", "Resault/" + who + "/Grade/Num:UILabel").Find("Resault/" + who);
            CookBookItem(Child(slot, "CookBookItem"), false);
        }
        for (int i = 1; i <= 4; i++)
        {
            UiKit.Make(contest, "Prize/" + i + "/Num:UILabel", "Prize/" + i + "/Money", "Prize/" + i + "/CookBookChip/Name:UILabel",
                "Prize/" + i + "/CookBookChip/CookBookSprite:UISprite", "Prize/" + i + "/CookBookChip/Star/1", "Prize/" + i + "/CookBookChip/Star/2",
                "Prize/" + i + "/CookBookChip/Star/3", "Prize/" + i + "/CookBookChip/Star/4", "Prize/" + i + "/CookBookChip/Star/5");
        }
        FoodContest screen = contest.gameObject.AddComponent<FoodContest>();
        foreach (string tier in new[] { "Street", "City", "Province", "Country", "World" })
        {
            Button(contest.Find(tier + "/CanDo"), screen, "ChoiceContest", contest.Find(tier).gameObject);
            Button(contest.Find(tier + "/CanNotDo/Button_Clean"), screen, "ResetTime", contest.Find(tier + "/CanNotDo/Button_Clean").gameObject);
        }
        Button(Child(contest, "RightInfo/Button_Start"), screen, "StartGame");
        Button(contest.Find("Resault"), screen, "ShowPrize");
        Button(Child(contest, "IsQuickOff/Button_OK"), screen, "ResetTime", contest.Find("IsQuickOff/Button_OK").gameObject);
        Button(Child(contest, "Prize/Close"), screen, "ClosePrize");
        return contest;
    }

    /// <summary>A recipe item: name, stars, picture and the medal places (odd and even rows).</summary>
    static Transform CookBookItem(Transform item, bool inGrid)
    {
        UiKit.Make(item, "Label_Name:UILabel", "CookBook:UISprite");
        for (int i = 1; i <= 5; i++)
        {
            UiKit.Make(item, "Star/" + i, "Medal/Odd/" + i + ":UISprite", "Medal/Odd/" + i + "/Word:UISprite",
                "Medal/Even/" + i + ":UISprite", "Medal/Even/" + i + "/Word:UISprite");
        }
        if (inGrid)
        {
            UiKit.Make(item, "BGSprite:UISprite");
        }
        return item;
    }
}

/// <summary>
/// What the UI scene holds for the contest, find-food, party and advert tests: the Operation panel with its tabs; and
/// a small builder for prefab trees.
/// </summary>
static class UiKit
{
    /// <summary>
    /// Makes the objects at the given paths under root (parents as needed). "path:A,B" adds the components A and B
    /// (NGUI, UnityEngine or game types; ":A" alone adds them to root); a path part written "-name" is made inactive.
    /// Returns root.
    /// </summary>
    public static Transform Make(Transform root, params string[] specs)
    {
        foreach (string spec in specs)
        {
            string[] parts = spec.Split(':');
            Transform t = root;
            foreach (string part in parts[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = part.TrimStart('-');
                t = t.Find(name) ?? Child(t, name, name == part);
            }
            if (parts.Length > 1)
            {
                foreach (string type in parts[1].Split(','))
                {
                    Type c = typeof(UILabel).Assembly.GetType(type) ?? typeof(UILabel).Assembly.GetType("UnityEngine." + type)
                        ?? typeof(GameManager).Assembly.GetType(type);
                    if (t.GetComponent(c) == null)
                    {
                        t.gameObject.AddComponent(c);
                    }
                }
            }
        }
        return root;
    }

    public static string Sprite(Transform t, string path)
    {
        return t.Find(path).GetComponent<UISprite>().spriteName;
    }

    /// <summary>UISystem/Operation (hidden): tabs 1-4 that show Content 1-3 and, for tab 4, Content 4.</summary>
    public static Transform Operation()
    {
        Transform operation = Make(GameObject.Find("UISystem").transform, "-Operation").Find("Operation");
        for (int i = 1; i <= 4; i++)
        {
            UIToggle tab = Make(operation, "Tabs/Tab " + i + ":UIToggle").Find("Tabs/Tab " + i).GetComponent<UIToggle>();
            GameObject content = Make(operation, "-Content " + i).Find("Content " + i).gameObject;
            tab.onChange.Add(new EventDelegate(delegate { content.SetActive(tab.value); }));
        }
        return operation;
    }
}
