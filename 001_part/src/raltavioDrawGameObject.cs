/*
 * Builds and switches the 3D scene objects of a player's restaurants under one persistent
 * singleton object. DrawPlayer creates a child named after the role ID, then a coroutine draws
 * each restaurant in turn: scene prefab, items, employees, customer managers and roles, waiting
 * one frame between steps. Restaurants sit under this transform as RoleID/RestaurantID_LevelNum.
 * SetActiveRestaurant turns renderers and colliders on for the chosen restaurant and off for its
 * siblings. DrawItem rebuilds furniture and swaps decorations by type. Employee models are picked
 * by profession, sex and model id, and their textures by star level.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class raltavioDrawGameObject : MonoBehaviour
{
    /// <summary>
    /// Overwritten by every Awake, so the most recently awakened instance is the one reachable
    /// here.
    /// </summary>
    public static raltavioDrawGameObject Singleton;

    /// <summary>
    /// Starts at 0 and is set to 1 only at the end of CreateAllRestaurants, so it stays 0 when the
    /// player has no restaurants.
    /// </summary>
    public float DrawProcess
    {
        get;
        private set;
    }


    /// <summary>
    /// Read by SetActiveRestaurant to decide what to hide and by InitClients to compare role IDs;
    /// replaced each time SetActiveRestaurant finishes.
    /// </summary>
    public raltavioGameObjectRestaurant CurrentRestaurant;

    /// <summary>
    /// Awake runs before Start, so CurrentRestaurant, the shared materials and the employee
    /// textures are ready before DrawPlayer runs.
    /// </summary>
    void Awake()
    {
        Singleton = this;

        CurrentRestaurant = raltavioGameGlobal.Singleton.Player.GetNowRestaurant();
        if (CurrentRestaurant == null)
        {
            Debuger.LogError("没有找到店铺");
        }

        ConstValue.matCan = Resources.Load<Material>("Decorate/bottom_green");
        ConstValue.matNotCan = Resources.Load<Material>("Decorate/bottom_red");

        // 角色服装纹理
        smrs = Resources.LoadAll<Texture>("EmployeeTextures");

        // Keeps this object and all restaurant objects drawn under it alive across scene loads,
        // which lets OnLevelWasLoaded reach the player's depot later.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Draws the local player's restaurants once, on the first frame this component is active.
        DrawPlayer(raltavioGameGlobal.Singleton.Player);
    }

    void OnLevelWasLoaded(int InLevel)
    {
        // GetHashCode on an enum gives its integer value, which is compared with the loaded level
        // index.
        if (ScenesLevel.UI.GetHashCode() == InLevel)
        {
            foreach (KeyValuePair<int, bgoDepotData> kvp in CurrentRestaurant.HostPlayer.Depot)
            {
                if (kvp.Value.IsNew)
                {
                    DecorateFillGrid.SetNew(kvp.Value.TableDataVar.TypeId);
                    // Only the first depot entry flagged IsNew is passed to SetNew on each load of
                    // that scene.
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Shows InRest and hides its sibling restaurants under the same role node. Children are
    /// matched by the number before '_' in their names, so a child named "3_2" counts as restaurant
    /// 3. Every child must have a name starting with an integer, or int.Parse throws.
    /// </summary>
    public void SetActiveRestaurant(raltavioGameObjectRestaurant InRest)
    {
        // Leaving a restaurant hides it here only when it belongs to the local player and InRest
        // has a different role; the loop below touches only children of InRest's role node.
        if (InRest.RoleID != CurrentRestaurant.RoleID && CurrentRestaurant.RoleID == raltavioGameGlobal.Singleton.Player.RoleID)
        {
            // Same name layout that DrawPlayer and DrawRestaurant create: role node, then
            // RestaurantID_LevelNum.
            Transform CurrentTf = transform.Find(CurrentRestaurant.RoleID + "/" + CurrentRestaurant.RestaurantID + "_" + CurrentRestaurant.LevelNum);
            //隐藏其它的用户
            if (CurrentTf == null)
            {
                Debuger.LogError("没找到你要隐藏的玩家");
                return;
            }

            // Passing true includes inactive children. Renderers and colliders are turned off
            // rather than deactivating the object, so scripts on the restaurant keep running while
            // it is hidden.
            Renderer[] Rears = CurrentTf.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < Rears.Length; ++i)
            {
                Rears[i].enabled = false;
            }

            Collider[] Cols = CurrentTf.GetComponentsInChildren<Collider>(true);
            for (int i = 0; i < Cols.Length; ++i)
            {
                Cols[i].enabled = false;
            }

            CurrentTf.Find("Dimianjishui").gameObject.SetActive(false);   
        }

        // Concatenating with an empty string turns the integer RoleID into the child name.
        Transform t = transform.Find(InRest.RoleID + "");
        if (t == null)
        {
            Debuger.LogError("没找到你要显示的玩家");
            return;
        }
        foreach (Transform i in t.transform)
        {
            int partName = int.Parse(i.name.Split('_')[0]);
            if (partName == InRest.RestaurantID)
            {
                Renderer[] Rears = i.GetComponentsInChildren<Renderer>(true);
                for (int j = 0; j < Rears.Length; ++j)
                {
                    Rears[j].enabled = true;
                }

                Collider[] Cols = i.GetComponentsInChildren<Collider>(true);
                for (int j = 0; j < Cols.Length; ++j)
                {
                    Cols[j].enabled = true;
                }

                // 占位符隐藏
                i.Find("Dangban/Plane").GetComponent<MeshRenderer>().enabled = false;
                // 第一次进入游戏初始化当下天气
                if (WeatherSystem.singleton != null &&WeatherSystem.singleton.currentWeather == WeatherState.Sunny)
                {
                    i.Find("Dimianjishui").gameObject.SetActive(true);
                }
            }
            else
            {
                Renderer[] Rears = i.GetComponentsInChildren<Renderer>(true);
                for (int j = 0; j < Rears.Length; ++j)
                {
                    Rears[j].enabled = false;
                }

                Collider[] Cols = i.GetComponentsInChildren<Collider>(true);
                for (int j = 0; j < Cols.Length; ++j)
                {
                    Cols[j].enabled = false;
                }
                i.Find("Dimianjishui").gameObject.SetActive(false);
            }
        }

        // Recorded on the host player before CurrentRestaurant changes, then cars are rebuilt for
        // the new restaurant's level.
        InRest.HostPlayer.NowReataurantID = InRest.RestaurantID;
        CurrentRestaurant = InRest;

        if (CarsShow.singleton != null)
            CarsShow.singleton.InitCars(CurrentRestaurant.LevelNum);
    }

    /// <summary>
    /// The later steps find the restaurant by RestaurantGoName under this transform, so
    /// DrawRestaurant must come first. Each yield waits one frame, spreading the cost over several
    /// frames. An empty list does nothing and leaves DrawProcess at 0.
    /// </summary>
    IEnumerator CreateAllRestaurants(List<raltavioGameObjectRestaurant> InRlist)
    {
        if (InRlist.Count > 0)
        {
            for (int i = 0; i < InRlist.Count; ++i)
            {
                DrawRestaurant(InRlist[i]);
                yield return 0;
                DrawItem(InRlist[i].Item, 0);
                yield return 0;
                DrawEmployees(InRlist[i]);
                yield return 0;
                InitClients(InRlist[i]);
                yield return 0;
                DrawRole(InRlist[i]);
            }
            yield return 0;
            // The first restaurant in the list becomes the visible one once all are drawn.
            SetActiveRestaurant(InRlist[0]);
            DrawProcess = 1;
        }
    }

    /// <summary>
    /// Draws one restaurant, then applies SetActiveRestaurant to the unchanged current restaurant.
    /// The new restaurant's renderers start enabled, so this call hides it again if it shares the
    /// current restaurant's role node.
    /// </summary>
    IEnumerator CreateRestaurant(raltavioGameObjectRestaurant InRest)
    {
        DrawRestaurant(InRest);
        yield return 0;
        DrawItem(InRest.Item, 0);
        yield return 0;
        DrawEmployees(InRest);
        yield return 0;
        InitClients(InRest);
        yield return 0;
        DrawRole(InRest);
        SetActiveRestaurant(CurrentRestaurant);
    }

    public void ReDrawWhenLevelUp(raltavioGameObjectRestaurant InRestaurant)
    {
        // StartCoroutine runs ReDraw up to its first yield at once, so the new level's scene
        // exists before the old one is removed.
        StartCoroutine(ReDraw(InRestaurant));
        // The old object is named with the previous level. For restaurant 5 now at level 3, this
        // destroys "5_2" under LoadRestaurants/RoleID.
        GameObject g = GameObject.Find("LoadRestaurants/").transform.FindChild(InRestaurant.RoleID.ToString()).FindChild(InRestaurant.RestaurantID + "_" + (InRestaurant.LevelNum - 1)).gameObject;
        // Immediate destruction removes the old level in this frame instead of at its end.
        DestroyImmediate(g);
        LightMapManager.singleton.LoadLightMapFromResource(InRestaurant.RestaurantID, InRestaurant.LevelNum, InRestaurant.KitchenId, InRestaurant.CashierId, InRestaurant.WallId);
    }

    /// <summary>
    /// Same step order as CreateRestaurant, but it does not change which restaurant is shown.
    /// </summary>
    public IEnumerator ReDraw(raltavioGameObjectRestaurant InRestaurant)
    {
        DrawRestaurant(InRestaurant);
        yield return 0;

        DrawItem(InRestaurant.Item, 0);

        yield return 0;
        DrawEmployees(InRestaurant);
        yield return 0;
        InitClients(InRestaurant);
        yield return 0;
        DrawRole(InRestaurant);
    }

    public void DrawPlayer(raltavioGameObjectPlayer InPlayer)
    {
        if (InPlayer == null)
        {
            Debuger.LogError("InPlayer 是空的啊！");
        }
        // DrawRestaurant looks for this role node and skips drawing when it is missing, so it must
        // exist before the coroutine starts.
        GameObject g = new GameObject(InPlayer.RoleID.ToString());
        g.transform.parent = transform;
        StartCoroutine(CreateAllRestaurants(InPlayer.GetRestaurantsList()));

    }


    public void DrawNewRestaurant(raltavioGameObjectRestaurant InRestaurant)
    {
        StartCoroutine(CreateRestaurant(InRestaurant));
    }

    /// <summary>
    /// Loads the prefab Restaurant/Scenes/{RestaurantID}_{LevelNum}, for example "2_3". It then
    /// adds the level-only prefab Restaurant/Scenes/{LevelNum} beneath it as "CommonScene". Does
    /// nothing when the role node is absent.
    /// </summary>
    public void DrawRestaurant(raltavioGameObjectRestaurant InRestaurant)
    {
        Transform tt = transform.Find(InRestaurant.RoleID.ToString());

        if (tt != null)
        {
            GameObject g = UnityEngine.Object.Instantiate(Resources.Load("Restaurant/Scenes/" + InRestaurant.RestaurantID + "_" + InRestaurant.LevelNum)) as GameObject;
            Transform t = g.transform;
            InRestaurant.SetRestaurntTf(t);
            t.name = InRestaurant.RestaurantID + "_" + InRestaurant.LevelNum;
            t.parent = tt.transform;
            t.position = Vector3.zero;

            Transform chunjieTf = (UnityEngine.Object.Instantiate(Resources.Load("Restaurant/Scenes/" + InRestaurant.LevelNum)) as GameObject).transform;
            chunjieTf.name = "CommonScene";
            chunjieTf.parent = t;
            chunjieTf.position = Vector3.zero;

            // Tells the restaurant's map that its scene objects now exist.
            InRestaurant.Map.OnRestaurantDrawFinished();
        }
    }
    /// <summary>
    /// Adds customer components to the restaurant's Clients child and an EventNpcManager to its
    /// ResNPC child. Customers are shown at once only when game time is nonzero or the current
    /// restaurant is not the local player's.
    /// </summary>
    private void InitClients(raltavioGameObjectRestaurant InRestaurant)
    {
        GameObject c = transform.Find(InRestaurant.RestaurantGoName + "/Clients").gameObject;
        GameObject NPC = transform.Find(InRestaurant.RestaurantGoName + "/ResNPC").gameObject;

        if (c != null)
        {
            InRestaurant.CusManager = c.AddComponent<CustomerManager>();
            InRestaurant.CusVisit = c.AddComponent<CustomerVisit>();
            InRestaurant.CusManager.InitGameObjResData(InRestaurant);
            InRestaurant.CusVisit.InitResData(InRestaurant);
            if (raltavioGameGlobal.Singleton.Player.GameTime != 0 || CurrentRestaurant.RoleID != raltavioGameGlobal.Singleton.Player.RoleID)
            {
                Debuger.Log("初始化顾客表现");
                InRestaurant.CusVisit.VisitShow();
            }
        }
        else
        {
            Debuger.LogError("顾客父物体是空的");
            return;
        }

        if (NPC != null)
        {
            InRestaurant.EveNpcManager = NPC.AddComponent<EventNpcManager>();
        }

    }
    private void DrawRole(raltavioGameObjectRestaurant InRestaurant)
    {
        // Both lookups give the same transform; only reg is used.
        Transform restaurantTf = transform.Find(InRestaurant.RestaurantGoName);
        Transform reg = transform.Find(InRestaurant.RestaurantGoName);
        // Expects a RoleManager on a RoleManager child of the restaurant object.
        InRestaurant.roleManager=reg.Find("RoleManager").GetComponent<RoleManager>();
        InRestaurant.roleManager.CreatRole();
    }
    /// <summary>
    /// Creates a container named after the role under the restaurant and stores it as
    /// EmployeeGameObjects before any employee is drawn. DrawEmployee parents models to it and
    /// stops if it is missing. Friend employees are added only for the local player's restaurant.
    /// </summary>
    private void DrawEmployees(raltavioGameObjectRestaurant InRestaurant)
    {
        Transform restaurantTf = transform.Find(InRestaurant.RestaurantGoName);

        GameObject employeeObj = new GameObject(InRestaurant.RoleID.ToString());
        InRestaurant.EmployeeGameObjects = employeeObj.AddComponent<EmployeeGameObjectManager>();

        employeeObj.transform.parent = restaurantTf;

        List<raltavioGameObjectEmployee> elist = InRestaurant.Employees;
        for (int i = 0; i < elist.Count; ++i)
        {
            DrawEmployee(elist[i]);
        }

        // Runs for every restaurant, before the check that limits friend employees to the local
        // player.
        InRestaurant.SC_SyncEmployeesInRestaurant();
        if (InRestaurant.RoleID != raltavioGameGlobal.Singleton.Player.RoleID)
        {
            return;
        }

        List<raltavioGameObjectFriend> flist = InRestaurant.EmployeeFriends;
        for (int i = 0; i < flist.Count; ++i)
        {
            if (RoleCustomizationNan.instance == null)
            {
                Debuger.LogError("RoleCustomizationNan 未初始化");
                return;
            }
            // FSexID 1 uses the Nan customization loader; any other value uses Nv. The model is
            // parented to the friend's host restaurant container.
            GameObject go = flist[i].FSexID == 1 ? RoleCustomizationNan.instance.LoadFBX(string.Empty, flist[i].FHeadModeID, flist[i].FBodyModeID, flist[i].HostRestaurant.EmployeeGameObjects.transform) : RoleCustomizationNv.instance.LoadFBX(string.Empty, flist[i].FHeadModeID, flist[i].FBodyModeID, flist[i].HostRestaurant.EmployeeGameObjects.transform);
            go.name = "FriendEmployee_" + flist[i].FRoleID;
            // Friend models are kept across scene loads, like this object.
            DontDestroyOnLoad(go);
            flist[i].FriendGameObjectScript = go.AddComponent<Players>();
            if (null == flist[i].HostRestaurant)
            {
                Debuger.LogError("flist[i].HostRestaurant未赋值");
                return;
            }
            flist[i].FriendGameObjectScript.HostRestaurant = flist[i].HostRestaurant;
            go.AddComponent<FriEmployee>().SetRoleID(flist[i].FRoleID);
            // Center y 1 with height 2 makes the capsule span local y from 0 to 2.
            go.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
            go.GetComponent<CapsuleCollider>().height = 2;
            go.AddComponent<SoundYouWantPlay>().youWantPalySound = flist[i].FSexID == 1 ? SoundManager.SoundEnum.boy : SoundManager.SoundEnum.girl;
        }
    }

    /// <summary>
    /// Destroys any existing model first, so calling this again replaces the employee. Only working
    /// employees get a model. Prefab names depend on profession and sex; an unmatched State keeps
    /// "1001". ModelId 1 forces "1009" and swaps in a profession-specific animator controller.
    /// </summary>
    public void DrawEmployee(raltavioGameObjectEmployee InEmployee)
    {
        string employeeObjName = "1001";//默认为男

        if (InEmployee.EmployeeScript != null)
        {
            // Destroy is deferred to the end of the frame, but the reference is cleared at once so
            // the new script can take its place.
            Destroy(InEmployee.EmployeeScript.gameObject);
            InEmployee.EmployeeScript = null;
        }

        if (InEmployee.IsWorking)
        {
            if (InEmployee.State == EEmployeeProfession.Waiter.GetHashCode())
            {
                employeeObjName = InEmployee.Data.Sex == ESex.Male ? "1001" : "1002";
            }
            else if (InEmployee.State == EEmployeeProfession.Kitchener.GetHashCode())
            {
                employeeObjName = InEmployee.Data.Sex == ESex.Male ? "1003" : "1004";
            }
            else if (InEmployee.State == EEmployeeProfession.Greeter.GetHashCode())
            {
                employeeObjName = InEmployee.Data.Sex == ESex.Male ? "1005" : "1006";
            }
            else if (InEmployee.State == EEmployeeProfession.Cashier.GetHashCode())
            {
                employeeObjName = InEmployee.Data.Sex == ESex.Male ? "1007" : "1008";
            }

            EmployeeData singleEmData = EmployeeDataManager.GetSingleton().GetData(InEmployee.EmployeeID);
            // ModelId 1 overrides the profession and sex choice above.
            if (singleEmData.ModelId == 1)
            {
                employeeObjName = "1009";
            }
            GameObject employeeObj = Instantiate(Resources.Load("Employee/" + employeeObjName)) as GameObject;
            employeeObj.name = InEmployee.EmployeeID.ToString();
            Animator animator = employeeObj.GetComponent<Animator>();
            // 特殊岗位需换模型
            if (singleEmData.ModelId == 1)
            {
                if (InEmployee.State == EEmployeeProfession.Waiter.GetHashCode())
                {
                    animator.runtimeAnimatorController = Instantiate(Resources.Load("Employee/Fuwuyuan_Nv")) as RuntimeAnimatorController;
                }
                else if (InEmployee.State == EEmployeeProfession.Kitchener.GetHashCode())
                {
                    animator.runtimeAnimatorController = Instantiate(Resources.Load("Employee/Chushi_Nv")) as RuntimeAnimatorController;
                }
                else if (InEmployee.State == EEmployeeProfession.Greeter.GetHashCode())
                {
                    animator.runtimeAnimatorController = Instantiate(Resources.Load("Employee/YinBin_Nv")) as RuntimeAnimatorController;
                }
                else if (InEmployee.State == EEmployeeProfession.Cashier.GetHashCode())
                {
                    animator.runtimeAnimatorController = Instantiate(Resources.Load("Employee/Shouyinyuan_Nv")) as RuntimeAnimatorController;
                }
            }

            // The host restaurant and its container must both exist; otherwise the method returns
            // before parenting and before adding a behaviour script.
            if (null == InEmployee.HostRestaurant)
            {
                Debuger.LogError("HostRestaurant Error");
                return;
            }

            if (null == InEmployee.HostRestaurant.EmployeeGameObjects)
            {
                Debuger.LogError("EmployeeGameObjects Error");
                return;
            }

            employeeObj.transform.parent = InEmployee.HostRestaurant.EmployeeGameObjects.transform;

            // One behaviour script per profession; a State matching none of the four gets no
            // script and EmployeeScript stays null.
            if (InEmployee.State == EEmployeeProfession.Waiter.GetHashCode())
            {
                InEmployee.EmployeeScript = employeeObj.AddComponent<Waiter>();
            }
            else if (InEmployee.State == EEmployeeProfession.Kitchener.GetHashCode())
            {
                InEmployee.EmployeeScript = employeeObj.AddComponent<Kitchener>();
            }
            else if (InEmployee.State == EEmployeeProfession.Greeter.GetHashCode())
            {
                InEmployee.EmployeeScript = employeeObj.AddComponent<Greeters>();
            }
            else if (InEmployee.State == EEmployeeProfession.Cashier.GetHashCode())
            {
                InEmployee.EmployeeScript = employeeObj.AddComponent<Cashiers>();
            }

            // Star level selects the texture; see SetEmployeeTextrue.
            SetEmployeeTextrue(employeeObj, InEmployee, InEmployee.Data.Star);
        }
    } 

    #region Draw item or decorate

    /// <summary>
    /// InDrawWho 0 draws furniture and other items, 1 draws furniture only, and any other value
    /// draws other items only. DrawFurnitures always returns true, so with 0 the &amp;&amp; never
    /// skips DrawOtherItem. The map notification and icon reset run in every case.
    /// </summary>
    public bool DrawItem(bgoItemNew InItem, int InDrawWho = 0)
    {

        raltavioGameObjectRestaurant r = InItem.HostRestaurant;
        Transform rtf = transform.Find(r.RestaurantGoName).transform;
        bool ret;

        if (InDrawWho == 0)
        {
            ret = DrawFurnitures(InItem, rtf) && DrawOtherItem(InItem, rtf);
        }
        else if (InDrawWho == 1)
        {
            ret = DrawFurnitures(InItem, rtf);
        }
        else
        {
            ret = DrawOtherItem(InItem, rtf);
        }

        r.Map.OnItemDrawFinished();

        if (null != BuildingIconTips.singleton)
        {
            BuildingIconTips.singleton.ResetAllPosition();
        }

        return ret;
    }

    bool DrawFurnitures(bgoItemNew InItem, Transform InParent)
    {
        // Each call rebuilds all furniture, so the Items container is emptied or created first.
        Transform furniturescontainer = InParent.FindChild("Items");
        if (null != furniturescontainer)
        {
            if (furniturescontainer.childCount != 0)
            {
                // DestroyImmediate removes the child at once, so childCount drops each pass and
                // the loop ends. A deferred Destroy would leave the count unchanged.
                while (furniturescontainer.childCount != 0)
                {
                    DestroyImmediate(furniturescontainer.GetChild(0).gameObject);
                }
            }
        }
        else
        {
            furniturescontainer = new GameObject("Items").transform;
            furniturescontainer.parent = InParent;
            furniturescontainer.position = Vector3.zero;
        }

        foreach (KeyValuePair<int, bgoFurnishingsData> kv in InItem.FurnishingsData)
        {
            Transform test = (Instantiate(Resources.Load("Restaurant/Furnishings/" + kv.Value.TempID)) as GameObject).transform;
            // Instances are named {key}_{TempID}, for example "12_3005" for key 12.
            test.name = kv.Key + "_" + kv.Value.TempID;
            test.parent = furniturescontainer;
            // Grid cell (x, y) is converted to a world position by the restaurant's map.
            test.position = InItem.HostRestaurant.Map.MapToWorldPosition(kv.Value.x, kv.Value.y);
            if (kv.Value.Direction == MyDirection.left)
            {
                // Only the left direction is rotated, by -90 degrees about Y; other directions
                // keep the prefab's rotation.
                test.eulerAngles = new Vector3(0, -90, 0);
            }

            MoveItem moveItem = test.GetComponent<MoveItem>();
            if (moveItem == null)
            {
                Debuger.LogError("item have not MoveItem com");
            }
            moveItem.uuid = kv.Value.ItemID;
            moveItem.itemId = (kv.Value.TempID);
            // The dictionary indexer throws if TempID has no shop entry.
            moveItem.type = ItemShopManager.GetSingleton().DecorateGoodsDir[moveItem.itemId].ShopType;
            moveItem.width = kv.Value.TableDataVar.Width;
            // The table's Length becomes MoveItem's height.
            moveItem.height = kv.Value.TableDataVar.Length;
        }

        return true;
    }

    /// <summary>
    /// Types 7 and 8 pass the item's own Position as the last argument, and other types pass
    /// RestaurantID. Only the type 7 branch of PaintDecorate reads that argument.
    /// </summary>
    bool DrawOtherItem(bgoItemNew InItem, Transform InParent)
    {
        int currentLevel = InItem.HostRestaurant.LevelNum;

        foreach (KeyValuePair<int, bgoOtherData> kvp in InItem.OtherItem)
        {
            int tempid = kvp.Value.TempID;
            int type = kvp.Value.TableDataVar.TypeId;
            if (type == 7 || type == 8)
            {
                PaintDecorate(currentLevel, tempid, type, InParent, kvp.Value.Position);
            }
            else
            {
                PaintDecorate(currentLevel, tempid, type, InParent, InItem.HostRestaurant.RestaurantID);
            }
        }
        return true;
    }

    /// <summary>
    /// Each type replaces or retextures a fixed child of the restaurant object. Types 3, 4, 6 and 8
    /// swap in a prefab loaded by level and template ID. Type 5 changes the floor texture. Type 7
    /// places a prefab at a numbered parking point. Any other type does nothing.
    /// </summary>
    void PaintDecorate(int currentLevel, int tempid, int type, Transform InParent, int CarOrBillBoardPos = 0)
    {
        if (type == 3)
        {
            Transform furniturescontainer = InParent.FindChild("Chufang");
            GameObject g = (GameObject)Resources.Load("Item/Chufang/" + currentLevel + "/" + tempid);
            GameObject go = (GameObject)Instantiate(g);
            go.name = "Chufang";
            // The new object copies the old one's parent and local transform, then the old one is
            // removed. Removing it immediately means the next lookup by this name finds the
            // replacement.
            go.transform.parent = furniturescontainer.parent;
            go.transform.localPosition = furniturescontainer.localPosition;
            go.transform.localRotation = furniturescontainer.localRotation;
            go.transform.localScale = furniturescontainer.localScale;

            GameObject old = furniturescontainer.gameObject;
            DestroyImmediate(old);
        }
        else if (type == 4)
        {
            Transform furniturescontainer = InParent.FindChild("Restaurant/Baishe/Shouyintai");
            GameObject g = (GameObject)Resources.Load("Item/Shouyingtai/" + currentLevel + "/" + tempid);
            GameObject go = (GameObject)Instantiate(g);
            go.name = "Shouyintai";
            go.transform.parent = furniturescontainer.parent;
            go.transform.localPosition = furniturescontainer.localPosition;
            go.transform.localRotation = furniturescontainer.localRotation;
            go.transform.localScale = furniturescontainer.localScale;

            GameObject old = furniturescontainer.gameObject;
            DestroyImmediate(old);
        }
        else if (type == 5)
        {
            Transform furniturescontainer = InParent.FindChild("Restaurant/Floor");
            Texture t = Resources.Load<Texture>("Item/Diban/" + tempid);
            // Unity's material property gives this renderer its own material copy, so only this
            // floor changes.
            furniturescontainer.GetComponent<MeshRenderer>().material.mainTexture = t;
        }
        else if (type == 6)
        {
            Transform furniturescontainer = InParent.FindChild("Restaurant/Wall");
            GameObject g = (GameObject)Resources.Load("Item/Qiangmian/" + currentLevel + "/" + tempid);
            if (g == null)
            {
                Debuger.LogError("加载 Item/Qiangmian/" + currentLevel + "/" + tempid + "失败");
                // The same path is loaded a second time before the method gives up.
                g = (GameObject)Resources.Load("Item/Qiangmian/" + currentLevel + "/" + tempid);
                if (g == null)
                {
                    Debuger.LogError("加载 Item/Qiangmian/" + currentLevel + "/" + tempid + "再次失败");
                    return;
                }
            }

            if (furniturescontainer == null)
            {
                Debuger.LogError("找不到墙   Restaurant/Wall");
                return;
            }

            GameObject go = (GameObject)Instantiate(g);

            if (go == null)
            {
                Debuger.LogError("实例化失败！");
                return;
            }

            go.name = "Wall";
            go.transform.parent = furniturescontainer.parent;
            // Unlike types 3 and 4, the wall's local position is reset to zero rather than copied
            // from the old wall.
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = furniturescontainer.localRotation;
            go.transform.localScale = furniturescontainer.localScale;
            // Deferred Destroy, so the old and new walls coexist until the end of the frame.
            Destroy(furniturescontainer.gameObject);
        }

        else if (type == 7)
        {

            Transform point = InParent.FindChild("Parking/Park/" + CarOrBillBoardPos);
            //清空所有子物体
            if (point.childCount > 0)
            {
                // Destroy is deferred, so childCount and the indices stay fixed during the loop
                // and every existing child is removed.
                for (int i = 0; i < point.childCount; i++)
                {
                    Destroy(point.GetChild(i).gameObject);
                }
            }

            GameObject g = (GameObject)Resources.Load("Item/HaoChe/" + tempid);
            GameObject go = (GameObject)Instantiate(g);
            // Named after the parking point, so point 2 gets "Car2".
            go.name = "Car" + CarOrBillBoardPos.ToString();
            go.transform.parent = point;
            go.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (type == 8)
        {
            Transform point = InParent.FindChild("BillBoard/Guanggao01");
            GameObject g = (GameObject)Resources.Load("Item/GuangGao/" + currentLevel + "/" + tempid);
            if (g == null)
            {
                Debug.LogError("Item/GuangGao/" + currentLevel + "/" + tempid);
            }
            GameObject go = (GameObject)Instantiate(g);
            go.name = "Guanggao01";
            go.transform.parent = point.parent;
            go.transform.localPosition = new Vector3(0, 0, 0);
            // The billboard point is replaced by the new instance at the parent's origin.
            Destroy(point.gameObject);
        }
    }
    #endregion

    /// <summary>
    /// Filled by Resources.LoadAll in Awake and indexed by star level.
    /// </summary>
    public Texture[] smrs;
    /// <summary>
    /// Employees with ModelId 1 keep their prefab textures. Waiters use index 4 + star and kitchen
    /// staff use star - 1, so star 2 gives index 6 or 1. Other professions are untouched. An index
    /// outside the loaded array throws.
    /// </summary>
    void SetEmployeeTextrue(GameObject eObj, raltavioGameObjectEmployee raltavioEmployee, int star)
    {
        EmployeeData singleEmData = EmployeeDataManager.GetSingleton().GetData(raltavioEmployee.EmployeeID);
        if (singleEmData.ModelId == 1)
        {
            return;
        }

        if (EEmployeeProfession.Waiter.GetHashCode() == raltavioEmployee.State)
        {
            if (raltavioEmployee.Data.Sex == ESex.Female)
            {
                eObj.transform.Find("Fuwuyuan_Nv_Shenti001").GetComponent<SkinnedMeshRenderer>().material.mainTexture = smrs[4 + star];
            }
            else
            {
                eObj.transform.Find("Fuwuyuan_Nan_body_Lod01").GetComponent<SkinnedMeshRenderer>().material.mainTexture = smrs[4 + star];
            }
        }
        else if (EEmployeeProfession.Kitchener.GetHashCode() == raltavioEmployee.State)
        {
            if (raltavioEmployee.Data.Sex == ESex.Female)
            {
                eObj.transform.Find("Chushi_Nv_Lod01").GetComponent<SkinnedMeshRenderer>().material.mainTexture = smrs[star - 1];
            }
            else
            {
                eObj.transform.Find("Chushi_Nan_Lod01").GetComponent<SkinnedMeshRenderer>().material.mainTexture = smrs[star - 1];
            }
        }
    }
}
