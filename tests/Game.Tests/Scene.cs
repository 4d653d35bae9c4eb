using System.Reflection;
using UnityEngine;

/// <summary>
/// The art the draw of a restaurant loads, as the editor would have made it: the restaurant scenes, the kitchen, the
/// furnishings and the staff models, registered with Engine.SetResource before the game loads them (blank, with the
/// children and components the game's code looks up); and the few objects of the UI scene that a furnishing looks
/// up when it wakes. Positions follow the sample maps (Resources/Map/*_1.json: cell (x, y) is centred at world
/// (-x - 0.5, 0, y + 0.5)). Used by the tests and linked into the example. Below, the small builders the tests
/// share: objects at paths, labels and their text, buttons, the UI scene's managers and screens.
/// </summary>
public static class Scene
{
    /// <summary>
    /// A new game (NewGame), a fresh engine and server from the world file (the sample world when null), the prefabs
    /// registered, the UI scene's objects made, booted for Frames frames: the player logged in, built and its
    /// restaurants drawn.
    /// </summary>
    public static raltavioGameObjectPlayer Start(string worldFile = null)
    {
        GameWorld.NewServer(worldFile ?? GameWorld.SampleWorld);
        return Boot();
    }

    /// <summary>Start with the sample world, its join reply changed by editJoin.</summary>
    public static raltavioGameObjectPlayer Start(System.Action<SimpleJson.JsonObject> editJoin)
    {
        GameWorld.NewServer(editJoin);
        return Boot();
    }

    static raltavioGameObjectPlayer Boot()
    {
        Register();
        UI();
        return GameWorld.Boot(Frames);
    }

