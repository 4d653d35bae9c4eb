using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

public class CookBookTests
{
    /// <summary>
    /// The book lists the restaurant's recipes (on the menu, under it, recommend slots), buys a recipe from the
    /// develop page, takes the server's recipe push, and marks a recipe that came while the book was shut as new,
    /// sorted first on the develop page.
    /// </summary>
    [Fact]
    public void BookListsBuysAndMarksNewRecipes()
    {
        raltavioGameObjectPlayer player = Scene.Start();
        CookBookScene s = CookBookScene.Build();
        s.Open();

        Transform onMenu = s.Grid("P1_Top").Find("5001");
        Assert.Equal("番茄炒蛋", Text(onMenu, "name"));
        // Shown prices are rounded up: 27.9 shows 28 here, and 60.3 shows 61 in the develop test.
        Assert.Equal("18", Text(onMenu, "price"));          // (15+15+15) * 0.4 * 1^0.1
        Assert.Equal("28", Text(s.Grid("P1_Down").Find("5002"), "price"));   // 65 * 0.4 * 2^0.1 = 27.9
        Assert.Equal("1/4", Text(s.Root.MainMenu.transform, "Count"));
        Assert.False(s.Root.kengs[0].activeSelf);
        Assert.True(s.Root.kengs[3].activeSelf);
        Transform tjs = s.Grid("P1_Top").parent.Find("tjs");
        Assert.True(tjs.Find("tj2").gameObject.activeSelf);
        Assert.False(tjs.Find("tj3").gameObject.activeSelf);

        // Tab 3 is the sauce store; its grid, P3_Center, is the one built with its grid enabled.
        GameWorld.Click(s.Tab(3));
        Transform sauce = s.Grid("P3_Center").Find("6001");
        Assert.Equal("秘制酱料", Text(sauce, "name"));
        Assert.Equal("5", Text(sauce, "count"));
        CookBookScene.Dialog();
        GameWorld.Click(sauce.gameObject);                  // the buy box; the server's sauce push brings the bought ones
        GUIManager.singleton.UISkip(MessageBox.singleton.propBuy.gameObject);
        // The push sets the count to the server's 7 rather than adding to the 5 shown. The buy box
        // is skipped, so only the push changes the count.
        GameWorld.Server.Push("onSauceList", GameWorld.Json("{\"info\": [[10001, 6001, 7]]}"));
        // Pushes are applied on the next frame, so each one is followed by a step before its
        // assert.
        GameWorld.Steps(1);
        Assert.Equal("7", Text(sauce, "count"));

        GameWorld.Click(s.Tab(2));
        Assert.True(s.Root.DevelopMenu.activeSelf);
        Transform card = s.Grid("P2_Down").Find("5003");
        Assert.Equal("800", Text(card, "down/money/Label"));
        GameWorld.Click(card.Find("down").gameObject);
        Assert.True(s.Root.BuyCookBook.activeSelf);
        Assert.Equal("红烧肉", Text(s.Root.BuyCookBook.transform, "LabelInfo/name"));
        GameWorld.Click(s.Root.BuyCookBook.transform.Find("ok").gameObject);
        // The request goes out on the ok click. The box shuts and the card's sprite changes only
        // after the following frame.
        JsonObject buy = GameWorld.Server.RequestsTo("cs.handler.buyItem")[0].Msg;
        Assert.Equal(5003L, buy["shopID"]);
        GameWorld.Steps(1);
        Assert.False(s.Root.BuyCookBook.activeSelf);
        Assert.Equal("ctcd_yanfa", card.Find("down/Sprite").GetComponent<UISprite>().spriteName);

        // A state 0 push (bought, not yet developed) marks the card new and puts it first, at x 0.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5003, 0, 25, 30, 30));
        GameWorld.Steps(1);
        Assert.Equal(0, player.GetRestaurantById(1).Cookbooks[5003].State);
        Assert.True(card.Find("new").gameObject.activeSelf);
        Assert.Equal(0f, card.localPosition.x);

        // A two-star recipe comes while the book is shut: it is marked new and sorted before the three-star one.
        s.Close();
        // Pushed while the panel is shut, so only the left menu's marker can show it.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5004, 0, 20, 20, 15));
        GameWorld.Steps(1);
        Assert.True(GameObject.Find("GoLeft").transform.Find("tween/Menu/New").gameObject.activeSelf);
        s.Open();
        Assert.True(s.Root.Common.Find("News/New2").gameObject.activeSelf);
        GameWorld.Click(s.Tab(2));
        Transform fresh = s.Grid("P2_Down").Find("5004");
        Assert.Equal(0f, fresh.localPosition.x);
        Assert.True(fresh.Find("new").gameObject.activeSelf);
        // Cells are 130 wide: 5004 sits at 0, 5003 at 130 and 5005 at 260. 5003 came while the
        // book was open and is no longer marked new.
        Assert.Equal(130f, s.Grid("P2_Down").Find("5003").localPosition.x);
        Assert.False(s.Grid("P2_Down").Find("5003/new").gameObject.activeSelf);
        Assert.Equal(260f, s.Grid("P2_Down").Find("5005").localPosition.x);

        // A push for the second restaurant's recipe lands there.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5006, 3, 20, 12, 12));
        GameWorld.Steps(1);
        Assert.Equal(20, player.GetRestaurantById(2).Cookbooks[5006].Color);
        Assert.False(player.GetRestaurantById(1).Cookbooks.ContainsKey(5006));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Without the gold the buy is refused at once; a refused reply leaves the card for sale and lets
    /// the player try again.</summary>
    [Fact]
    public void BuyIsRefusedWithoutGoldAndCanBeRetriedAfterARefusal()
    {
        // Slot 7 of the role row is set to 500 gold: less than the 800 card, more than the 300
        // one.
        CookBookScene.Start(join => ((JsonArray)join["roleInfo"])[7] = 500);
        CookBookScene s = CookBookScene.Build();
        UILabel dialog = CookBookScene.Dialog();
        s.Open();
        GameWorld.Click(s.Tab(2));
        Transform ok = s.Root.BuyCookBook.transform.Find("ok");
        GameWorld.Click(s.Grid("P2_Down").Find("5003/down").gameObject);   // 800 gold
        GameWorld.Click(ok.gameObject);
        // Refused before any request, so nothing reaches cs.handler.buyItem.
        Assert.Equal("金币不足！", dialog.text);
        Assert.Empty(GameWorld.Server.RequestsTo("cs.handler.buyItem"));

        Transform card = s.Grid("P2_Down").Find("5004");                  // 300 gold
        GameWorld.Click(card.Find("down").gameObject);
        // The refusing reply is queued before the click, so it answers the first request. The
        // second click comes while that request is out and sends nothing.
        GameWorld.Server.Reply("cs.handler.buyItem", GameWorld.Json("{\"code\": 17}"));
        GameWorld.Click(ok.gameObject);
        GameWorld.Click(ok.gameObject);
        Assert.Single(GameWorld.Server.RequestsTo("cs.handler.buyItem"));
        GameWorld.Steps(1);
        // After the refusal the price stays shown, and a third click sends a second request.
        Assert.True(card.Find("down/money").gameObject.activeSelf);
        GameWorld.Click(ok.gameObject);
        Assert.Equal(2, GameWorld.Server.RequestsTo("cs.handler.buyItem").Count);
        Assert.Empty(Engine.Errors);
    }
}

/// <summary>
/// The recipe screens as the UI scene and its prefabs hold them (the cookbook book, the develop and strengthen
/// panels, the chef lists, the result prompts), with the fields and button targets an editor would set.
/// </summary>
internal class CookBookScene
{
    public GameObject UISystem, Panel, Develop, Strengthen, DKitchener, QKitchener;
    public CookBookRoot Root;
    public CookBookPrompt Prompt;

