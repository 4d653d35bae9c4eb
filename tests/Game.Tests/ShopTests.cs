using System.IO;
using SimpleJson;
using UnityEngine;
using Xunit;

/// <summary>Job 15: the general shop at the restaurant's door — opening, goods, buying, refreshing, leaving.</summary>
public class ShopTests
{
    [Fact]
    public void ShopOpensShowsGoodsBuysRefreshesAndCloses()
    {
        raltavioGameObjectPlayer player = Scene.Start();
        Application.loadedLevelName = "UI";
        Transform shop = BuildShop();
        GameObject building = Building();

        // The server opens the shop: the keeper stands at the door and the goods fill the shelves.
        GameWorld.Server.Push("onShopBegin", GameWorld.Json("{\"shopList\": [1, 2, 3, 0]}"));
        GameWorld.Steps(20);
        Assert.Equal(1, building.transform.GetChild(0).childCount);
        Assert.True(shop.Find("GeneralShopTip").gameObject.activeSelf);

        GameWorld.Click(building);
        Transform panel = shop.Find("Generalshop");
        Assert.True(panel.gameObject.activeSelf);
        Transform items = panel.Find("ShopItem");
        Transform sauce = items.GetChild(0), piece = items.GetChild(1), recipe = items.GetChild(2);
        Assert.Equal("1", sauce.name);
        Assert.Equal("100", Label(sauce, "Price"));
        Assert.Equal(MoneySprite.Gold, sauce.Find("Price").GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.Equal("秘制酱料", Label(sauce, "Item/OtherItem/Name"));
        Assert.Equal("X 2", Label(sauce, "Item/OtherItem/Num"));
        Assert.Equal(MoneySprite.RMB, piece.Find("Price").GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.True(piece.Find("Item/CookBookChip").gameObject.activeSelf);
        Assert.Equal("番茄炒蛋残页", Label(piece, "Item/CookBookChip/Name"));
        Assert.True(recipe.Find("Item/CookBookObject/Star/2").gameObject.activeSelf);
        Assert.False(recipe.Find("Item/CookBookObject/Star/3").gameObject.activeSelf);
        Assert.False(items.GetChild(3).gameObject.activeSelf);

        // Buying the sauce: the request names the goods, and the sold slot empties on the reply.
        GameWorld.Click(sauce.Find("Button_Buy").gameObject);
        GameWorld.Steps(2);
        JsonObject buy = GameWorld.Server.RequestsTo(RequestRoute.BUY_RANDOMITEM)[0].Msg;
        Assert.Equal(1, System.Convert.ToInt32(buy["shopID"]));
        Assert.False(sauce.gameObject.activeSelf);

        // A refresh asks the server, which sends the new goods.
        GameWorld.Click(panel.Find("Button_Flash").gameObject);
        GameWorld.Steps(2);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.REFRESH_GENERALSHOP));
        GameWorld.Server.Push("onShopBegin", GameWorld.Json("{\"shopList\": [4, 0, 0, 0]}"));
        GameWorld.Steps(20);
        Assert.Equal("4", items.GetChild(0).name);
        Assert.Equal("培训秘籍", Label(items.GetChild(0), "Item/OtherItem/Name"));
        Assert.False(items.GetChild(1).gameObject.activeSelf);

        // The keeper leaves: the shop shows closed with the time it opens again.
        GUIManager.singleton.UISkip(panel.gameObject);
        GameWorld.Server.Push("onShopLeave", new JsonObject());
        GameWorld.Steps(2);
        Assert.Equal(0, building.transform.GetChild(0).childCount);
        GameWorld.Click(building);
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(panel.Find("Label_Time").gameObject.activeSelf);
        Assert.StartsWith("下次开启时间：", Label(panel, "Label_Time"));
        Assert.False(items.GetChild(0).Find("Button_Buy").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShopRefusesWhatTheWalletCannotPayAndFreesItsLockAfterAFailedReply()
    {
        raltavioGameObjectPlayer player = ScreenKit.StartWith(join => ScreenKit.Role(join)[(int)ERole.RoleRMB] = 5);
        Application.loadedLevelName = "UI";
        Transform shop = BuildShop();
        GameObject building = Building();
        GameWorld.Server.Push("onShopBegin", GameWorld.Json("{\"shopList\": [2, 4, 0, 0]}"));
        GameWorld.Steps(20);
        Transform panel = shop.Find("Generalshop");
        GUIManager.singleton.UISkip(panel.gameObject);

        // 10 RMB of goods with 5 RMB: refused here, nothing is asked of the server.
        GameWorld.Click(panel.Find("ShopItem/4/Button_Buy").gameObject);
        Assert.Equal("金钱不足！", MessageBox.singleton.dialogBox.transform.Find("Label").GetComponent<UILabel>().text);
        // A refresh costs 10 RMB: the shop closes and the recharge screen opens instead; RMB stays as it is.
        GameWorld.Click(panel.Find("Button_Flash").gameObject);
        GameWorld.Steps(2);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(GameObject.Find("UISystem").transform.Find("RechargeAndVip").gameObject.activeSelf);
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.REFRESH_GENERALSHOP));
        Assert.Equal(5, player.RoleRMB);
        GUIManager.singleton.GoBackToMainUI();
        GameWorld.Click(building);
        Assert.True(panel.gameObject.activeInHierarchy);

        // A refused purchase keeps the goods and tells the player; the next click asks again.
        GameWorld.Server.Reply(RequestRoute.BUY_RANDOMITEM, GameWorld.Json("{\"code\": 17}"));
        GameWorld.Click(panel.Find("ShopItem/2/Button_Buy").gameObject);
        GameWorld.Steps(2);
        Assert.True(panel.Find("ShopItem/2").gameObject.activeSelf);
        Assert.Equal("网络错误，请检查网络设置！", MessageBox.singleton.dialogBox.transform.Find("Label").GetComponent<UILabel>().text);
        GameWorld.Click(panel.Find("ShopItem/2/Button_Buy").gameObject);
        GameWorld.Steps(2);
        Assert.Equal(2, GameWorld.Server.RequestsTo(RequestRoute.BUY_RANDOMITEM).Count);
    }

