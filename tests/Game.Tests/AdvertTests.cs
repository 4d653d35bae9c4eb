using System;
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 21: advertising — a slot opens, a campaign runs on it, the campaign ends.</summary>
public class AdvertTests
{
    [Fact]
    public void ASlotOpensACampaignRunsOnItAndItsEndIsTold()
    {
        AdvertisementManager ads = BuildAds();
        Transform slot = ads.adUI.transform.Find("1");
        Assert.NotNull(BuildingIconTips.singleton.transform.Find("ads"));

        // The server opens the first slot: its guide hand points at it, and the slot shows what it does.
        Push(0, 0, 1, 0);
        Assert.NotNull(ads.adGuideStep_1.transform.Find("AdGuideHand(Clone)"));
        Assert.False(ads.adTips.activeSelf);
        Assert.Equal("街头传单：来客略增", Text(slot, "Up/ConditionsBg/Discribe"));
        Assert.Equal("an_0004", UiKit.Sprite(slot, "Down/Start_Btn/BtnBg"));
        Assert.Equal("500", Text(slot, "Down/Start_Btn/HuaFei_Num"));
        Assert.Equal("ggzy_00011", UiKit.Sprite(slot, "Down/Start_Btn/Gold_Icon"));
        Assert.Equal("美食基金：300 VIP1 开启", Text(ads.adUI.transform, "4/Up/ConditionsBg/Conditions"));
        Assert.Equal("an_0007", UiKit.Sprite(ads.adUI.transform, "4/Down/Start_Btn/BtnBg"));

        // The building's icon opens the advert tab; the player starts the first advert.
        GameWorld.Click(BuildingIconTips.singleton.transform.Find("ads").gameObject);
        GameWorld.Steps(1);
        Assert.True(ads.adUI.activeInHierarchy);
        GameWorld.Click(slot.Find("Down/Start_Btn").gameObject);
        Assert.Equal(1001, Convert.ToInt32(GameWorld.Server.RequestsTo(RequestRoute.ADVERTISEMENT)[0].Msg["advertID"]));
        GameWorld.Steps(1);
        Assert.Null(ads.adGuideStep_1.transform.Find("AdGuideHand(Clone)"));

        // The server runs it for its three game days: the panel closes on the effect, the slot shows the days left.
        int end = TimeManager.singlenton.NowGameSeconds() + 432 * SystemDataManager.realTimeToGame;
        Push(1001, end, 1, 0);
        Assert.False(ads.operateUI.activeSelf);
        Assert.NotNull(GameObject.Find("UI Root/Camera/Panel/Guanggao(Clone)"));
        Assert.True(ads.AdUIFlag.activeSelf);
        Assert.True(slot.Find("Yanjiuzhong").gameObject.activeSelf);
        Assert.False(slot.Find("Down").gameObject.activeSelf);
        Assert.Equal("剩余时间：3天", Text(slot, "Yanjiuzhong/LastTime/Text"));
        Assert.Null(BuildingIconTips.singleton.transform.Find("ads"));
        GameWorld.Steps(45);
        Assert.Null(GameObject.Find("UI Root/Camera/Panel/Guanggao(Clone)"));
        Assert.True(slot.Find("Yanjiuzhong/Progress Bar").GetComponent<UISlider>().value > 0f);

        // It ends: the player is told, the flag comes down and the slot offers itself again.
        Push(0, 0, 1, 0);
        Assert.True(ads.adTips.activeSelf);
        Assert.Equal("传单发完了", ads.tipContent.text);
        Assert.False(ads.AdUIFlag.activeSelf);
        Assert.False(slot.Find("Yanjiuzhong").gameObject.activeSelf);
        Assert.True(slot.Find("Down").gameObject.activeSelf);
        Assert.NotNull(BuildingIconTips.singleton.transform.Find("ads"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ANewSlotIsAnnouncedAndASlotIsRefusedWhenLockedTooDearRefusedOrBusy()
    {
        AdvertisementManager ads = BuildAds(1000);
        Transform dialog = MessageBox.singleton.dialogBox.transform;
        Transform slots = ads.adUI.transform;

        // The second slot opens (the first, guided, stays shut): the player is told, and the tip leads to the tab.
        Push(0, 0, 0, 1);
        Assert.True(ads.adTips.activeSelf);
        GameWorld.Click(ads.adTips.transform.Find("Confirm").gameObject);
        GameWorld.Steps(1);
        Assert.False(ads.adTips.activeSelf);
        Assert.True(ads.adUI.activeInHierarchy);
        Push(0, 0, 1, 1);

        // A shut slot, and the newspaper (1500 gold) with 1000 gold: nothing is asked.
        GameWorld.Click(slots.Find("3/Down/Start_Btn").gameObject);
        Assert.Equal("没到达到广告开启条件哦~", Text(dialog, "Label"));
        GUIManager.singleton.UISkip(dialog.gameObject);
        GameWorld.Click(slots.Find("2/Down/Start_Btn").gameObject);
        Assert.Equal("金币不足", Text(dialog, "Label"));
        GUIManager.singleton.UISkip(dialog.gameObject);
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.ADVERTISEMENT));

        // A second tap within a second is not taken; a refused start is told.
        GameWorld.Server.Reply(RequestRoute.ADVERTISEMENT, GameWorld.Json("{\"code\": 17}"));
        GameWorld.Click(slots.Find("1/Down/Start_Btn").gameObject);
        GameWorld.Click(slots.Find("1/Down/Start_Btn").gameObject);
        GameWorld.Steps(2);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.ADVERTISEMENT));
        Assert.Equal("广告投放失败，请稍后再试！", Text(dialog, "Label"));
        GUIManager.singleton.UISkip(dialog.gameObject);