    /// <summary>
    /// Builds the screens inactive and wires every field and button. Then it activates UISystem and
    /// runs one frame, so the screens wake with everything set.
    /// </summary>
    public static CookBookScene Build()
    {
        CookBookScene s = new CookBookScene();
        new GameObject("GUIManager").AddComponent<GUIManager>();
        // The UI scene's clock (the screens read its real seconds, the drawn restaurants' guests its hour); it is
        // the singleton from the start, as the screens read it before the next frame.
        TimeManager.singlenton = Clock(new GameObject("TimeManager"));
        // The left menu's new marker. The recipe push sets it while the book is shut, as the first
        // test checks.
        Go(null, "GoLeft/tween/Menu/New", false);
        Go(null, "TaskCamParent/7898798", false);
        // Prefabs are registered before UISystem is activated, so the screens can load their
        // cards.
        Prefabs();

        GameObject ui = s.UISystem = Go(GameObject.Find("UI Root").transform, "Camera/Panel/UISystem", false);
        Go(ui.transform, "Operation/Content 2", false);
        Transform panel = (s.Panel = Go(ui.transform, "CookBook", false)).transform;
        GameObject rootGo = Go(panel, "Root");
        rootGo.AddComponent<TweenPosition>();
        CookBookRoot root = s.Root = rootGo.AddComponent<CookBookRoot>();
        Transform r = rootGo.transform;
        Go(r, "DragRoot").AddComponent<UIDragDropRoot>();
        root.Common = Go(r, "Common").transform;
        root.MainMenu = Go(r, "MainMenu", false);
        root.DevelopMenu = Go(r, "DevelopMenu", false);
        root.TWStoreMenu = Go(r, "TWStoreMenu", false);
        root.CustomCookBook = Go(r, "CustomCookBook", false);
        root.CPFriendForMe = Go(r, "CPFriendForMe", false);
        GameObject[] menus = { root.MainMenu, root.DevelopMenu, root.TWStoreMenu, root.CustomCookBook, root.CPFriendForMe };
        // Tab i toggles menus[i - 1] through UIToggleLeftWindow; New i is that tab's marker.
        for (int i = 1; i <= 5; i++)
        {
            Go(root.Common, "News/New" + i, false);
            Sprite(root.Common, "Tabs/Tab" + i + "/Spritebg");
            Button(root.Common, "Tabs/Tab" + i, root, "UIToggleLeftWindow", menus[i - 1]);
        }
        Label(root.MainMenu.transform, "Count");
        List<UIGrid> grids = new List<UIGrid>();
        // Root.dicGrids is looked up by these object names (P1_Top, P2_Down...), so renaming one
        // breaks Grid(name). The 130 cell width gives the 0/130/260 card positions the tests
        // check.
        grids.Add(Grid(root.MainMenu.transform, "ScrollView/P1_Top", 130, false));
        grids.Add(Grid(root.MainMenu.transform, "ScrollViewDown/P1_Down", 130, false));
        for (int i = 0; i < 30; i++) Go(root.MainMenu.transform, "ScrollView/pzs/" + i, false);
        for (int i = 1; i <= 7; i++) Go(root.MainMenu.transform, "ScrollView/tjs/tj" + i, false);
        grids.Add(Grid(root.DevelopMenu.transform, "ScrollView/P2_Down", 130, false));
        grids.Add(Grid(root.TWStoreMenu.transform, "ScrollView/P3_Center", 130, true));

        Transform p2Top = Go(root.DevelopMenu.transform, "ScrollViewTop/P2_Top").transform;
        Transform top = Go(p2Top, "top", false).transform;
        Sprites(top, "", "qianghua/Sprite", "cookbook");
        Label(top, "name");
        Stars(top, "Grid");
        Transform step = Go(p2Top, "Step", false).transform;
        Label(step, "Label");
        Sprite(step, "qianghua/Sprite");

        // The tests read EventLeft as the strengthening bar and EventRight as the developing one.
        root.EventLeft = Progress(r, "EventLeft", root);
        root.EventLeft.AddComponent<CookBookProgressLeft>();
        root.EventRight = Progress(r, "EventRight", root);
        root.EventRight.AddComponent<CookBookProgressRight>();

        root.QuikGameObject = Go(r, "Quik", false);
        Transform quik = root.QuikGameObject.transform;
        Labels(quik, "LabelInfo/", "name", "money");
        Sprites(quik, "SpriteInfo/", "mune", "type");
        Button(quik, "ok", null, null);
        Stars(quik, "Grid");

        // The buy box's ok button calls this manager's BuyCookBook, so the manager is built before
        // the buy box.
        GameObject events = Go(ui.transform, "UIEvent");
        UIEventManager em = events.AddComponent<UIEventManager>();
        events.AddComponent<DragUpLoad>();
        em.EventLeft = root.EventLeft;
        em.EventRight = root.EventRight;
        em.QuikGameObject = root.QuikGameObject;
        em.P2_top = p2Top;

        root.BuyCookBook = Go(r, "Buy", false);
        Transform buy = root.BuyCookBook.transform;
        Labels(buy, "LabelInfo/", "name", "money");
        Sprite(buy, "SpriteInfo/mune");
        Button(buy, "ok", em, "BuyCookBook", 0);
        Stars(buy, "Grid");

        root.CookBookMesg = Go(r, "Mesg", false);
        Labels(root.CookBookMesg.transform, "Lableinfo/", "name", "price", "se", "xiang", "wei");
        Stars(root.CookBookMesg.transform, "Spriteinfo/Grid");

        // Built before BuildDevelop and BuildStrengthen, which wire their chef buttons to these
        // lists. Their grids are added before root.grids is set, so the root holds them too.
        s.DKitchener = KitchenerList(panel, "DKitchener", "d_Kitchener", grids);
        s.QKitchener = KitchenerList(panel, "QKitchener", "q_Kitchener", grids);
        root.grids = grids.ToArray();

        // Reads Root.EventRight, Root.EventLeft and the chef lists, all set above.
        s.Develop = s.BuildDevelop(ui.transform, p2Top);
        s.Strengthen = s.BuildStrengthen(ui.transform);
        root.DevelopObj = s.Develop;
        root.QiangHuaObj = s.Strengthen;
        // The step label's click targets CookDevelopment, so it waits until Develop exists.
        Button(step, "", s.Develop.GetComponent<CookDevelopment>(), "DevelopNext");
        s.Prompt = BuildPrompt(ui.transform);

        // Activated last, after every field is set.
        ui.SetActive(true);
        GameWorld.Steps(1);
        return s;
    }