    static string Label(Transform t, string path)
    {
        return t.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>The shop building of the drawn restaurant, with the keeper's place as its first child.</summary>
    static GameObject Building()
    {
        Transform rest = GameObject.Find(raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantGoName).transform;
        Transform b = ScreenKit.Path(rest, "CommonScene/jianzhuwu/Jianzhu/Jianzhu_Zhahuodian");
        ScreenKit.Path(b, "Boss");
        if (b.GetComponent<ShopClick>() == null)
        {
            b.gameObject.AddComponent<ShopClick>();
        }
        return b.gameObject;
    }

    /// <summary>The shop's screen (GeneralShopParent) as its prefab holds it, and the screens it opens.</summary>
    static Transform BuildShop()
    {
        SystemDataManager.m_generalShop = new GeneralShopData();
        ScreenKit.Screens();
        GameObject owner = new GameObject("ShopOwner");
        Engine.SetResource("GenealShop/ShopOwner", owner);
        owner.AddComponent<Animator>();
        ScreenKit.Child(owner.transform, "Lod").gameObject.AddComponent<SkinnedMeshRenderer>();

        GameObject root = new GameObject("GeneralShopParent");
        root.SetActive(false);
        GeneralShop shop = root.AddComponent<GeneralShop>();
        ScreenKit.Child(root.transform, "GeneralShopTip", false).gameObject.AddComponent<GeneralShopTip>();
        Transform panel = ScreenKit.Child(root.transform, "Generalshop", false);
        ScreenKit.Child(ScreenKit.Child(panel, "DoorPanel"), "Door").gameObject.AddComponent<TweenPosition>().to = new Vector3(0, 500, 0);
        ScreenKit.Label(panel, "Label_Time");
        Transform flash = ScreenKit.Child(panel, "Button_Flash");
        flash.gameObject.AddComponent<BoxCollider>();
        flash.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(shop, "FlashItem"));
        Transform items = ScreenKit.Child(panel, "ShopItem");
        for (int i = 0; i < 4; i++)
        {
            Transform slot = ScreenKit.Child(items, "Item" + i);
            EventDelegate buy = new EventDelegate(shop, "BuyItem");
            buy.parameters[0].value = slot.gameObject;
            ScreenKit.Child(slot, "Button_Buy").gameObject.AddComponent<UIButton>().onClick.Add(buy);
            ScreenKit.Child(ScreenKit.Label(slot, "Price").transform, "Money").gameObject.AddComponent<UISprite>();
            Transform item = ScreenKit.Child(slot, "Item");
            foreach (string kind in new[] { "CookBookObject", "CookBookChip" })
            {
                Transform k = ScreenKit.Child(item, kind, false);
                ScreenKit.Label(k, "Name");
                ScreenKit.Label(k, "Num");
                ScreenKit.Child(k, "CookBookSprite").gameObject.AddComponent<UISprite>();
                Transform star = ScreenKit.Child(k, "Star");
                for (int s = 1; s <= 5; s++)
                {
                    ScreenKit.Child(star, s.ToString());
                }
            }
            Transform other = ScreenKit.Child(item, "OtherItem", false);
            ScreenKit.Label(other, "Name");
            ScreenKit.Label(other, "Num");
            ScreenKit.Child(other, "ItemSprite").gameObject.AddComponent<UISprite>();
        }
        root.SetActive(true);
        return root.transform;
    }
}