    /// <summary>
    /// The game's world as a new run holds it: no player yet. raltavioGameGlobal keeps the player it built for the
    /// whole run and updates it in place at the next join, so an earlier test's player (its restaurants, staff,
    /// depot) would mix into this one.
    /// </summary>
    public static void NewGame()
    {
        typeof(raltavioGameGlobal).GetField("msSingleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The modes a new run starts out of.
        SystemDataManager.adData = null;
        ConstValue.isDecorateMode = false;
        SystemDataManager.bFriend = false;
        DecorateFillGrid.isInDecorateDesk = false;
        TutorialManager.isInTutorialMode = false;
        ProcessInput.isSelectFood = false;
        // No clock yet: an earlier run's, gone with its engine, would still take the server's time.
        TimeManager.singlenton = null;
    }

    /// <summary>
    /// The game's scenes in the build's order (Engine.Scenes): the first scene, which boots and logs in; UI
    /// (ScenesLevel.UI), the game's scene with the restaurants and screens, loaded after the join; Role, the role
    /// creation, which the login loads by name for an account without a role.
    /// </summary>
    public static readonly string[] Levels = { "Login", "UI", "Role" };

    /// <summary>
    /// The frames from the boot until the sample world is drawn: the login's steps, then a frame each for the
    /// draw's steps per restaurant (raltavioDrawGameObject.CreateAllRestaurants).
    /// </summary>
    public const int Frames = 20;

    /// <summary>
    /// Registers every prefab the draw loads for the data tables' restaurants (1-3, levels 1-3), the kitchen 3004,
    /// the till 3005, the furnishings 3001-3003, the staff, the guests and the tags of friends at work.
    /// </summary>
    public static void Register()
    {
        for (int level = 1; level <= 3; level++)
        {
            for (int id = 1; id <= 3; id++)
            {
                Restaurant(id, level);
            }
            Kitchen(level, 3004);
            Till(level, 3005);
        }
        for (int id = 3001; id <= 3003; id++)
        {
            Furnishing(id);
        }
        Staff();
        Customers();
        FriendTags();
    }

    /// <summary>
    /// "Restaurant/Scenes/&lt;id&gt;_&lt;level&gt;": the restaurant's scene with the anchors and holders the game
    /// finds by name: Cashier/0-1 and Usher/0-1 (where cashiers and greeters stand), Clients, ResNPC, RoleManager
    /// (with its behaviour), the kitchen Chufang (QuCanKou/0-1, the serving hatches), Restaurant/Baishe/Shouyintai,
    /// Restaurant/Floor, Restaurant/Wall, Dangban/Plane and Dimianjishui.
    /// </summary>
    public static GameObject Restaurant(int restaurantID, int level)
    {
        GameObject root = new GameObject(restaurantID + "_" + level);
        Child(root, "Cashier/0", new Vector3(-1.5f, 0, 9.5f));
        Child(root, "Cashier/1", new Vector3(-0.5f, 0, 9.5f));
        Child(root, "Usher/0", new Vector3(-3.5f, 0, 0.5f));
        Child(root, "Usher/1", new Vector3(-7.5f, 0, 0.5f));
        Child(root, "Clients");
        Child(root, "ResNPC");
        GameObject roles = Child(root, "RoleManager", new Vector3(-6.5f, 0, 3.5f));
        Hatches(Child(root, "Chufang"));
        Child(root, "Restaurant/Baishe/Shouyintai", new Vector3(-1.5f, 0, 8.5f));
        GameObject floor = Child(root, "Restaurant/Floor");
        Child(root, "Restaurant/Wall");
        GameObject plane = Child(root, "Dangban/Plane");
        Child(root, "Dimianjishui");

        Engine.SetResource("Restaurant/Scenes/" + restaurantID + "_" + level, root);
        roles.AddComponent<RoleManager>();
        floor.AddComponent<MeshRenderer>();
        plane.AddComponent<MeshRenderer>();
        return root;
    }

    /// <summary>
    /// "Item/Chufang/&lt;level&gt;/&lt;kitchenID&gt;": a kitchen that replaces the scene's Chufang, with its
    /// serving hatches QuCanKou/0-1.
    /// </summary>
    public static GameObject Kitchen(int level, int kitchenID)
    {
        GameObject root = new GameObject(kitchenID.ToString());
        Hatches(root);
        Engine.SetResource("Item/Chufang/" + level + "/" + kitchenID, root);
        return root;
    }

    /// <summary>
    /// "Item/Shouyingtai/&lt;level&gt;/&lt;tillID&gt;": a till that replaces the scene's Restaurant/Baishe/Shouyintai,
    /// with its hidden PayGold, the coin a payment shows.
    /// </summary>
    static void Till(int level, int tillID)
    {
        GameObject root = new GameObject(tillID.ToString());
        Child(root, "PayGold", false);
        Engine.SetResource("Item/Shouyingtai/" + level + "/" + tillID, root);
    }

    /// <summary>
    /// "Restaurant/Furnishings/&lt;tempID&gt;": the piece with its MoveItem; a table (TypeId 1) also holds one
    /// Chair/&lt;seat&gt; and Dish/&lt;seat&gt; anchor per seat, over the seat's cell (as bgoItemNew.GetSeatPos
    /// lays them out for the unturned piece).
    /// </summary>
    public static GameObject Furnishing(int tempID)
    {
        GameObject root = new GameObject(tempID.ToString());
        TableData data = TableDataManager.GetSinglenton().GetData(ItemDataManager.GetSinglenton().GetData(tempID).AttributeId);
        if (data.TypeId == 1)
        {
            int seats = data.Width == 1 ? TableData.TABLE_SEAT_NUM_TWO : TableData.TABLE_SEAT_NUM_FOUR;
            for (int i = 0; i < seats; i++)
            {
                int dx = i < 2 ? 0 : data.Width - 1;
                int dy = i % 2 == 0 ? 0 : data.Length - 1;
                Vector3 seat = new Vector3(-dx - 0.5f, 0, dy + 0.5f);
                Child(root, "Chair/" + i, seat);
                Child(root, "Dish/" + i, seat + new Vector3(0, 0.8f, 0));
            }
        }
        Engine.SetResource("Restaurant/Furnishings/" + tempID, root);
        root.AddComponent<MoveItem>();
        return root;
    }

    /// <summary>
    /// The staff models "Employee/1001"-"1009" (waiter, cook, greeter, cashier: male then female; 1009 the special
    /// model), each with its Animator and, for waiters and cooks, the skinned body whose texture the star picks and
    /// the plate prop under Bip01 (waiters Bip01/Bip01 Prop1/Bone023/Daoju_Panzi01, cooks Bip01/Bip01
    /// Prop1/Daoju_Panzi02; 1009 both); and the ten textures of "EmployeeTextures" (cooks' stars 1-5, then waiters' stars 1-5).
    /// </summary>
    public static void Staff()
    {
        string[] bodies = { "Fuwuyuan_Nan_body_Lod01", "Fuwuyuan_Nv_Shenti001", "Chushi_Nan_Lod01", "Chushi_Nv_Lod01" };
        for (int model = 1001; model <= 1009; model++)
        {
            GameObject root = new GameObject(model.ToString());
            GameObject body = model <= 1004 ? Child(root, bodies[model - 1001]) : null;
            if (model <= 1002 || model == 1009)
            {
                Child(root, "Bip01/Bip01 Prop1/Bone023/Daoju_Panzi01");
            }
            if (model == 1003 || model == 1004 || model == 1009)
            {
                Child(root, "Bip01/Bip01 Prop1/Daoju_Panzi02");
            }
            Engine.SetResource("Employee/" + model, root);
            root.AddComponent<Animator>();
            if (body != null)
            {
                body.AddComponent<SkinnedMeshRenderer>();
            }
        }
        for (int star = 1; star <= 5; star++)
        {
            BlankTexture("EmployeeTextures/Chushi_" + star);
        }
        for (int star = 1; star <= 5; star++)
        {
            BlankTexture("EmployeeTextures/Fuwuyuan_" + star);
        }
    }

    /// <summary>
    /// The guest models "Customer/1"-"6", each with its Animator and its folded umbrella Yusan.
    /// </summary>
    public static void Customers()
    {
        for (int model = 1; model <= 6; model++)
        {
            GameObject root = new GameObject(model.ToString());
            Child(root, "Yusan");
            Engine.SetResource("Customer/" + model, root);
            root.AddComponent<Animator>();
        }
    }

    /// <summary>
    /// The friend at work's tags, which go under UISystem/Communication: "Communication/FriendName" (the name over his
    /// head, its Label) and "Communication/FriEmpInfo" (his card: Head, Label_Name, Label_RestName, the level's
    /// Star/1-5, Button_Visit and the BG that closes it).
    /// </summary>
    static void FriendTags()
    {
        GameObject info = new GameObject("FriEmpInfo");
        Engine.SetResource("Communication/FriEmpInfo", info);
        Child(info, "Head").AddComponent<UISprite>();
        Label(info, "Label_Name");
        Label(info, "Label_RestName");
        Stars(info, "Star");
        Child(info, "Button_Visit");
        Child(info, "BG");
        GameObject tag = new GameObject("FriendName");
        Engine.SetResource("Communication/FriendName", tag);
        Label(tag, "Label");
    }

    /// <summary>
    /// The UI scene's objects that a furnishing looks up when it wakes (MoveItem.Awake): the main camera, and
    /// UI Root/Camera/Panel/UISystem with the hidden Decorate screen (FurnitureGoods/Table with its
    /// DecorateFillGrid, MakeSure with its MakeSure). What a friend at work's tags need (FriEmployee): the UI camera
    /// UI Root/Camera and UISystem/Communication. And the managers the game reads in the scene named UI (they
    /// read the joined player and its advert record): in UI Root/Managers the panel manager (its main UI
    /// Camera/Panel/MainUI), the building icons with their buildings' paths under the drawn restaurant (no gossip
    /// building) and the advert manager (CustomerManager reads whether an advert runs), with its hidden flag
    /// UISystem/AdFlag (the Damuzhi animator) and its four slots UISystem/AdSlots/1-4. UI Root is built hidden and
    /// wakes when that scene is loaded. Returns UI Root.
    /// </summary>
    public static GameObject UI()
    {
        NewCamera("Main Camera", "MainCamera");
        GameObject root = new GameObject("UI Root");
        root.SetActive(false);
        GameObject camera = Child(root, "Camera");
        camera.tag = "UICamera";
        camera.AddComponent<Camera>();
        GameObject system = Child(root, "Camera/Panel/UISystem");
        Child(system, "Communication");
        GameObject decorate = Child(system, "Decorate");
        decorate.SetActive(false);
        Child(decorate, "FurnitureGoods/Table").AddComponent<DecorateFillGrid>();
        Child(decorate, "MakeSure").AddComponent<MakeSure>();

        GameObject managers = Child(root, "Managers");
        Panels(managers, Child(root, "Camera/Panel/MainUI"));
        BuildingIconTips icons = managers.AddComponent<BuildingIconTips>();
        icons.tipPrefab = new GameObject("BuildingTip");
        icons.tipPrefab.SetActive(false);
        string buildings = "CommonScene/jianzhuwu/Jianzhu/";
        icons.buildingPaths = new[] { "", buildings + "Guanggaopai", buildings + "Bisai", buildings + "Jianzhu_Zhahuodian", buildings + "Jiuba", "ResNPC/ShopMarkNPC" };
        AdvertisementManager ads = managers.AddComponent<AdvertisementManager>();
        ads.AdUIFlag = Child(system, "AdFlag", false);
        Child(ads.AdUIFlag, "Damuzhi").AddComponent<Animator>();
        ads.adUI = Child(system, "AdSlots", false);
        for (int i = 1; i <= 4; i++)
        {
            Child(ads.adUI, i.ToString());
        }
        new GameObject("UI Scene").AddComponent<SceneContent>().Hold("UI", root);
        return root;
    }

    static void Hatches(GameObject kitchen)
    {
        Child(kitchen, "QuCanKou/0", new Vector3(-12.5f, 1, 7));
        Child(kitchen, "QuCanKou/1", new Vector3(-13.5f, 1, 7));
    }

    static void BlankTexture(string path)
    {
        // A blank texture (the stand-in's placeholder), kept under its path so that LoadAll finds it.
        Engine.SetResource(path, Resources.Load<Texture>(path));
    }

    // The small builders the tests share for the objects an editor would have made.

    /// <summary>
    /// The object at the path under parent (a new root object when parent is null), made where missing; hidden when
    /// active is false (an object found is left as it is otherwise).
    /// </summary>
    public static GameObject Child(GameObject parent, string path, bool active = true)
    {
        Transform t = parent == null ? null : parent.transform;
        foreach (string name in path.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            Transform next = t == null ? null : t.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.parent = t;
            }
            t = next;
        }
        if (!active)
        {
            t.gameObject.SetActive(false);
        }
        return t.gameObject;
    }