    GameObject BuildDevelop(Transform ui, Transform p2Top)
    {
        GameObject go = Go(ui, "Develop", false);
        Transform t = go.transform;
        Labels(t, "Lableinfo/", "name", "price", "se", "xiang", "wei", "goldLabel", "chengben", "shicai0", "shicai1", "shicai2");
        Sprites(t, "Spriteinfo/", "menuSprite", "shicai0", "shicai1", "shicai2");
        Label(t, "Introduction/Panel/Grid/Label");
        Stars(t, "Grid");
        Go(t, "Events/yanfaing", false);
        Transform info = Go(t, "Events/kitchenerInfo").transform;
        Button(info, "kitchener", Root, "UIToggleKitchener", DKitchener);
        Sprites(info, "", "kitchener/Background", "head", "body");
        Labels(info, "", "cs_name", "cs_yf");
        Stars(info, "Grid");
        Animator cook = Go(t, "Cook").AddComponent<Animator>();
        CookDevelopment cd = go.AddComponent<CookDevelopment>();
        cd.p2_Top = p2Top;
        cd.temp_Animator = cook;
        cd.EventRight = Root.EventRight.transform;
        Button(t, "Events/yf", cd, "DevelopCookBook");
        return go;
    }

    GameObject BuildStrengthen(Transform ui)
    {
        GameObject go = Go(ui, "Strengthen", false);
        Transform t = go.transform;
        Labels(t, "Lableinfo/", "name", "se", "xiang", "wei", "price", "chengben", "tw_name", "goldLabel", "tw_count", "shicai0", "shicai1", "shicai2");
        Sprites(t, "Spriteinfo/", "tiaoweiji", "menuSprite", "shicai0", "shicai1", "shicai2");
        Label(t, "Introduction/Panel/Grid/Label");
        Stars(t, "Grid");
        Go(t, "Events/qianghuaing", false);
        Transform info = Go(t, "Events/kitchenerInfo").transform;
        Button(info, "kitchener", Root, "UIToggleKitchener", QKitchener);
        Sprites(info, "", "kitchener/Background", "head", "body");
        Labels(info, "", "name", "yanfa");
        Stars(info, "Grid");
        Button(t, "Events/tw_buy", Root, "CreateStore", (GameObject)null);
        Sprite(t, "Events/tw_buy/Background");
        GameObject box = Go(t, "Events/checkbox");
        box.AddComponent<BoxCollider>();
        box.AddComponent<UIToggle>();
        CookStrengthen cs = go.AddComponent<CookStrengthen>();
        cs.EventLeft = Root.EventLeft.transform;
        Button(t, "Events/qianghua", cs, "StrengthCookBook");
        return go;
    }