/// <summary>The scene's screens and small builders the shop, buy and branch tests share.</summary>
static class ScreenKit
{
    /// <summary>The UI scene's managers and common screens, under UI Root/Camera/Panel: panels (GUIManager with the
    /// main UI), message boxes, the building icons, the clock, the recharge screen.</summary>
    public static void Screens()
    {
        GameObject uiRoot = GameObject.Find("UI Root") ?? new GameObject("UI Root");
        Transform panel = Path(uiRoot.transform, "Camera/Panel");
        Transform system = Path(panel, "UISystem");
        GameObject managers = Child(uiRoot.transform, "Managers", false).gameObject;
        GUIManager gui = managers.AddComponent<GUIManager>();
        gui.MainUIGo = Path(panel, "MainUI").gameObject;
        BuildingIconTips icons = managers.AddComponent<BuildingIconTips>();
        icons.tipPrefab = new GameObject("BuildingTip");
        icons.tipPrefab.SetActive(false);

        MessageBox boxes = managers.AddComponent<MessageBox>();
        Transform dialog = Child(system, "DialogBox", false);
        Label(dialog, "Label");
        boxes.dialogBox = dialog.gameObject.AddComponent<DialogBox>();
        Transform propBuy = Child(system, "PropBuy", false);
        Transform labels = Child(propBuy, "LabelProperty");
        Label(labels, "TotalCost");
        Label(labels, "Num");
        Label(labels, "Name");
        Transform sprites = Child(propBuy, "SpriteProperty");
        Child(sprites, "Sprite").gameObject.AddComponent<UISprite>();
        Child(sprites, "Gold").gameObject.AddComponent<UISprite>();
        PropBuyBox buyBox = propBuy.gameObject.AddComponent<PropBuyBox>();
        boxes.propBuy = buyBox;
        foreach (string click in new[] { "Add", "Subtract", "Buy", "Cancel" })
        {
            Child(propBuy, click).gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(buyBox, click));
        }

        TimeManager clock = managers.AddComponent<TimeManager>();
        clock.g_month = Label(gui.MainUIGo.transform, "Month").gameObject;
        clock.g_day = Label(gui.MainUIGo.transform, "Day").gameObject;
        clock.g_hour = Label(gui.MainUIGo.transform, "Hour").gameObject;
        clock.g_minite = Label(gui.MainUIGo.transform, "Minute").gameObject;
        managers.AddComponent<GossipManager>();
        managers.AddComponent<WeatherSystem>();

        Child(system, "RechargeAndVip", false);
        managers.AddComponent<RechargeAndVipManager>();
        managers.SetActive(true);
    }

    /// <summary>Starts the game (Scene.Start) with the sample player as edit changes its join reply.</summary>
    public static raltavioGameObjectPlayer StartWith(System.Action<JsonObject> edit)
    {
        JsonObject world = GameWorld.Json(File.ReadAllText(GameWorld.SampleWorld));
        edit((JsonObject)((JsonObject)world["routes"])[RequestRoute.JOIN_GAME]);
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "edited-world-" + System.Environment.ProcessId + ".json");
        File.WriteAllText(file, world.ToString());
        return Scene.Start(file);
    }

    /// <summary>The role's fields in a join reply, by ERole.</summary>
    public static JsonArray Role(JsonObject join)
    {
        return (JsonArray)join["roleInfo"];
    }

    public static Transform Child(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        go.transform.parent = parent;
        return go.transform;
    }

    /// <summary>The object at path under parent, made where the prefab lacks it.</summary>
    public static Transform Path(Transform parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            parent = parent.Find(name) ?? Child(parent, name);
        }
        return parent;
    }

    public static UILabel Label(Transform parent, string name)
    {
        return Child(parent, name).gameObject.AddComponent<UILabel>();
    }
}
