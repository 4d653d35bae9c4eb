/*
 * Tests the general shop at the restaurant's door by building its screen and shop building by
 * hand, then driving them with pushed server messages, clicks and engine steps. Each test starts
 * the scene, calls BuildShop before Building, and pushes onShopBegin so the shop fills its four
 * slots from shopList. The checks read the slot objects, the requests the fake server records and
 * the message box text. Every test ends by asserting the engine logged no errors.
 */
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 15: the general shop at the restaurant's door — opening, goods, buying, refreshing, leaving.</summary>
public class ShopTests
{
    [Fact]
    public void ShopOpensShowsGoodsBuysRefreshesAndCloses()
    {
        // Starts from the sample join unchanged, so whatever RMB it holds is what the recharge
        // check in the second test is measured against.
        raltavioGameObjectPlayer player = Scene.Start();
        Transform shop = BuildShop();
        GameObject building = Building();

        // The server opens the shop: the keeper stands at the door and the goods fill the shelves.
        GameWorld.Server.Push("onShopBegin", GameWorld.Json("{\"shopList\": [1, 2, 3, 0]}"));
        GameWorld.Steps(20);
        // The keeper is spawned under the building's first child (Boss); its child count is 1
        // while the shop is open and 0 after onShopLeave.
        Assert.Equal(1, building.transform.GetChild(0).childCount);
        Assert.True(shop.Find("GeneralShopTip").gameObject.activeSelf);

        GameWorld.Click(building);
        Transform panel = shop.Find("Generalshop");
        Assert.True(panel.gameObject.activeSelf);
        Transform items = panel.Find("ShopItem");
        // Slots keep the order of shopList, so entries 1, 2 and 3 land in slots 0, 1 and 2 and the
        // trailing 0 leaves the fourth slot hidden.
        Transform sauce = items.GetChild(0), piece = items.GetChild(1), recipe = items.GetChild(2);
        // The slots are built as Item0 to Item3, so this name shows that filling renames each slot
        // to its goods ID; later lookups such as ShopItem/4 rely on that.
        Assert.Equal("1", sauce.name);
        Assert.Equal("100", Text(sauce, "Price"));
        Assert.Equal(MoneySprite.Gold, sauce.Find("Price").GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.Equal("秘制酱料", Text(sauce, "Item/OtherItem/Name"));
        Assert.Equal("X 2", Text(sauce, "Item/OtherItem/Num"));
        Assert.Equal(MoneySprite.RMB, piece.Find("Price").GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.True(piece.Find("Item/CookBookChip").gameObject.activeSelf);
        Assert.Equal("番茄炒蛋残页", Text(piece, "Item/CookBookChip/Name"));
        Assert.True(recipe.Find("Item/CookBookObject/Star/2").gameObject.activeSelf);
        Assert.False(recipe.Find("Item/CookBookObject/Star/3").gameObject.activeSelf);
        Assert.False(items.GetChild(3).gameObject.activeSelf);

        // Buying the sauce: the request names the goods, and the sold slot empties on the reply.
        GameWorld.Click(sauce.Find("Button_Buy").gameObject);
        GameWorld.Steps(2);
        // Index 0 is safe because this is the first purchase in this test.
        JsonObject buy = GameWorld.Server.RequestsTo(RequestRoute.BUY_RANDOMITEM)[0].Msg;
        Assert.Equal(1, System.Convert.ToInt32(buy["shopID"]));
        Assert.False(sauce.gameObject.activeSelf);

        // A refresh asks the server, which sends the new goods.
        GameWorld.Click(panel.Find("Button_Flash").gameObject);
        GameWorld.Steps(2);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.REFRESH_GENERALSHOP));
        // The refresh reply reuses onShopBegin; with one goods entry, only slot 0 stays visible.
        GameWorld.Server.Push("onShopBegin", GameWorld.Json("{\"shopList\": [4, 0, 0, 0]}"));
        GameWorld.Steps(20);
        Assert.Equal("4", items.GetChild(0).name);
        Assert.Equal("培训秘籍", Text(items.GetChild(0), "Item/OtherItem/Name"));
        Assert.False(items.GetChild(1).gameObject.activeSelf);

        // The keeper leaves: the shop shows closed with the time it opens again.
        GUIManager.singleton.UISkip(panel.gameObject);
        GameWorld.Server.Push("onShopLeave", new JsonObject());
        GameWorld.Steps(2);
        Assert.Equal(0, building.transform.GetChild(0).childCount);
        GameWorld.Click(building);
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(panel.Find("Label_Time").gameObject.activeSelf);
        Assert.StartsWith("下次开启时间：", Text(panel, "Label_Time"));
        Assert.False(items.GetChild(0).Find("Button_Buy").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShopRefusesWhatTheWalletCannotPayAndFreesItsLockAfterAFailedReply()
    {
        // Edits the join before the scene starts, so every RMB check in this test sees 5.
        raltavioGameObjectPlayer player = Scene.Start(join => ((JsonArray)join["roleInfo"])[(int)ERole.RoleRMB] = 5);
        Transform shop = BuildShop();
        GameObject building = Building();
        GameWorld.Server.Push("onShopBegin", GameWorld.Json("{\"shopList\": [2, 4, 0, 0]}"));
        GameWorld.Steps(20);
        Transform panel = shop.Find("Generalshop");
        GUIManager.singleton.UISkip(panel.gameObject);

        // 10 RMB of goods with 5 RMB: refused here, nothing is asked of the server.
        GameWorld.Click(panel.Find("ShopItem/4/Button_Buy").gameObject);
        Assert.Equal("金钱不足！", Text(MessageBox.singleton.dialogBox, "Label"));
        // A refresh costs 10 RMB: the shop closes and the recharge screen opens instead; RMB stays as it is.
        GameWorld.Click(panel.Find("Button_Flash").gameObject);
        GameWorld.Steps(2);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(GameObject.Find("UISystem").transform.Find("RechargeAndVip").gameObject.activeSelf);
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.REFRESH_GENERALSHOP));
        Assert.Equal(5, player.RoleRMB);
        // The refused refresh closed the panel, so the test returns to the main screen and clicks
        // the building to reopen the shop before the purchase clicks.
        GUIManager.singleton.GoBackToMainUI();
        GameWorld.Click(building);
        Assert.True(panel.gameObject.activeInHierarchy);

        // A refused purchase keeps the goods and tells the player; the next click asks again.
        GameWorld.Server.Reply(RequestRoute.BUY_RANDOMITEM, GameWorld.Json("{\"code\": 17}"));
        // The queued reply answers this click's request with code 17, which the shop treats as a
        // failure.
        GameWorld.Click(panel.Find("ShopItem/2/Button_Buy").gameObject);
        GameWorld.Steps(2);
        Assert.True(panel.Find("ShopItem/2").gameObject.activeSelf);
        Assert.Equal("网络错误，请检查网络设置！", Text(MessageBox.singleton.dialogBox, "Label"));
        GameWorld.Click(panel.Find("ShopItem/2/Button_Buy").gameObject);
        GameWorld.Steps(2);
        // The count is 2: the locally refused click sent nothing, the failed purchase sent one and
        // the retry sent one. The retry shows the failed reply released the shop's purchase lock.
        Assert.Equal(2, GameWorld.Server.RequestsTo(RequestRoute.BUY_RANDOMITEM).Count);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The shop building of the drawn restaurant, with the keeper's place as its first child.</summary>
    static GameObject Building()
    {
        Transform b = Scene.Building("Jianzhu_Zhahuodian");
        Child(b, "Boss");
        // Adds ShopClick only when absent, so the building never ends up with two click handlers.
        if (b.GetComponent<ShopClick>() == null)
        {
            b.gameObject.AddComponent<ShopClick>();
        }
        return b.gameObject;
    }

    /// <summary>The shop's screen (GeneralShopParent) as its prefab holds it, and the screens it opens.</summary>
    static Transform BuildShop()
    {
        // The shop data lives in a static member, so each test gets a fresh instance instead of
        // the previous test's goods.
        SystemDataManager.m_generalShop = new GeneralShopData();
        CommonScreens();
        GameObject owner = new GameObject("ShopOwner");
        // Registers the object under the resource path the shop loads the keeper from. The
        // Animator and the skinned mesh under Lod give the spawned keeper those components.
        Engine.SetResource("GenealShop/ShopOwner", owner);
        owner.AddComponent<Animator>();
        Child(owner, "Lod").AddComponent<SkinnedMeshRenderer>();

        GameObject root = new GameObject("GeneralShopParent");
        // The root stays inactive while its hierarchy is assembled. Unity defers Awake on inactive
        // objects, so GeneralShop and its children first run at activation, once every child they
        // look up exists.
        root.SetActive(false);
        GeneralShop shop = root.AddComponent<GeneralShop>();
        Child(root, "GeneralShopTip", false).AddComponent<GeneralShopTip>();
        Transform panel = Child(root.transform, "Generalshop", false);
        Child(panel, "DoorPanel/Door").gameObject.AddComponent<TweenPosition>().to = new Vector3(0, 500, 0);
        Label(panel, "Label_Time");
        Transform flash = Child(panel, "Button_Flash");
        flash.gameObject.AddComponent<BoxCollider>();
        Button(flash, shop, "FlashItem");
        Transform items = Child(panel, "ShopItem");
        // Four slots, one per shopList entry.
        for (int i = 0; i < 4; i++)
        {
            Transform slot = Child(items, "Item" + i);
            // BuyItem receives the slot itself, and that same slot is hidden when the purchase
            // succeeds.
            Button(Child(slot, "Button_Buy"), shop, "BuyItem", slot.gameObject);
            Child(Label(slot, "Price").transform, "Money").gameObject.AddComponent<UISprite>();
            Transform item = Child(slot, "Item");
            // Both recipe views are built in every slot because the goods decide which one shows:
            // a piece uses CookBookChip, a recipe uses CookBookObject with its stars.
            foreach (string kind in new[] { "CookBookObject", "CookBookChip" })
            {
                Transform k = Child(item, kind, false);
                Label(k, "Name");
                Label(k, "Num");
                Child(k, "CookBookSprite").gameObject.AddComponent<UISprite>();
                Stars(k.gameObject, "Star");
            }
            Transform other = Child(item, "OtherItem", false);
            Label(other, "Name");
            Label(other, "Num");
            Child(other, "ItemSprite").gameObject.AddComponent<UISprite>();
        }
        root.SetActive(true);
        return root.transform;
    }
}