    static CookBookPrompt BuildPrompt(Transform ui)
    {
        GameObject go = Go(ui, "Prompt", false);
        Transform t = go.transform;
        CookBookPrompt p = go.AddComponent<CookBookPrompt>();
        p.uitexture = Go(t, "Tex").AddComponent<UITexture>();
        p.HuodeCaiPu = Go(t, "Huode", false);
        Sprite(p.HuodeCaiPu.transform, "Food");
        Go(p.HuodeCaiPu.transform, "Huodexincaipu");
        p.DevelopCompelete = Go(t, "DevComplete", false);
        Transform d = p.DevelopCompelete.transform;
        p.step1 = Go(d, "Step1").transform;
        Label(p.step1, "name");
        Sprite(p.step1, "mune");
        Stars(p.step1, "Grid");
        p.tempStep2 = Go(d, "Step2", false).transform;
        Stars(p.tempStep2, "Grid");
        Go(p.tempStep2, "Static");
        Transform step3 = Go(d, "Step3", false).transform;
        Sprite(step3, "mune");
        p.dev_LabelTran = Go(p.tempStep2, "LabelInfo").transform;
        p.dev_SpriteTran = Go(p.tempStep2, "SpriteInfo").transform;
        p.StrenghtCompelete = Go(t, "StrComplete", false);
        Transform c = p.StrenghtCompelete.transform;
        p.str_LabelTran = Go(c, "LabelInfo").transform;
        p.str_SpriteTran = Go(c, "SpriteInfo").transform;
        Stars(c, "Grid");
        Go(c, "Step1/Qianghua_Level2", false);
        foreach (Transform labels in new[] { p.dev_LabelTran, p.str_LabelTran })
            Labels(labels, "", "name", "price", "oldprice", "se", "oldse", "xiang", "oldxiang", "wei", "oldwei");
        Sprite(p.dev_SpriteTran, "mune");
        Sprite(p.str_SpriteTran, "mune");
        // The develop test clicks step1 before reading the step 2 labels. Show gets all three step
        // objects, ShowStep3 the last two.
        Button(p.step1, "", p, "Show", p.step1.gameObject, p.tempStep2.gameObject, step3.gameObject);
        Button(p.tempStep2, "", p, "ShowStep3", p.tempStep2.gameObject, step3.gameObject);
        // The prompt itself is active; each of its result parts starts inactive.
        go.SetActive(true);
        return p;
    }

