/*
 * Holds one restaurant's server-synced fields, its cookbooks keyed by id, its layout map and item
 * object, and scene managers assigned from outside. SC_SyncRestaurant applies a server row and
 * creates the map and item on first use, while SC_SyncCookbook upserts cookbooks. The cookbook
 * views are rebuilt from Cookbooks on every read: on the table, below it, developable,
 * strengthenable and in progress. Level caps come from RestaurantLevelDataManager by LevelNum, and
 * a handler registered in the constructor reacts to LevelNum changes. The employee list is cached
 * and taken from the owning player.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// 游戏中用到的餐厅的GameObject.
/// </summary>
public class raltavioGameObjectRestaurant : raltavioGameObjectBase
{
    /// <summary>
    /// Scene name in the form RoleID/RestaurantID_LevelNum; it is rebuilt whenever LevelNum
    /// changes.
    /// </summary>
    private string restaurantGoName;
    private Transform restaurantTf;
    /// <summary>
    /// Created by the first SC_SyncRestaurant and replaced by UpdateMapWhenRestaurantLevelChange.
    /// </summary>
    private raltavioGameObjectMap map;
    /// <summary>
    /// Created once by the first SC_SyncRestaurant and reused afterwards.
    /// </summary>
    private bgoItemNew item;

    /// <summary>
    /// 创建一个餐厅的GameObject.
    /// </summary>
    /// <param name="InPlayer">餐厅所属玩家的GameObject</param>
    public raltavioGameObjectRestaurant(raltavioGameObjectPlayer InPlayer)
    {
        this.HostPlayer = InPlayer;

        // Created here, so SC_SyncCookbook and every cookbook view can use it without a null
        // check.
        Cookbooks = new Dictionary<int, raltavioGameObjectCookbook>();

        // Registers the level handler for this instance; the finalizer removes it again.
        this.RegisterPropertyChanged("LevelNum", _UpdateLevelNum_WhenItChanged);

        this.LockStrengthen = false;
        this.LockDevelop = false;
    }

    ~raltavioGameObjectRestaurant()
    {
        // Runs only when the garbage collector finalizes the object, so the handler stays
        // registered until then.
        this.UnRegisterPropertyChanged(this._UpdateLevelNum_WhenItChanged);
    }

    /// <summary>
    /// 当等级发生变化时有些进行相应的处理.
    /// </summary>
    /// <param name="InGameObject">进行修改的GameObject</param>
    /// <param name="InPropertyName">修改的变量的名称</param>
    /// <param name="InValue">修改后的变量值</param>
    /// <param name="InOldValue">修改前的变量值</param>
    private void _UpdateLevelNum_WhenItChanged(
        raltavioGameObjectBase InGameObject,
        string InPropertyName,
        object InValue,
        object InOldValue)
    {
        // Raises LevelData after a level change so listeners can read the row for the new level.
        this.OnPropertyChanged("LevelData", this.LevelData);
        // For example, RoleID 12, RestaurantID 3 and LevelNum 4 give "12/3_4".
        this.restaurantGoName = "" + this.RoleID + "/" + this.RestaurantID + "_" + this.LevelNum;
    }

    /// <summary>
    /// 餐厅所属玩家的GameObject.
    /// </summary>
    public raltavioGameObjectPlayer HostPlayer { get; private set; }

    /// <summary>
    /// 所属角色Id.
    /// </summary>
    [NetSync((int)ERestaurnat.Owner)]
    public int RoleID { get; private set; }

    /// <summary>
    /// 餐馆Id.
    /// </summary>
    [NetSync((int)ERestaurnat.ResID)]
    public int RestaurantID { get; private set; }

    /// <summary>
    /// 餐馆名称.
    /// </summary>
    [NetSync((int)ERestaurnat.Name)]
    public string RestaurantName { get; private set; }

    /// <summary>
    /// 餐馆订单数.
    /// </summary>
    [NetSync((int)ERestaurnat.Order)]
    public int OrderNum { get; private set; }

    /// <summary>
    /// 餐馆等级.
    /// </summary>
    [NetSync((int)ERestaurnat.Level)]
    public int LevelNum { get; private set; }

    /// <summary>
    /// 设施列表.
    /// </summary>
    [NetSync((int)ERestaurnat.Facilities)]
    public string FacilitiesList { get; private set; }

    /// <summary>
    /// 餐馆公告.
    /// </summary>
    [NetSync((int)ERestaurnat.Notice)]
    public string Notice { get; private set; }

    /// <summary>
    /// 布局列表.
    /// </summary>
    [NetSync((int)ERestaurnat.MapList)]
    public string MapList { get; private set; }

    /// <summary>
    /// 配送车列表.
    /// </summary>
    [NetSync((int)ERestaurnat.CarList)]
    public string CarList { get; private set; }

    /// <summary>
    /// 餐馆状态.
    /// </summary>
    [NetSync((int)ERestaurnat.State)]
    public int State { get; private set; }

    /// <summary>
    /// 结业时间.
    /// </summary>
    [NetSync((int)ERestaurnat.RestTime)]
    public int RestTime { get; private set; }

    /// <summary>
    /// 客户收入.
    /// </summary>
    [NetSync((int)ERestaurnat.CustomProfit)]
    public int CustomProfit { get; private set; }

    /// <summary>
    /// 餐馆的服务人数
    /// </summary>
    [NetSync((int)ERestaurnat.ServerNum)]
    public int ServerNum { get; private set; }

    /// <summary>
    /// These ids are set from outside; this class only stores them.
    /// </summary>
    public int KitchenId { get; set; }

    public int CashierId { get; set; }

    public int FloorId { get; set; }

    public int WallId { get; set; }

    public int BillboardId { get; set; }

    public int BiHuaId { get; set; }

    /// <summary>
    /// 餐馆的Gameobject管理器
    /// </summary>
    public EmployeeGameObjectManager EmployeeGameObjects { get; set; }

    //客人管理器
    public CustomerManager CusManager { get; set; }

    public RoleManager roleManager { get; set; }
    /// <summary>
    /// 天降奖励管理器
    /// </summary>
    public EventNpcManager EveNpcManager { get; set; }

    //菜的探访管理器
    public CustomerVisit CusVisit { get; set; }
    /// <summary>
    /// 餐厅在场景中的名称.
    /// </summary>
    public string RestaurantGoName { get { return restaurantGoName; } }

    /// <summary>
    /// 餐厅在场景中的 transform
    /// </summary>
    public Transform RestaurantTransform { get { return restaurantTf; } }

    /// <summary>
    /// Stores the scene transform that RestaurantTransform returns.
    /// </summary>
    public void SetRestaurntTf(Transform InTf)
    {
        restaurantTf = InTf;
    }
    /// <summary>
    /// Forwards to EmployeeGameObjects; without it the menu is dropped and an error is logged.
    /// </summary>
    public void AddMenu(Menu InMenu)
    {
        if (EmployeeGameObjects != null)
        {
            EmployeeGameObjects.AddMenu(InMenu);
        }
        else
        {
            Debuger.LogError("餐厅居然没有EmployeeGameObjects");
        }
    }
    /// <summary>
    /// Does nothing while EmployeeGameObjects is null.
    /// </summary>
    public void SetEmployeeActive(bool active)
    {
        if (EmployeeGameObjects != null)
        {
            EmployeeGameObjects.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// 餐馆的等级信息.
    /// </summary>
    public RestaurantLevelData LevelData
    {
        // Looked up on every read, so it follows LevelNum at once; null when the level has no row.
        get { return RestaurantLevelDataManager.GetSingleton().GetData(LevelNum); }
    }

    /// <summary>
    /// 得到最大的服务员数.
    /// </summary>
    public int MaxWaiter
    {
        // Unlike LevelData, these caps read a field of the row directly, so they need a row for
        // the current LevelNum.
        get { return RestaurantLevelDataManager.GetSingleton().GetData(LevelNum).WaiterMax; }
    }

    /// <summary>
    /// 得到最大的厨师数.
    /// </summary>
    public int MaxKitchener
    {
        get { return RestaurantLevelDataManager.GetSingleton().GetData(LevelNum).CookerMax; }
    }

    /// <summary>
    /// 得到最大的收银员数.
    /// </summary>
    public int MaxCashier
    {
        get { return RestaurantLevelDataManager.GetSingleton().GetData(LevelNum).CashierMax; }
    }

    /// <summary>
    /// 得到最大的迎宾员数.
    /// </summary>
    public int MaxGreeter
    {
        get { return RestaurantLevelDataManager.GetSingleton().GetData(LevelNum).GreeterMax; }
    }

    /// <summary>
    /// 得到最大的店员数
    /// </summary>
    public int MaxEmployee
    {
        get { return RestaurantLevelDataManager.GetSingleton().GetData(LevelNum).EmployeeMax; }
    }

    //得到餐厅员工的最大数量
    public int GetMaxEmployeeByProfession(EEmployeeProfession InProfession)
    {
        // Any profession other than the four checked returns 0.
        int num = 0;
        if (InProfession == EEmployeeProfession.Waiter)
        {
            num = MaxWaiter;
        }
        if (InProfession == EEmployeeProfession.Kitchener)
        {
            num = MaxKitchener;
        }
        if (InProfession == EEmployeeProfession.Cashier)
        {
            num = MaxCashier;
        }
        if (InProfession == EEmployeeProfession.Greeter)
        {
            num = MaxGreeter;
        }
        return num;
    }
    /// <summary>
    /// 当前的餐厅布局.
    /// </summary>
    public raltavioGameObjectMap Map
    {
        get { return map; }
    }

    /// <summary>
    /// 进行餐厅升级时更新餐厅地图.
    /// </summary>
    /// <returns>新的地图.</returns>
    public raltavioGameObjectMap UpdateMapWhenRestaurantLevelChange()
    {
        // Replaces the map with a new one built from this restaurant; references to the old map
        // are not updated.
        map = null;
        map = new raltavioGameObjectMap(this);
        return map;
    }
    //菜
    public bgoItemNew Item
    {
        get { return item; }
    }
    // 餐厅所拥有的菜谱.
    public Dictionary<int, raltavioGameObjectCookbook> Cookbooks { get; private set; }

    List<raltavioGameObjectFriend> m_EmployeeFriends;
    /// <summary>
    /// 雇佣的店员好友列表
    /// </summary>
    public List<raltavioGameObjectFriend> EmployeeFriends
    {
        get
        {
            if (null == m_EmployeeFriends)
            {
                // Fetched once from the global singleton by RestaurantID and then cached, so later
                // friend changes do not reach this property.
                m_EmployeeFriends = raltavioGameGlobal.Singleton.GetFriendEmployeeByRestaurantID(this.RestaurantID);
            }
            return m_EmployeeFriends;
        }
        private set
        {
        }
    }

    List<raltavioGameObjectEmployee> m_Employees;
    /// <summary>
    /// 雇佣的店员列表
    /// </summary>
    public List<raltavioGameObjectEmployee> Employees
    {
        get
        {
            if (null == m_Employees)
            {
                // The first read finds the player by RoleID through the global singleton and
                // filters that player's employees by RestaurantID; SC_SyncEmployeesInRestaurant
                // refreshes the cache.
                m_Employees = raltavioGameGlobal.Singleton.GetPlayerByRoleID(RoleID).GetEmployeeByRestaurant(this.RestaurantID);
            }
            return m_Employees;
        }
        private set
        {
        }
    }

    /// <summary>
    /// 根据员工的职位筛选员工.
    /// </summary>
    /// <param name="InProfession">员工的职位.</param>
    /// <returns>Employees.</returns>
    public List<raltavioGameObjectEmployee> GetEmployeeByProfession(EEmployeeProfession InProfession)
    {
        // Filters the cached Employees list, so the result is only as current as that cache.
        List<raltavioGameObjectEmployee> VTempEmployees = new List<raltavioGameObjectEmployee>();
        for (int i = 0; i < Employees.Count; i++)
        {
            if (Employees[i].State == InProfession.GetHashCode())
            {
                VTempEmployees.Add(Employees[i]);
            }
        }
        return VTempEmployees;
    }

    /// <summary>
    /// 根据员工的职位筛选员工.
    /// </summary>
    /// <param name="InProfession">员工的职位.</param>
    /// <returns>Employees</returns>
    public List<Person> GetEmployeeScriptByProfession(EEmployeeProfession InProfession)
    {
        List<Person> VTempEmployees = new List<Person>();
        for (int i = 0; i < Employees.Count; i++)
        {
            if (Employees[i].State == InProfession.GetHashCode())
            {
                // Collects each matching employee's EmployeeScript instead of the data object.
                VTempEmployees.Add(Employees[i].EmployeeScript);
            }
        }
        return VTempEmployees;
    }
    /// <summary>
    /// 餐厅内的菜谱强化锁定状态.
    /// </summary>
    public bool LockStrengthen
    {
        get
        {
            // True only when every cookbook in CookbooksDown and CookbooksUp returns Success from
            // CanStrengthen. The first failure returns false, and two empty lists give true.
            foreach (var kvp in this.CookbooksDown)
            {
                if (kvp.CanStrengthen() != ECanDoReasons.Success)
                {
                    return false;
                }
            }
            foreach (var kvp in this.CookbooksUp)
            {
                if (kvp.CanStrengthen() != ECanDoReasons.Success)
                {
                    return false;
                }
            }
            return true;

        }
        set
        {
        }
    }

    /// <summary>
    /// 餐厅内的菜谱培训锁定状态.
    /// </summary>
    public bool LockDevelop
    {
        get
        {
            // Same rule as LockStrengthen, but tested with CanDevelop.
            foreach (var kvp in this.CookbooksDown)
            {
                if (kvp.CanDevelop() != ECanDoReasons.Success)
                {
                    return false;
                }
            }
            foreach (var kvp in this.CookbooksUp)
            {
                if (kvp.CanDevelop() != ECanDoReasons.Success)
                {
                    return false;
                }
            }
            return true;
        }
        set
        {
        }
    }

    /// <summary>
    /// 所有在桌子上的菜谱.
    /// </summary>
    public List<raltavioGameObjectCookbook> CookbooksUp
    {
        get
        {
            // A new list is built from Cookbooks where IsUp is set, so each read allocates and
            // reflects the current state.
            var container = new List<raltavioGameObjectCookbook>();
            foreach (KeyValuePair<int, raltavioGameObjectCookbook> kvp in Cookbooks)
            {
                if (kvp.Value.IsUp)
                    container.Add(kvp.Value);
            }
            return container;
        }
    }

    /// <summary>
    /// 所有在桌面低下的菜谱.
    /// </summary>
    public List<raltavioGameObjectCookbook> CookbooksDown
    {
        get
        {
            List<raltavioGameObjectCookbook> container = new List<raltavioGameObjectCookbook>();
            foreach (KeyValuePair<int, raltavioGameObjectCookbook> kvp in Cookbooks)
            {
                // Both conditions must hold: Direct is 0 and State is 2 or 3.
                if (kvp.Value.Direct == 0)
                {
                    if (kvp.Value.State == 3 || kvp.Value.State == 2)
                    {
                        container.Add(kvp.Value);
                    }
                }
            }
            return container;
        }
    }

    /// <summary>
    /// 所有可以培训的菜谱.
    /// </summary>
    public List<raltavioGameObjectCookbook> CanCookbookDevelop
    {
        get
        {
            List<raltavioGameObjectCookbook> container = new List<raltavioGameObjectCookbook>();
            foreach (KeyValuePair<int, raltavioGameObjectCookbook> kvp in Cookbooks)
            {
                // Keeps cookbooks whose State is 0 or 1.
                if (kvp.Value.State == 0 || kvp.Value.State == 1)
                {
                    container.Add(kvp.Value);
                }
            }
            return container;
        }
    }

    /// <summary>
    /// 所有可以强化的菜谱.
    /// </summary>
    public List<raltavioGameObjectCookbook> CanCookbookStrenth
    {
        get
        {
            List<raltavioGameObjectCookbook> container = new List<raltavioGameObjectCookbook>();
            foreach (KeyValuePair<int, raltavioGameObjectCookbook> kvp in Cookbooks)
            {
                // State 2 or 3 without the Direct check, so every CookbooksDown entry is also
                // listed here.
                if (kvp.Value.State == 3 || kvp.Value.State == 2)
                {
                    container.Add(kvp.Value);
                }
            }
            return container;
        }
    }
    //可以购买的菜谱道具
    public List<ItemShop> CanCookbookBuy
    {
        get
        {
            List<ItemShop> container = new List<ItemShop>();
            // The Production filter uses the player's current restaurant id from the global
            // singleton, not this restaurant's RestaurantID.
            int reData = raltavioGameGlobal.Singleton.Player.NowReataurantID;
            foreach (KeyValuePair<int, ItemShop> kvp in ItemShopManager.GetSingleton().DecorateGoodsDir)
            {
                // Keeps shop goods with BuyType 4 whose key is not already a cookbook id in this
                // restaurant.
                if (kvp.Value.BuyType == 4 && !Cookbooks.ContainsKey(kvp.Key) && kvp.Value.Production == reData)
                {
                    container.Add(kvp.Value);
                }
            }
            return container;
        }
    }

    /// <summary>
    /// 所有正在强化的菜谱.
    /// </summary>
    public List<raltavioGameObjectCookbook> CookbooksStrengthen
    {
        get
        {
            var container = new List<raltavioGameObjectCookbook>();
            foreach (var kvp in Cookbooks)
            {
                // Selects cookbooks in the intensify cook state; IsStrengthenMax counts this list.
                if (kvp.Value.CookState == CookBookDao.CookType.intensify)
                {
                    container.Add(kvp.Value);
                }
            }
            return container;
        }
    }
    /// <summary>
    /// 所有正在培训的菜谱.
    /// </summary>
    public List<raltavioGameObjectCookbook> CookbooksDeveloping
    {
        get
        {
            List<raltavioGameObjectCookbook> container = new List<raltavioGameObjectCookbook>();
            foreach (KeyValuePair<int, raltavioGameObjectCookbook> kvp in Cookbooks)
            {
                // Selects cookbooks in the develop cook state; IsDevelopMax counts this list.
                if (kvp.Value.CookState == CookBookDao.CookType.develop)
                {
                    container.Add(kvp.Value);
                }
            }
            return container;
        }
    }

    /// <summary>
    /// 随机产生一个桌面的菜谱.
    /// </summary>
    /// <returns>菜谱数据类型.</returns>
    public ItemData CookbookUpRandom()
    {
        if (CookbooksUp.Count == 0)
            return null;
        // CookbooksUp is rebuilt on each access, and the integer Random.Range excludes its upper
        // bound, so with 3 cookbooks the index is 0, 1 or 2.
        int num = UnityEngine.Random.Range(0, CookbooksUp.Count);
        if (CookbooksUp[num] != null)
            return CookbooksUp[num].ItemData;
        return null;
    }

    /// <summary>
    /// 随机产生一个桌面下的菜谱.
    /// </summary>
    /// <returns>菜谱数据类型.</returns>
    public ItemData CookbookDonwRandom()
    {
        List<raltavioGameObjectCookbook> container = new List<raltavioGameObjectCookbook>();
        foreach (KeyValuePair<int, raltavioGameObjectCookbook> kvp in Cookbooks)
        {
            // Only Direct 0 is checked here, without the State filter that CookbooksDown adds.
            if (kvp.Value.Direct == 0)
            {
                container.Add(kvp.Value);
            }
        }
        // With no such cookbook, a random buyable cookbook item is used instead; the result is
        // null when nothing is buyable or the item has no ItemData row.
        if (container.Count == 0)//临时添加 当没有菜谱的时候
        {
            if (CanCookbookBuy.Count == 0)
                return null;
            int temp = UnityEngine.Random.Range(0, CanCookbookBuy.Count);
            int tempId = CanCookbookBuy[temp].ItemId;
            if (ItemDataManager.GetSinglenton().GetData(tempId)!=null)
            {
                return ItemDataManager.GetSinglenton().GetData(tempId);
            }
        }
        else
        {
            int num = UnityEngine.Random.Range(0, container.Count);
            return container[num].ItemData;
        }


        return null;

    }

    //判断该职位是否达到强化的最大值
    public bool IsStrengthenMax()
    {

        // With MaxStrengthen at 1, a single cookbook in the intensify state already makes this
        // true.
        if (CookbooksStrengthen.Count >= MaxStrengthen)
        {
            return true;
        }
        return false;
    }
    public const int MaxDeveloping = 1;
    public const int MaxStrengthen = 1;

    public bool IsDevelopMax()
    {
        // With MaxDeveloping at 1, one developing cookbook reaches the limit.
        if (CookbooksDeveloping.Count >= MaxDeveloping)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 更新菜谱信息.
    /// </summary>
    /// <param name="InCookbookID">菜谱Id.</param>
    /// <param name="InCookBookNetData">菜谱得到的数据.</param>
    internal void SC_SyncCookbook(int InCookbookID, JsonArray InCookBookNetData)
    {
        raltavioGameObjectCookbook VTempCookBook = null;
        // Known cookbooks are updated in place; new ids get a cookbook that refers back to this
        // restaurant.
        if (!Cookbooks.TryGetValue(InCookbookID, out VTempCookBook))
        {
            VTempCookBook = new raltavioGameObjectCookbook(this);
            Cookbooks.Add(InCookbookID, VTempCookBook);
        }
        VTempCookBook.OnNetSyncAll(InCookBookNetData);
    }

    /// <summary>
    /// 响应服务器发送过来的餐厅数据 
    /// </summary>
    /// <param name="InRestaurantData">餐厅数据.</param>
    internal void SC_SyncRestaurant(JsonArray InRestaurantData)
    {
        // Fields are applied first, so the map and item created below see the synced values.
        this.OnNetSyncAll(InRestaurantData);
        if (string.Empty == this.restaurantGoName)
            this.restaurantGoName = "" + this.RoleID + "/" + this.RestaurantID + "_" + this.LevelNum;
        // The map and item are created only once; later syncs keep the existing objects.
        if (this.map == null)
            this.map = new raltavioGameObjectMap(this);
        if (this.item == null)
            this.item = new bgoItemNew(this);
    }

    /// <summary>
    /// 得到服务器推送过来的店员数据更新店员数据.
    /// </summary>
    internal void SC_SyncEmployeesInRestaurant()
    {
        // The cache is refreshed before the manager check, so the employee list is current even
        // when the scene manager is missing.
        m_Employees = HostPlayer.GetEmployeeByRestaurant(RestaurantID);
        if (this.EmployeeGameObjects == null)
        {
            Debuger.LogError("请检查是否调用bocDrawGameObject脚本的DrawEmployees方法");
            return;
        }

        // Passes this restaurant to the scene manager, which reads the refreshed employee data
        // from it.
        this.EmployeeGameObjects.SC_SyncData(this);
    }
}