    public static Transform Child(Transform parent, string path, bool active = true)
    {
        return Child(parent == null ? null : parent.gameObject, path, active).transform;
    }

    /// <summary>The object at the path under parent (made where missing), placed at the local position.</summary>
    public static GameObject Child(GameObject parent, string path, Vector3 localPosition)
    {
        GameObject go = Child(parent, path);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static UILabel Label(GameObject parent, string path)
    {
        return Child(parent, path).AddComponent<UILabel>();
    }

    public static UILabel Label(Transform parent, string path)
    {
        return Label(parent.gameObject, path);
    }

    /// <summary>The text of the label at the path under the object (its own without a path).</summary>
    public static string Text(Component c, string path = null)
    {
        return (path == null ? c.transform : c.transform.Find(path)).GetComponent<UILabel>().text;
    }

    public static string Text(GameObject go, string path = null)
    {
        return Text(go.transform, path);
    }

    /// <summary>The names of t's children, in order.</summary>
    public static string[] Names(Transform t)
    {
        string[] names = new string[t.childCount];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = t.GetChild(i).name;
        }
        return names;
    }

    /// <summary>The object's button (made if missing), whose click calls target.method(args), as the editor wires
    /// NGUI buttons.</summary>
    public static UIButton Button(GameObject go, MonoBehaviour target, string method, params object[] args)
    {
        UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
        EventDelegate call = new EventDelegate(target, method);
        for (int i = 0; i < args.Length; i++)
        {
            call.parameters[i].value = args[i];
        }
        button.onClick.Add(call);
        return button;
    }