        // One campaign at a time: the other open slot is refused while the first runs.
        Push(1001, TimeManager.singlenton.NowGameSeconds() + 86400, 1, 1);
        GUIManager.singleton.UISkip(ads.operateUI);
        GameWorld.Steps(15);
        GameWorld.Click(slots.Find("2/Down/Start_Btn").gameObject);
        Assert.Equal("同一时间只能发布一个广告哦!", Text(dialog, "Label"));
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.ADVERTISEMENT));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GuestsComeAtTheAdvertRateOnlyWhileACampaignRuns()
    {
        BuildAds();
        CustomerManager manager = raltavioDrawGameObject.Singleton.CurrentRestaurant.CusManager;
        // A campaign runs: the restaurant's guests come at the advert grade's rate (rows 1_4_*), a group each 2 game
        // minutes, one a frame of 0.4 s.
        Push(1001, TimeManager.singlenton.NowGameSeconds() + 86400, 1, 0);
        int made = manager.count;
        GameWorld.Steps(10, 0.4f);
        Assert.Equal(made + 10, manager.count);

        // It ends: back to the restaurant's own grade (rows 1_1_*), a group each 8 game minutes.
        Push(0, 0, 1, 0);
        made = manager.count;
        GameWorld.Steps(10, 0.4f);
        Assert.Equal(made + 5, manager.count);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The server's advert record: the running advert and its end (game seconds), the first two slots open.</summary>
    static void Push(int advertID, int end, int first0, int first1)
    {
        GameWorld.Server.Push("onRoleAdvert", GameWorld.Json("{\"info\": [10001, " + advertID + ", " + end + ", " + first0 + ", " + first1 + ", 0, 0]}"));
        GameWorld.Steps(1);
    }

    /// <summary>
    /// The advert tab (UISystem/Operation, tab 1, shown first) with its four slots, the advert tip, the flag over
    /// the restaurant, the guide steps, the building's click for its icon, the effect prefab; after the server's
    /// first advert record (nothing open, nothing running), for the sample player with the given gold. Returns the
    /// manager.
    /// </summary>
    static AdvertisementManager BuildAds(int gold = 5000)
    {
        Scene.Start(join => ((JsonArray)join["roleInfo"])[(int)ERole.RoleGold] = gold);
        Transform system = CommonScreens();
        // The manager built below, with the whole advert tab, takes the place of the UI scene's bare one and its icon.
        UnityEngine.Object.Destroy(AdvertisementManager.singleton);
        BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.ads);
        Push(0, 0, 0, 0);
        Engine.SetResource("Advertisement/AdGuideHand", new GameObject("AdGuideHand"));
        GameObject effect = new GameObject("Guanggao");
        Engine.SetResource("Advertisement/Guanggao", effect);
        UiKit.Make(effect.transform, "Daguanggao_Guang/Texture:UITexture");

        Transform operation = UiKit.Operation();
        operation.Find("Tabs/Tab 1").GetComponent<UIToggle>().startsActive = true;
        Transform content = operation.Find("Content 1");
        for (int i = 1; i <= 4; i++)
        {
            UiKit.Make(content, i + "/Up/ConditionsBg/Conditions:UILabel", i + "/Up/ConditionsBg/Discribe:UILabel",
                i + "/Up/ContentBg:UISprite", i + "/Down/Start_Btn:BoxCollider", i + "/Down/Start_Btn/Name:UISprite",
                i + "/Down/Start_Btn/BtnBg:UISprite", i + "/Down/Start_Btn/Gold_Icon:UISprite", i + "/Down/Start_Btn/HuaFei_Num:UILabel",
                i + "/-Yanjiuzhong/Progress Bar:UISlider", i + "/Yanjiuzhong/LastTime/Text:UILabel");
        }
        UiKit.Make(system, "-AdTips/Label:UILabel", "-AdFlag/Damuzhi:Animator");
        Transform holder = UiKit.Make(system, "Advert:AdSendToServer").Find("Advert");
        holder.gameObject.SetActive(false);
        AdvertisementManager ads = holder.gameObject.AddComponent<AdvertisementManager>();
        ads.AdUIFlag = system.Find("AdFlag").gameObject;
        ads.adTips = system.Find("AdTips").gameObject;
        ads.tipContent = system.Find("AdTips/Label").GetComponent<UILabel>();
        ads.operateUI = operation.gameObject;
        ads.adUI = content.gameObject;
        ads.adGuideStep_1 = content.Find("1/Down/Start_Btn").gameObject;
        ads.adGuideStep_2 = operation.Find("Tabs/Tab 1").gameObject;
        ads.adGuideStep_3 = content.Find("1").gameObject;
        for (int i = 1; i <= 4; i++)
        {
            Button(content.Find(i + "/Down/Start_Btn"), ads, "SendToServer", content.Find(i.ToString()).gameObject);
        }
        Button(Child(ads.adTips.transform, "Confirm"), ads, "TipComfirmButton");
        BuildingIconTips.singleton.buildingClick = Building("Guanggaopai").gameObject.AddComponent<BuildingClick>();
        holder.gameObject.SetActive(true);
        GameWorld.Steps(1);
        return ads;
    }
}
