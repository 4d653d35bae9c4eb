using System.Reflection;
using UnityEngine;

/// <summary>
/// The art the draw of a restaurant loads, as the editor would have made it: the restaurant scenes, the kitchen, the
/// furnishings and the staff models, registered with Engine.SetResource before the game loads them (blank, with the
/// children and components the game's code looks up); and the few objects of the UI scene that a furnishing looks
/// up when it wakes. Positions follow the sample maps (Resources/Map/*_1.json: cell (x, y) is centred at world
/// (-x - 0.5, 0, y + 0.5)). Used by the tests and linked into the example.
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
        ConstValue.isDecorateMode = false;
        DecorateFillGrid.isInDecorateDesk = false;
        TutorialManager.isInTutorialMode = false;
        ProcessInput.isSelectFood = false;
    }

    /// <summary>
    /// The frames from the boot until the sample world is drawn: the login's steps, then a frame each for the
    /// draw's steps per restaurant (raltavioDrawGameObject.CreateAllRestaurants).
    /// </summary>
    public const int Frames = 20;

    /// <summary>
    /// Registers every prefab the draw loads for the data tables' restaurants (1-3, levels 1-3), the kitchen 3004,
    /// the furnishings 3001-3003, the staff and the guests.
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
        }
        for (int id = 3001; id <= 3003; id++)
        {
            Furnishing(id);
        }
        Staff();
        Customers();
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
        Child(root, "Clients", Vector3.zero);
        Child(root, "ResNPC", Vector3.zero);
        GameObject roles = Child(root, "RoleManager", new Vector3(-6.5f, 0, 3.5f));
        Hatches(Child(root, "Chufang", Vector3.zero));
        Child(root, "Restaurant/Baishe/Shouyintai", new Vector3(-1.5f, 0, 8.5f));
        GameObject floor = Child(root, "Restaurant/Floor", Vector3.zero);
        Child(root, "Restaurant/Wall", Vector3.zero);
        GameObject plane = Child(root, "Dangban/Plane", Vector3.zero);
        Child(root, "Dimianjishui", Vector3.zero);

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
            GameObject body = model <= 1004 ? Child(root, bodies[model - 1001], Vector3.zero) : null;
            if (model <= 1002 || model == 1009)
            {
                Child(root, "Bip01/Bip01 Prop1/Bone023/Daoju_Panzi01", Vector3.zero);
            }
            if (model == 1003 || model == 1004 || model == 1009)
            {
                Child(root, "Bip01/Bip01 Prop1/Daoju_Panzi02", Vector3.zero);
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
            Child(root, "Yusan", Vector3.zero);
            Engine.SetResource("Customer/" + model, root);
            root.AddComponent<Animator>();
        }
    }

    /// <summary>
    /// The UI scene's objects that a furnishing looks up when it wakes (MoveItem.Awake): the main camera, and
    /// UI Root/Camera/Panel/UISystem with the hidden Decorate screen (FurnitureGoods/Table with its
    /// DecorateFillGrid, MakeSure with its MakeSure). Returns UI Root.
    /// </summary>
    public static GameObject UI()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject root = new GameObject("UI Root");
        GameObject decorate = Child(root, "Camera/Panel/UISystem/Decorate", Vector3.zero);
        decorate.SetActive(false);
        Child(decorate, "FurnitureGoods/Table", Vector3.zero).AddComponent<DecorateFillGrid>();
        Child(decorate, "MakeSure", Vector3.zero).AddComponent<MakeSure>();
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

    /// <summary>
    /// The object at the path under parent (made where missing), placed at the local position.
    /// </summary>
    static GameObject Child(GameObject parent, string path, Vector3 localPosition)
    {
        Transform t = parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = t.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.parent = t;
                next.localPosition = Vector3.zero;
            }
            t = next;
        }
        t.localPosition = localPosition;
        return t.gameObject;
    }
}
