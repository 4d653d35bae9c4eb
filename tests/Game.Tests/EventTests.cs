/*
 * Tests for the restaurant's buff and neighbour events, run against a simulated Unity scene. Each
 * test calls Scene.Start, builds the event objects through Screens, and then alternates server
 * pushes with GameWorld.Steps so that components see the messages on later frames. Taps go through
 * GameWorld.Click. Each test checks the panels, the requests logged by GameWorld.Server and an
 * empty Engine.Errors. The last test adds the buff 2 and 3 components itself on top of what
 * Screens builds.
 */
using System;
using UnityEngine;
using Xunit;
using static Scene;

public class EventTests
{
    [Fact]
    public void TheNeighbourWalksInTalksClaimsHisAwardAndLeaves()
    {
        Scene.Start();
        Screens s = new Screens();
        // One step lets the components that Screens just added run a frame before the first push
        // arrives.
        GameWorld.Steps(1);
        // The assertions on the claim show that the second entry (20000) becomes its eventID and
        // the fifth (8) its realID. The third entry is 0 here; the later push that ends the event
        // sends 1.
        GameWorld.Server.Push("onEventOne", GameWorld.Json("{\"info\": [10001, 20000, 0, 0, 8]}"));
        GameWorld.Steps(1);
        // The model is spawned from the OldFarmer resource that Screens registers. Its collider
        // starts disabled, so he cannot be clicked while walking.
        GameObject farmer = GameObject.FindGameObjectWithTag("ChenSK");
        Assert.NotNull(farmer);
        Assert.False(farmer.GetComponent<CapsuleCollider>().enabled);

        // He walks to the door: the bubble over him, the player's own role says the first line.
        for (int i = 0; i < 200 && !s.guest.activeSelf; i++)
        {
            // The loop allows at most 200 steps of 0.2 s, which is 40 simulated seconds. If he
            // never arrives, the assertion after the loop fails.
            GameWorld.Steps(1, 0.2f);
        }
        Assert.True(s.guest.activeSelf);
        Assert.True(farmer.GetComponent<CapsuleCollider>().enabled);
        Assert.Equal("老伯，今天想吃点什么？", s.guestLeft.text);
        // The bubble is an instance of the UI/Event/Bubble resource, found under the tips object
        // by the name yanqing.
        Assert.NotNull(s.tips.transform.Find("yanqing"));
        TranslateTo2D stage = TranslateTo2D.GetSinglenton();
        // Three materials and a Bip01 bone show that the male role bundles set up in Screens were
        // applied to the model on the stage.
        SkinnedMeshRenderer look = Shown(stage).GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(3, look.materials.Length);
        Assert.Contains(look.bones, b => b.name == "Bip01");

        // Closed; a click on him starts the talk, each click on the panel the next line, the last claims the award.
        GameWorld.Click(s.guestLabel);
        // A click on the label before the talk has started only closes the panel.
        Assert.False(s.guest.activeSelf);
        GameWorld.Click(farmer);
        Assert.Equal("老板，我想请街坊们吃顿饭。", s.guestLeft.text);
        // Once the talk opens, the stage switches its active child to NPC_1.
        Assert.Equal("NPC_1", Shown(stage).name);
        GameWorld.Click(s.guestLabel);
        Assert.Equal("没问题，这就给您安排！", s.guestRight.text);
        Assert.True(s.guest.transform.Find("Right").gameObject.activeSelf);
        GameWorld.Click(s.guestLabel);
        Assert.Equal("谢谢老板，这是一点心意。", s.guestLeft.text);
        // No claim goes out before the last line of the talk has been clicked past.
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.EVENTPRIZE));
        GameWorld.Click(s.guestLabel);
        // The claim is sent on a later frame, so one step is taken before the request log is read.
        GameWorld.Steps(1);
        var claim = Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.EVENTPRIZE)).Msg;
        Assert.Equal(20000, Convert.ToInt32(claim["eventID"]));
        Assert.Equal(8, Convert.ToInt32(claim["realID"]));

        // The award for a level-1 restaurant: 50 gold and 5 food fund.
        Assert.True(s.rewards.activeSelf);
        Assert.Equal("50", Text(s.rewards, "UpContent/Reward_1/Num"));
        Assert.Equal("ggzy_00011", s.rewards.transform.Find("UpContent/Reward_1/Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("5", Text(s.rewards, "UpContent/Reward_2/Num"));
        // DownBg holds the recipe chips, and this award has none, so it stays hidden.
        Assert.False(s.rewards.transform.Find("DownBg").gameObject.activeSelf);
        // A Jinbi clone under the object tagged UIGold shows that the gold effect was
        // instantiated.
        Assert.NotNull(s.gold.transform.Find("Jinbi(Clone)"));

        // The server ends the event: he walks out and is gone.
        GameWorld.Server.Push("onEventOne", GameWorld.Json("{\"info\": [10001, 20000, 1, 0, 8]}"));
        GameWorld.Steps(1);
        Assert.Null(s.tips.transform.Find("yanqing"));
        Assert.False(farmer.GetComponent<CapsuleCollider>().enabled);
        // A destroyed GameObject compares false, so the loop stops once he is gone. It gives up
        // after 300 steps (60 s), which the next assertion catches.
        for (int i = 0; i < 300 && farmer; i++)
        {
            GameWorld.Steps(1, 0.2f);
        }
        Assert.False(farmer);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABuffClaimsItsAwardWhenClosedButNotWhenItsTimeRunsOut()
    {
        Scene.Start();

        // Buff 1, running at login (the server's list), shows once the event screens wake.
        GameWorld.Server.Push("onEventList", GameWorld.Json("{\"eventList\": [[10001, 10000, 0, 500, 1]]}"));
        // This list arrives before any event component exists.
        GameWorld.Steps(1);
        Screens s = new Screens();
        GameWorld.Steps(1);
        // An empty eventListDatas after the screens wake shows that the stored list was consumed.
        Assert.Empty(EventNetDAO.eventListDatas);
        Assert.True(s.buff.activeSelf);
        Assert.Equal("新菜品试吃会，今天的新菜卖得特别好！", s.buffContent.text);

        // Its time runs out: it goes without a claim.
        GameWorld.Server.Push("onEventOne", GameWorld.Json("{\"info\": [10001, 10000, 1, 0, 1]}"));
        // The third entry set to 1 ends the buff. The assertions below show that no prize request
        // follows.
        GameWorld.Steps(1);
        Assert.False(s.buff.activeSelf);
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.EVENTPRIZE));

        // Next time the player closes it: the claim, then the award.
        GameWorld.Server.Push("onEventOne", GameWorld.Json("{\"info\": [10001, 10000, 0, 0, 1]}"));
        GameWorld.Steps(1);
        // Clicking the label closes the buff panel and sends the claim.
        GameWorld.Click(s.buffContent.gameObject);
        GameWorld.Steps(1);
        var claim = Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.EVENTPRIZE)).Msg;
        Assert.Equal(10000, Convert.ToInt32(claim["eventID"]));
        Assert.Equal(1, Convert.ToInt32(claim["realID"]));
        Assert.True(s.rewards.activeSelf);
        Assert.Equal("100", Text(s.rewards, "UpContent/Reward_1/Num"));
        Assert.Equal("10", Text(s.rewards, "UpContent/Reward_2/Num"));
        Assert.Equal("zuijijin", s.rewards.transform.Find("UpContent/Reward_2/Icon").GetComponent<UISprite>().spriteName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFourRowAwardAfterAThreeRowOneShowsBothRecipeChips()
    {
        // Buff 2's award has three rows, buff 3's four (two recipe chips); their panels close on a click.
        Scene.Start();
        Screens s = new Screens();
        // The rewards panel's parent is the Event object that Screens created, so the extra buff
        // components sit beside the others.
        GameObject events = s.rewards.transform.parent.gameObject;
        EventBuffTwo two = events.AddComponent<EventBuffTwo>();
        two.buffObj = Child(events, "Buff_2", false);
        two.buffObj.AddComponent<EventBuffGetAwards>();
        // The label is created, stored in buffContent and wired to OnLabelClick in one expression.
        Button((two.buffContent = Label(two.buffObj, "Label")).gameObject, two, "OnLabelClick");
        EventBuffThree three = events.AddComponent<EventBuffThree>();
        three.buffObj = Child(events, "Buff_3", false);
        three.buffObj.AddComponent<EventBuffGetAwards>();
        Button((three.buffContent = Label(three.buffObj, "Label")).gameObject, three, "OnLabelClick");
        // Both awards fill the same two chip slots. The check is therefore that a four-row award
        // shows the second chip again after a three-row award left it hidden.
        Transform chips = s.rewards.transform.Find("DownBg");
        GameWorld.Steps(1);

        GameWorld.Server.Push("onEventOne", GameWorld.Json("{\"info\": [10001, 10000, 0, 0, 2]}"));
        GameWorld.Steps(1);
        GameWorld.Click(two.buffContent.gameObject);
        GameWorld.Steps(1);
        Assert.Equal("X 1", Text(chips, "CookBookChip_1/Num"));
        Assert.False(chips.Find("CookBookChip_2").gameObject.activeSelf);
        // Closing the first award before the second push makes the second award open from a closed
        // panel.
        BuffAndDebuffEventManager.singleton.CloseAwardsUI();

        GameWorld.Server.Push("onEventOne", GameWorld.Json("{\"info\": [10001, 10000, 0, 0, 3]}"));
        GameWorld.Steps(1);
        GameWorld.Click(three.buffContent.gameObject);
        GameWorld.Steps(1);
        Assert.True(s.rewards.activeSelf);
        Assert.True(chips.Find("CookBookChip_2").gameObject.activeSelf);
        Assert.Equal("X 2", Text(chips, "CookBookChip_2/Num"));
        Assert.Equal("青椒肉丝", Text(chips, "CookBookChip_2/Name"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The model the stage shows: its one active child.</summary>
    static GameObject Shown(TranslateTo2D stage)
    {
        // Only direct children are enumerated, in sibling order. The first active one wins, and
        // null is returned when none is active.
        foreach (Transform t in stage.transform)
        {
            if (t.gameObject.activeSelf)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The UI scene's event objects: the panel manager on UISystem with the main UI and its gold and fund icons; the
    /// event managers (BuffAndDebuffEventManager with its rewards panel, the claim sender, CusEventManager, the
    /// bubbles); buff 1's panel (Buff_1, whose label closes it) and the neighbour's talk panel (Left/Right, each
    /// label steps the talk); the neighbour's model, the role builder with the male role's bundles, the NPC stage.
    /// </summary>
    class Screens
    {
        public GameObject buff, guest, guestLabel, rewards, tips, gold;
        public UILabel buffContent, guestLeft, guestRight;

        public Screens()
        {
            GameObject ui = GameObject.Find("UISystem");
            // MainUI is made as a sibling of UISystem and handed to the panel manager, whose
            // MainUIGo then holds the Gold and Fund icons.
            GUIManager gui = Panels(ui, Child(ui.transform.parent.gameObject, "MainUI"));
            gold = Child(gui.MainUIGo, "Gold");
            // The tags UIGold and UIFund let event code find these icons by tag.
            gold.tag = "UIGold";
            Child(gui.MainUIGo, "Fund").tag = "UIFund";

            GameObject events = Child(ui, "Event");
            rewards = Child(events, "EventRewards", false);
            Child(rewards, "Bg").AddComponent<UISprite>();
            foreach (string reward in new[] { "UpContent/Reward_1", "UpContent/Reward_2" })
            {
                Label(rewards, reward + "/Num");
                Child(rewards, reward + "/Icon").AddComponent<UISprite>();
            }
            // There are two chip slots, enough for the four-row award in the last test.
            foreach (string chip in new[] { "DownBg/CookBookChip_1", "DownBg/CookBookChip_2" })
            {
                Label(rewards, chip + "/Name");
                Label(rewards, chip + "/Num");
                Child(rewards, chip + "/CookBookSprite").AddComponent<UISprite>();
                Stars(rewards, chip + "/Star");
            }
            // The manager gets the rewards panel directly. The claim sender and CusEventManager
            // sit on the same object.
            events.AddComponent<BuffAndDebuffEventManager>().eventRewards = rewards;
            events.AddComponent<GetEventRewardsServerNet>();
            events.AddComponent<CusEventManager>();
            GameObject bubble = new GameObject("Bubble");
            // The bubble resource is registered before EventTipsControll is added and given it as
            // tipPrefab.
            Engine.SetResource("UI/Event/Bubble", bubble);
            Child(bubble, "Sprite").AddComponent<UISprite>();
            tips = Child(ui, "EventTips");
            tips.AddComponent<EventTipsControll>().tipPrefab = bubble;
            gui.gameObject.AddComponent<GoldControll>();
            gui.gameObject.AddComponent<FundControll>();

            buff = Child(events, "Buff_1", false);
            buff.AddComponent<EventBuffGetAwards>();
            EventBuffOne one = events.AddComponent<EventBuffOne>();
            one.buffObj = buff;
            buffContent = one.buffContent = Label(buff, "Label");
            // Button binds the label's click to the named method on the buff 1 component.
            Button(buffContent.gameObject, one, "OnLabelClick");

            // The test's push carries 8 as its realID, and this panel is the one that opens for
            // it.
            guest = Child(events, "Debuff_8", false);
            EventDebuffThree three = events.AddComponent<EventDebuffThree>();
            three.deBuffObj = guest;
            guestLeft = three.debuffContentLeft = Label(guest, "Left/Label");
            guestRight = three.debuffContentRight = Label(guest, "Right/Label");
            // Next is the click target that steps the talk. The Left and Right labels only display
            // lines.
            guestLabel = Child(guest, "Next");
            Button(guestLabel, three, "OnLabelClick");

            GameObject farmer = new GameObject("OldFarmer");
            // The farmer is registered under this path and is not itself in the scene; the
            // assertions find the copy that the event spawns.
            Engine.SetResource("Event/BuffAndDebuff/OldFarmer", farmer);
            farmer.AddComponent<Animator>();
            farmer.AddComponent<CapsuleCollider>();

            // These are the male role's bundles, which the stage model's materials and bones come
            // from.
            RoleBundles("zhujue_nan_", "toufa001", "lian", "shenti01");
            new GameObject("RoleCustomization").AddComponent<RoleCustomizationNan>();
        }
    }
}