    static GameObject KitchenerList(Transform panel, string name, string grid, List<UIGrid> grids)
    {
        GameObject list = Go(panel, name, false);
        // ChooseChef takes ScrollView's first child as this grid and that grid's first child as a
        // chef. So the grid must stay ScrollView's first child.
        UIGrid g = Grid(list.transform, "ScrollView/" + grid, 120, true);
        SelectKitchener pick = g.gameObject.AddComponent<SelectKitchener>();
        Button(list.transform, "ok", pick, "SelectKitchenerOk");
        grids.Add(g);
        return list;
    }

    static GameObject Progress(Transform r, string name, CookBookRoot root)
    {
        GameObject go = Go(r, name, false);
        Go(go.transform, "value").AddComponent<UISlider>();
        Labels(go.transform, "", "time", "money");
        Sprite(go.transform, "menu");
        // The button sits on the bar itself (the same path under r) and toggles the finish-early
        // box with this bar.
        Button(r, name, root, "UIToggleQuikGameObject", go);
        return go;
    }

    /// <summary>The prefabs the screens load: recipe cards, the sauce item, the chef card, the develop animation.</summary>
    static void Prefabs()
    {
        Transform cook = Prefab("UI/CookBook/CookItem");
        cook.gameObject.AddComponent<UISprite>();
        Labels(cook, "", "name", "price");
        Go(cook, "qhing", false);
        Go(cook, "new", false);
        Stars(cook, "Grid");

        Transform dev = Prefab("UI/CookBook/DevelopItem");
        Sprites(dev, "", "bg", "cookbook");
        Label(dev, "name");
        Go(dev, "yfing", false);
        Go(dev, "new", false);
        Stars(dev, "Grid");
        Button(dev, "down", null, null);
        Sprite(dev, "down/Sprite");
        Label(dev, "down/money/Label");

        Transform store = Prefab("UI/CookBook/StoreItem");
        store.gameObject.AddComponent<UISprite>();
        Label(store, "name");
        Label(store, "count", "0");

        Transform chef = Prefab("UI/CookBook/KitchenerItem");
        chef.gameObject.AddComponent<UISprite>();
        Labels(chef, "", "name", "pengren", "speed", "develop", "meili", "leveNum");
        Sprites(chef, "", "head", "body");
        Stars(chef, "Grid");
        Go(chef, "Click").AddComponent<BoxCollider>();

        Transform shichi = Prefab("UI/CookBook/Shichi");
        for (int i = 0; i < 4; i++) Go(shichi, i.ToString()).AddComponent<Animator>();
        RegisterPrefabs();
    }

