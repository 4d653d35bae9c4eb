using System;
using UnityEngine;
using Xunit;
using static Scene;

public class FestivalTests
{
    [Fact]
    public void AHolidayPushOpensTheGiftGameWhoseTapsWinAPrize()
    {
        Scene.Start();
        Screens s = new Screens();
        GameWorld.Server.Reply(RequestRoute.FESTIVAL_GIFT, GameWorld.Json("{\"code\": 200, \"prize\": [[8, 50]]}"));
        GameWorld.Steps(1);

        // The server opens the holiday: its tip pops up; its button leads to the gift game's tab.
        GameWorld.Server.Push("onHoliday", GameWorld.Json("{\"holidayId\": 1, \"begin\": 1}"));
        GameWorld.Steps(1);
        Assert.True(s.tip.activeSelf);
        Assert.Equal("春节到了，店里张灯结彩，快去领取节日礼包吧！", s.tipText.text);
        GameWorld.Click(s.tipButton);
        Assert.False(s.tip.activeSelf);
        Assert.True(s.operation.activeSelf);
        Assert.True(s.tabs[3].value);
        Assert.False(s.tabs[0].value);
        Assert.True(s.game.transform.Find("StartTip").gameObject.activeSelf);

        // Ten seconds of tapping: each tap counts and sends a coin along a path.
        GameWorld.Click(s.start);
        Assert.True(s.game.transform.Find("InGame").gameObject.activeSelf);
        for (int i = 0; i < 3; i++)
        {
            GameWorld.Click(s.gift);
        }
        Assert.Equal("3", Text(s.game, "InGame/Prize/Label_PrizeNum"));
        Assert.True(s.game.transform.Find("TeXiao1").gameObject.activeSelf);
        Assert.Equal(3, s.coins.transform.childCount - 4);
        GameWorld.Steps(15, 0.2f);
        Assert.Equal(0, s.coins.transform.childCount - 4);
        Assert.True(s.coins.transform.Find("Quan").GetComponent<UI2DSpriteAnimation>().isPlaying);
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.FESTIVAL_GIFT));
        GameWorld.Steps(40, 0.2f);

        // The taps go to the server, whose prize ends the game.
        Assert.Equal(3, Convert.ToInt32(Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.FESTIVAL_GIFT)).Msg["pushNum"]));
        Assert.True(s.game.transform.Find("GameEnd").gameObject.activeSelf);
        Assert.Equal("3", Text(s.game, "GameEnd/Label_ClickNum"));
        Assert.Equal("您获得了：50美食基金！", Text(s.game, "GameEnd/Label_GetPrize"));

        // One game per opening: the window opened again starts anew, but the game does not.
        GUIManager.singleton.UISkip(s.operation);
        GUIManager.singleton.UISkip(s.operation);
        Assert.True(s.game.transform.Find("StartTip").gameObject.activeSelf);
        GameWorld.Click(s.start);
        Assert.Equal("活动还未开启！", Text(s.dialog, "Label"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The UI scene's objects: UISystem with the panel manager and the message box; the holiday tip FestivalTip/Panel
    /// (its first child's first child the text, a button to the game); the operation window UISystem/Operation with
    /// Tabs (Tab 1-4) and Content 4, the gift game (FestivalActive): Gift with the bag's animators, StartTip,
    /// InGame (the tap count, the clock), GameEnd, the two effects, its start and gift buttons, and the coins' parent
    /// with the three paths and the Quan animation.
    /// </summary>
    class Screens
    {
        public GameObject tip, tipButton, operation, game, start, gift, coins, dialog;
        public UILabel tipText;
        public UIToggle[] tabs = new UIToggle[4];

        public Screens()
        {
            GameObject ui = GameObject.Find("UISystem");
            GUIManager gui = Panels(ui);
            dialog = Boxes(ui);

            operation = Child(ui, "Operation", false);
            for (int i = 0; i < 4; i++)
            {
                tabs[i] = Child(operation, "Tabs/Tab " + (i + 1)).AddComponent<UIToggle>();
            }
            tabs[0].value = true;
            game = Child(operation, "Content 4");
            Child(game, "Gift/Bag").AddComponent<Animator>();
            Child(game, "Gift/Bag/01").AddComponent<Animator>();
            Child(game, "StartTip");
            Label(game, "InGame/Prize/Label_PrizeNum");
            Child(game, "InGame/Time/WatchSprite/Sprite").AddComponent<UISprite>();
            Label(game, "GameEnd/Label_ClickNum");
            Label(game, "GameEnd/Label_GetPrize");
            Child(game, "GameEnd/BGSprite").AddComponent<BoxCollider>();
            Child(game, "TeXiao1");
            Child(game, "Texiao2");
            coins = Child(game, "Coins");
            for (int p = 1; p <= 3; p++)
            {
                for (int i = 1; i <= 3; i++)
                {
                    Child(coins, "Path" + p + "/" + i).transform.localPosition = new Vector3(100 * p, 50 * i, 0);
                }
            }
            Child(coins, "Quan").AddComponent<UI2DSpriteAnimation>();
            FestivalActive festival = game.AddComponent<FestivalActive>();
            festival.giftParent = coins;
            start = Child(game, "StartTip/Button_Start");
            Button(start, festival, "StartGame");
            gift = Child(game, "InGame/Button_Gift");
            Button(gift, festival, "ClickGift");

            tip = Child(ui.transform.parent.gameObject, "FestivalTip/Panel", false);
            tipText = Label(tip, "Bg/Label");
            tipButton = Child(tip, "Button_Go");
            Button(tipButton, festival, "ShowFestivalSence");
        }
    }
}