    public static UIButton Button(Transform t, MonoBehaviour target, string method, params object[] args)
    {
        return Button(t.gameObject, target, method, args);
    }

    /// <summary>Under parent, the holder at path with five stars "1"-"5" (a rating's sprites). Returns the holder.</summary>
    public static GameObject Stars(GameObject parent, string path)
    {
        GameObject stars = Child(parent, path);
        for (int i = 1; i <= 5; i++)
        {
            Child(stars, i.ToString());
        }
        return stars;
    }

    /// <summary>A camera object with the tag the game finds it by ("MainCamera", "UICamera").</summary>
    public static GameObject NewCamera(string name, string tag)
    {
        GameObject camera = new GameObject(name);
        camera.tag = tag;
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>The UI scene's panel manager: GUIManager on ui, its main UI ui/MainUI (or mainUI when given).</summary>
    public static GUIManager Panels(GameObject ui, GameObject mainUI = null)
    {
        GUIManager gui = ui.AddComponent<GUIManager>();
        gui.MainUIGo = mainUI ?? Child(ui, "MainUI");
        return gui;
    }

    /// <summary>
    /// The UI scene's message boxes, hidden: MessageBox on ui/MessageBox, the dialog box ui/DialogBox with its Label,
    /// the buy box ui/PropBuy with its LabelProperty (TotalCost, Num, Name) and SpriteProperty (Sprite, Gold).
    /// Returns the dialog box.
    /// </summary>
    public static GameObject Boxes(GameObject ui)
    {
        GameObject boxes = Child(ui, "MessageBox", false);
        MessageBox box = boxes.AddComponent<MessageBox>();
        GameObject dialog = Child(ui, "DialogBox", false);
        Label(dialog, "Label");
        box.dialogBox = dialog.AddComponent<DialogBox>();
        GameObject buy = Child(ui, "PropBuy", false);
        foreach (string name in new[] { "TotalCost", "Num", "Name" })
        {
            Label(buy, "LabelProperty/" + name);
        }
        Child(buy, "SpriteProperty/Sprite").AddComponent<UISprite>();
        Child(buy, "SpriteProperty/Gold").AddComponent<UISprite>();
        box.propBuy = buy.AddComponent<PropBuyBox>();
        boxes.SetActive(true);
        return dialog;
    }

    /// <summary>
    /// The UI scene's clock: TimeManager on host with its date and time labels Month, Day, Hour and Minute (under
    /// labels, else under host), and the gossip and weather it drives.
    /// </summary>
    public static TimeManager Clock(GameObject host, GameObject labels = null)
    {
        TimeManager time = host.AddComponent<TimeManager>();
        labels = labels ?? host;
        time.g_month = Label(labels, "Month").gameObject;
        time.g_day = Label(labels, "Day").gameObject;
        time.g_hour = Label(labels, "Hour").gameObject;
        time.g_minite = Label(labels, "Minute").gameObject;
        host.AddComponent<GossipManager>();
        host.AddComponent<WeatherSystem>();
        return time;
    }

    /// <summary>
    /// The UI scene's managers and common screens, on UI Root (made if missing): in the Managers object, hidden while
    /// it is built, the panel manager (its main UI Camera/Panel/MainUI) and the building icons (the scene's), the clock
    /// and the recharge manager; in Camera/Panel/UISystem the message boxes (the buy box with its buttons) and the recharge
    /// screen. Returns UISystem.
    /// </summary>
    public static Transform CommonScreens()
    {
        GameObject uiRoot = GameObject.Find("UI Root") ?? new GameObject("UI Root");
        GameObject system = Child(uiRoot, "Camera/Panel/UISystem");
        GameObject managers = Child(uiRoot, "Managers", false);
        GUIManager gui = managers.GetComponent<GUIManager>() ?? Panels(managers, Child(uiRoot, "Camera/Panel/MainUI"));
        BuildingIconTips icons = managers.GetComponent<BuildingIconTips>() ?? managers.AddComponent<BuildingIconTips>();
        if (icons.tipPrefab == null)
        {
            icons.tipPrefab = new GameObject("BuildingTip");
            icons.tipPrefab.SetActive(false);
        }
        Boxes(system);
        PropBuyBox buy = system.transform.Find("PropBuy").GetComponent<PropBuyBox>();
        foreach (string click in new[] { "Add", "Subtract", "Buy", "Cancel" })
        {
            Button(Child(buy.gameObject, click), buy, click);
        }
        Clock(managers, gui.MainUIGo);
        Child(system, "RechargeAndVip", false);
        managers.AddComponent<RechargeAndVipManager>();
        managers.SetActive(true);
        return system.transform;
    }

    /// <summary>A building of the drawn restaurant (CommonScene/jianzhuwu/Jianzhu/&lt;name&gt;), made where missing.</summary>
    public static Transform Building(string name)
    {
        Transform rest = GameObject.Find(raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantGoName).transform;
        return Child(rest, "CommonScene/jianzhuwu/Jianzhu/" + name);
    }

    /// <summary>
    /// The role's asset bundles as RoleCustomizationNan reads them ("&lt;prefix&gt;&lt;part&gt;.unity3d/..."): the
    /// skeleton characterbase (its animator, skinned mesh and the bones Bip01/Bip01_Prop1) and, for each part (hair,
    /// face, body), its skinned mesh and bone names.
    /// </summary>
    public static void RoleBundles(string prefix, params string[] parts)
    {
        GameObject skeleton = new GameObject("characterbase");
        Child(skeleton, "Bip01/Bip01_Prop1");
        Engine.SetResource(prefix + "characterbase.unity3d/characterbase", skeleton);
        skeleton.AddComponent<Animator>();
        skeleton.AddComponent<SkinnedMeshRenderer>();
        foreach (string part in parts)
        {
            GameObject mesh = new GameObject("rendererobject");
            Engine.SetResource(prefix + part + ".unity3d/rendererobject", mesh);
            mesh.AddComponent<SkinnedMeshRenderer>();
            Engine.SetResource(prefix + part + ".unity3d/bonenames", new StringHolder { content = new[] { "Bip01" } });
        }
    }

    /// <summary>
    /// The role builders the first scene holds, which load their bundles during the login: RoleCustomizationNan and
    /// RoleCustomizationNv, each with every hair, face and body part's bundle.
    /// </summary>
    public static void RoleBuilders()
    {
        foreach (string prefix in new[] { "zhujue_nan_", "zhujue_nv_" })
        {
            RoleBundles(prefix, "toufa", "toufa001", "toufa002", "toufa003", "toufa004", "lian", "shenti", "shenti01", "shenti02", "shenti03", "shenti04", "shenti05");
        }
        new GameObject("RoleCustomizationNan").AddComponent<RoleCustomizationNan>();
        new GameObject("RoleCustomizationNv").AddComponent<RoleCustomizationNv>();
    }
}

/// <summary>
/// The engine's part of loading a scene, played by the host: the objects a scene holds (built hidden beforehand) wake
/// when the scene of that name is loaded.
/// </summary>
class SceneContent : MonoBehaviour
{
    string scene;
    GameObject content;

    public void Hold(string sceneName, GameObject hidden)
    {
        scene = sceneName;
        content = hidden;
    }

    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == scene && content != null)
        {
            content.SetActive(true);
        }
    }
}