    /// <summary>The sample world with its join reply changed (the player's lists as the server sends them).</summary>
    public static raltavioGameObjectPlayer Start(Action<JsonObject> changeJoin)
    {
        return Scene.Start(changeJoin);
    }

    /// <summary>The scene's message boxes (Scene.Boxes); returns the dialog's text.</summary>
    public static UILabel Dialog()
    {
        return Boxes(new GameObject("MessageBoxes")).transform.Find("Label").GetComponent<UILabel>();
    }

    public void Open()
    {
        GUIManager.singleton.UISkip(Panel);
        GameWorld.Steps(2);
    }

    public void Close()
    {
        GUIManager.singleton.UISkip(Panel);
        GameWorld.Steps(1);
    }

    public Transform Grid(string name)
    {
        return Root.dicGrids[name].transform;
    }

    public GameObject Tab(int i)
    {
        return Root.Common.Find("Tabs/Tab" + i).gameObject;
    }

    public static string Text(Transform t, string path)
    {
        return Scene.Text(t, path);
    }

    /// <summary>An onCookbookOne push: the recipe's row in ECookBook order.</summary>
    public static JsonObject Info(int id, int state, int color, int odour, int taste, int endTime = 0, int cooker = 0, int direct = 0)
    {
        JsonObject data = new JsonObject();
        // Sixteen entries. endTime is index 6, direct index 8 and cooker index 9, which differs
        // from the parameter order; the other slots stay zero.
        data["info"] = new JsonArray { 10001, id, state, color, odour, taste, endTime, 0, direct, cooker, 0, 0, 0, 0, 0, 0 };
        return data;
    }

    // Building blocks

    static readonly Dictionary<string, GameObject> pending = new Dictionary<string, GameObject>();

    /// <summary>A prefab for Resources.Load(path): built inactive (nothing wakes), it becomes the asset at
    /// RegisterPrefabs.</summary>
    public static Transform Prefab(string path)
    {
        // Named after the last path part: "UI/CookBook/CookItem" gives "CookItem".
        GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        // Inactive so that no component wakes while the prefab is still being filled.
        go.SetActive(false);
        // A path given twice keeps only the last object.
        pending[path] = go;
        return go.transform;
    }

    public static void RegisterPrefabs()
    {
        foreach (KeyValuePair<string, GameObject> kv in pending)
        {
            Engine.SetResource(kv.Key, kv.Value);
            kv.Value.SetActive(true);
        }
        // The dictionary is static. Clearing it means a later Build registers only its own
        // prefabs.
        pending.Clear();
    }

    /// <summary>Scene.Child, as a GameObject.</summary>
    public static GameObject Go(Transform parent, string path, bool active = true)
    {
        return Child(parent, path, active).gameObject;
    }

    public static UILabel Label(Transform parent, string path, string text = "")
    {
        UILabel l = Go(parent, path).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    public static UISprite Sprite(Transform parent, string path)
    {
        return Go(parent, path).AddComponent<UISprite>();
    }

    public static void Labels(Transform parent, string prefix, params string[] names)
    {
        foreach (string n in names) Label(parent, prefix + n);
    }

    public static void Sprites(Transform parent, string prefix, params string[] names)
    {
        foreach (string n in names) Sprite(parent, prefix + n);
    }

    static UIGrid Grid(Transform parent, string path, float cell, bool enabled)
    {
        UIGrid g = Go(parent, path).AddComponent<UIGrid>();
        g.cellWidth = cell;
        g.enabled = enabled;
        return g;
    }

    /// <summary>A grid of five star sprites.</summary>
    public static void Stars(Transform parent, string path)
    {
        Transform grid = Go(parent, path).transform;
        grid.gameObject.AddComponent<UIGrid>();
        for (int i = 0; i < 5; i++) Sprite(grid, i.ToString());
    }

    /// <summary>A button (with its collider) whose click calls target.method(args), as the editor wires it.</summary>
    public static UIButton Button(Transform parent, string path, MonoBehaviour target, string method, params object[] args)
    {
        GameObject go = Go(parent, path);
        // Clicks need a collider; one already present is kept.
        if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>();
        // With no method there is only a UIButton, existing or new, and no click target.
        return method == null ? go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>() : Scene.Button(go, target, method, args);
    }
}
