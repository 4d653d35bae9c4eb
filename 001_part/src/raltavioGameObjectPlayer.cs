/*
 * Holds one player's server-synced role fields and keyed collections of employees, restaurants,
 * sauces and depot items, plus a fashion id list, and answers lookups and filters over them.
 * Server rows arrive as JsonArray values. The SC_Create* methods create a collection if it is
 * missing and then upsert each row. The SC_Sync* methods upsert a single row but never create
 * their dictionary, so the matching create call must run first. Employee and restaurant additions,
 * every sauce update and each fashion refresh raise OnPropertyChanged events. Cookbook rows are
 * routed to the owning restaurant, which is found through the item and cookbook config tables.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// 游戏中用到的玩家的GameObject.
/// </summary>
public class raltavioGameObjectPlayer : raltavioGameObjectBase
{
    /// <summary>
    /// Backing value for NowReataurantID; 0 makes the getter fall back to the first restaurant key
    /// and cache it.
    /// </summary>
    private int m_NowRestaurantID;

    /// <summary>
    /// SC_SyncFashonData clears and refills this same instance, so a reference taken earlier sees
    /// the new contents.
    /// </summary>
    public List<int> FashonList = new List<int>();

    public raltavioGameObjectPlayer()
    {
        // The setter only stores the value, so the still-null Restaurants dictionary is not
        // touched here; a nonzero start also keeps the getter from indexing Restaurants.Keys
        // before any restaurant is loaded.
        this.NowReataurantID = 1;
    }

    /// <summary>
    /// Each role property pairs an ERole index through its NetSync attribute with a private setter,
    /// so no code outside this class assigns them directly.
    /// </summary>
    [NetSync((int)ERole.RoleID)]
    public int RoleID { get; private set; }

    [NetSync((int)ERole.AccountID)]
    public int AccountID { get; private set; }

    /// <summary>
    /// 角色名.
    /// </summary>
    [NetSync((int)ERole.RoleName)]
    public string RoleName { get; private set; }

    /// <summary>
    /// 性别.
    /// </summary>
    [NetSync((int)ERole.SexID)]
    public int SexID { get; private set; }

    /// <summary>
    /// 头像ID.
    /// </summary>
    [NetSync((int)ERole.HeadID)]
    public int HeadID { get; private set; }

    /// <summary>
    /// Vip级别.
    /// </summary>
    [NetSync((int)ERole.VipLevel)]
    public int VipLevel { get; private set; }

    /// <summary>
    /// 角色拥有的RMB.
    /// </summary>
    [NetSync((int)ERole.RoleRMB)]
    public int RoleRMB { get; private set; }

    /// <summary>
    /// 角色拥有的金币.
    /// </summary>
    [NetSync((int)ERole.RoleGold)]
    public int RoleGold { get; private set; }

    /// <summary>
    /// 角色拥有的名气.
    /// </summary>
    [NetSync((int)ERole.FamousNum)]
    public int FamousNum { get; private set; }

    /// <summary>
    /// 角色拥有的木材.
    /// </summary>
    [NetSync((int)ERole.WoodNum)]
    public int WoodNum { get; private set; }

    /// <summary>
    /// 角色拥有的石材.
    /// </summary>
    [NetSync((int)ERole.StoneNum)]
    public int StoneNum { get; private set; }

    /// <summary>
    /// 角色头像.
    /// </summary>
    [NetSync((int)ERole.HeadModeID)]
    public int HeadModeID { get; private set; }

    /// <summary>
    /// 角色模型.
    /// </summary>
    [NetSync((int)ERole.ModeID)]
    public int ModeID { get; private set; }

    /// <summary>
    /// 离线时间.
    /// </summary>
    [NetSync((int)ERole.OffTime)]
    public int OffTime { get; private set; }

    /// <summary>
    /// 游戏时间.
    /// </summary>
    [NetSync((int)ERole.GameTime)]
    public int GameTime { get; private set; }

    /// <summary>
    /// 角色厨艺值.
    /// </summary>
    [NetSync((int)ERole.CookbookSco)]
    public int CookbookSco { get; private set; }

    /// <summary>
    /// 角色店员值.
    /// </summary>
    [NetSync((int)ERole.EmployeeSco)]
    public int EmployeeSco { get; private set; }

    /// <summary>
    /// 角色装修值.
    /// </summary>
    [NetSync((int)ERole.RestSco)]
    public int RestSco { get; private set; }

    /// <summary>
    /// 引导时间.
    /// </summary>
    [NetSync((int)ERole.PrizeTime)]
    public int PrizeTime { get; private set; }

    /// <summary>
    /// 是否分享过.
    /// </summary>
    [NetSync((int)ERole.IsShare)]
    public int IsShare { get; private set; }

    /// <summary>
    /// 签到记录.
    /// </summary>
    [NetSync((int)ERole.SignIn)]
    public int SignIn { get; private set; }

    /// <summary>
    /// 签到次数.
    /// </summary>
    [NetSync((int)ERole.SignTime)]
    public int SignTime { get; private set; }
    /// <summary>
    /// 冲级活动当天可领取的最大等级
    /// </summary>
    [NetSync((int)ERole.PromCount)]
    public int PromCount { get; private set; }

    /// <summary>
    /// 冲级活动领取的时间
    /// </summary>
    [NetSync((int)ERole.PromTime)]
    public int PromTime { get; private set; }
    
    /// <summary>
    /// 冲级活动当天已领的级别
    /// </summary>
    [NetSync((int)ERole.PromLevel)]
    public int PromLevel { get; private set; }

    //免费抽奖碎片数量
    [NetSync((int)ERole.PieceCount)]
    public int PieceCount { get; private set; }

    #region 餐厅，店员

    // 该角色所拥有的所有餐厅.
    Dictionary<int, raltavioGameObjectRestaurant> Restaurants { get; set; }
    // 该角色所拥有的所有店员.
    Dictionary<int, raltavioGameObjectEmployee> Employees { get; set; }

    /// <summary>
    /// 得到所有的店员信息.
    /// </summary>
    /// <returns>店员信息列表.</returns>
    public List<raltavioGameObjectEmployee> GetAllEmployee()
    {
        // Copies the values into a new list, so callers can change the list without changing
        // Employees; the employee objects themselves are shared.
        return new List<raltavioGameObjectEmployee>(Employees.Values);
    }

    /// <summary>
    /// 根据ID得到相应的店员.
    /// </summary>
    /// <param name="InId">店员ID.</param>
    /// <returns>店员信息.</returns>
    public raltavioGameObjectEmployee GetEmployeeById(int InId)
    {
        // On a miss TryGetValue leaves this null, so both returns give the employee or null;
        // Employees must already exist.
        raltavioGameObjectEmployee tempEmployee = null;
        if (Employees.TryGetValue(InId, out tempEmployee))
            return tempEmployee;
        return tempEmployee;
    }

    /// <summary>
    /// 给定餐厅Id,筛选符合该餐厅的店员.
    /// </summary>
    /// <param name="InRestaurantId">The in restaurant identifier.</param>
    public List<raltavioGameObjectEmployee> GetEmployeeByRestaurant(int InRestaurantId)
    {
        // Linear scan of all employees in dictionary order; a restaurant id with no employees
        // gives an empty list.
        var VEmployeesList = new List<raltavioGameObjectEmployee>();
        foreach (var kvp in Employees)
        {
            if(kvp.Value.RestaurantID == InRestaurantId)
            {
                VEmployeesList.Add(kvp.Value);
            }
        }
        return VEmployeesList;
    }
    /// <summary>
    /// 客户端删除员工信息.
    /// </summary>
     public void DeleteEmployee(int InId)
    {
        // The null check lets a delete run before the employee list was loaded; removing an absent
        // id does nothing.
        if(Employees != null)
        {
            Employees.Remove(InId);
        }
    }

    /// <summary>
    /// 获取培训的职工列表
    /// </summary>
    public List<raltavioGameObjectEmployee> GetDataByDevelop(EEmployeeProfession profession)
    {
        List<raltavioGameObjectEmployee> container = new List<raltavioGameObjectEmployee>();
        foreach (KeyValuePair<int, raltavioGameObjectEmployee> kvp in Employees)
        {
            // Both conditions must hold: DevelopID is 0 and State equals the profession's
            // GetHashCode() value.
            if (kvp.Value.DevelopID == 0 && kvp.Value.State == profession.GetHashCode())
            {
                container.Add(kvp.Value);
            }
        }
        return container;
    }
    /// <summary>
    /// 根据职业，筛选符合该职业的职工.
    /// </summary>
    /// <param name="InProfession">The in profession.</param>
    public List<raltavioGameObjectEmployee> GetEmployeeByProfession(EEmployeeProfession InProfession)
    {
        var container = new List<raltavioGameObjectEmployee>();
        foreach (var kvp in Employees)
        {
            // Same profession match as GetDataByDevelop, without the DevelopID condition.
            if (kvp.Value.State == InProfession.GetHashCode())
            {
                container.Add(kvp.Value);
            }
        }
        return container;
    }
    
    public bool CheckHasNewEmployee()
    {
        // Returns at the first employee with IsNew set; an empty dictionary gives false.
        foreach (var kvp in Employees)
        {
            if (kvp.Value.IsNew)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region 酱料
    // 玩家酱料集合.
    public Dictionary<int,raltavioGameObjectSauce> Sauces { get; private set; }

    /// <summary>
    /// 得到玩家酱料集合.
    /// </summary>
    /// <returns>The sauce list.</returns>
    public Dictionary<int, raltavioGameObjectSauce> GetSauceList()
    {
        // Returns the live dictionary rather than a copy, and null before SC_CreateSauceList has
        // run.
        return Sauces;
    }

    /// <summary>
    /// 根据酱料ID得到相应的酱料.
    /// </summary>
    /// <param name="InId">The in identifier.</param>
    public raltavioGameObjectSauce GetSauces(int InId)
    {
        // Unlike the employee and restaurant lookups, this one tolerates a dictionary that was
        // never created.
        if (null == Sauces)
            return null;
        raltavioGameObjectSauce tempSauce= null;
        if (Sauces.TryGetValue(InId, out tempSauce))
            return tempSauce;
        return tempSauce;
    }

    /// <summary>
    /// 根据酱料Id得到酱料的数量.
    /// </summary>
    /// <returns>The sauces count.</returns>
    public int GetSaucesCount(int InId)
    {
        // Gives 0 both when sauces are not loaded and when the id is absent, so a 0 result does
        // not separate these cases.
        if (null != Sauces)
        {
            raltavioGameObjectSauce tempSauce = null;
            if (Sauces.TryGetValue(InId, out tempSauce))
            {
                return tempSauce.Cout;
            }
        }
        return 0;
    }
    #endregion

    #region 酒店

    /// <summary>
    /// 根据角色拥有的餐厅返回当前的餐厅.
    /// </summary>
    /// <returns>当前的酒店.</returns>
    public raltavioGameObjectRestaurant GetNowRestaurant()
    {
        raltavioGameObjectRestaurant tempRestaurant = null;
        // Reads NowReataurantID, which may choose and cache the first restaurant key first; null
        // when the id is not a key.
        if (Restaurants.TryGetValue(this.NowReataurantID, out tempRestaurant))
            return tempRestaurant;
        return tempRestaurant;
    }

    /// <summary>
    /// 获得餐厅列表.
    /// </summary>
    /// <returns>餐厅列表.</returns>
    public List<raltavioGameObjectRestaurant> GetRestaurantsList()
    {
        // A new list each call; the restaurant objects are shared.
        return new List<raltavioGameObjectRestaurant>(Restaurants.Values);
    }

    /// <summary>
    /// 根据餐厅Id,得到相应的餐厅.
    /// </summary>
    /// <param name="InRestaurantID">餐厅Id.</param>
    public raltavioGameObjectRestaurant GetRestaurantById(int InRestaurantID)
    {
        raltavioGameObjectRestaurant tempRestaurant = null;
        if (Restaurants.TryGetValue(InRestaurantID, out tempRestaurant))
            return tempRestaurant;
        return tempRestaurant;
    }
    
    /// <summary>
    /// 得到已经开张的餐馆数量.
    /// </summary>
    /// <returns>The open restaurants count.</returns>
    public int GetOpenedRestaurantsCount()
    {
        int opendCount = 0;
        foreach(var kvp in Restaurants)
        {
            // Counts every restaurant whose State is not 2; for example, states 1, 2 and 3 give 2.
            if(kvp.Value.State != 2)
            {
                ++opendCount;
            }
        }
        return opendCount;
    }
    /// <summary>
    /// 当前是否可以进行雇佣.
    /// </summary>
    /// <param name="InType">InType.</param>
    /// <returns>是否可以雇佣.</returns>
    public ECanDoReasons CanRecruitment(ECallType InType)
    {
        // The checks run in a fixed order and return the first failure: missing call config, then
        // money, then missing level config, then the employee cap.
        EmployeeCallData VCellData = EmployeeCallDataManager.GetSingleton().GetData(InType);
        if (VCellData == null)
        {
            Debuger.LogError("EmployeeCall缺少Id=" + (int)InType + "的数据");
            return ECanDoReasons.ConfigError;
        }
        // Uses the gold balance when the configured type is Gold and the RMB balance for any other
        // type; a Gold cost of 500 with RoleGold 300 returns GoldLack.
        int VCurRMBOrGold = VCellData.GetMoneyType() == EMoney.Gold ? this.RoleGold : this.RoleRMB;
        if (VCurRMBOrGold < VCellData.GetMoney())
        {
            return VCellData.GetMoneyType() == EMoney.Gold ? ECanDoReasons.GoldLack : ECanDoReasons.RMBLack;
        }
        // The cap comes from the highest LevelNum among all owned restaurants, so levels 2 and 5
        // use the level 5 row; with no restaurants the level stays 0 and row 0 is looked up.
        int VBestLevel = 0;
        foreach (var VKeyValuePair in Restaurants)
        {
            if (VBestLevel < VKeyValuePair.Value.LevelNum)
            {
                VBestLevel = VKeyValuePair.Value.LevelNum;
            }
        }
        RestaurantLevelData VCurRestLevelData = RestaurantLevelDataManager.GetSingleton().GetData(VBestLevel);
        if (VCurRestLevelData == null)
        {
            Debuger.LogError("RestaurantLevel表中缺少Id=" + VBestLevel + "的字段");
            return ECanDoReasons.ConfigError;
        }

        // Compares the player's total employee count across all restaurants with that row's
        // EmployeeMax; reaching the cap exactly already blocks recruiting.
        if (this.Employees.Count >= VCurRestLevelData.EmployeeMax)
        {
            return ECanDoReasons.ExtendMaxRecruit;
        }
        return ECanDoReasons.Success;
    }

    /// <summary>
    /// 角色正在操作的餐厅.
    /// </summary>
    /// <value>The now reataurant I.</value>
    public int NowReataurantID
    {
        get
        {
            // When the value is 0, the getter takes the first key in the dictionary's enumeration
            // order and caches it. This needs Restaurants to be non-null and non-empty, because
            // indexing an empty key list throws.
            if (0 == this.m_NowRestaurantID)
            {
                this.m_NowRestaurantID = new List<int>(this.Restaurants.Keys)[0];
            }
            return this.m_NowRestaurantID;
        }
        set
        {
            m_NowRestaurantID = value;
        }
    }
    #endregion

    /// <summary>
    /// 获得员工列表.
    /// </summary>
    /// <param name="InEmployeeDatas">In employee datas.</param>
    internal void SC_CreateEmployees(JsonArray InEmployeeDatas)
    {
        try
        {
            // Created only once, so a later full list merges into the existing dictionary;
            // employees missing from the new list are kept.
            if (null == Employees)
                Employees = new Dictionary<int, raltavioGameObjectEmployee>();
            for (int i = 0; i < InEmployeeDatas.Count; i++)
            {
                JsonArray VEmployee = (JsonArray)InEmployeeDatas[i];
                // Each entry is itself a JsonArray whose EEmployee.EmployeeID slot supplies the
                // dictionary key.
                int VTempEmployeeId = Convert.ToInt32(VEmployee[(int)EEmployee.EmployeeID]);
                raltavioGameObjectEmployee VTempEmployeeData = null;
                if (!Employees.TryGetValue(VTempEmployeeId, out VTempEmployeeData))
                {
                    VTempEmployeeData = new raltavioGameObjectEmployee();
                    Employees.Add(VTempEmployeeId, VTempEmployeeData);
                }
                // Known employees are updated in place, so references held elsewhere stay valid.
                VTempEmployeeData.OnNetSyncAll(VEmployee);

                // Restores the new flag across loads: a nonzero value stored under the id string,
                // such as the 1 written by SC_SyncEmployees, sets IsNew; a zero value leaves IsNew
                // unchanged.
                if (SelfPrefs.GetInt(VTempEmployeeId.ToString()) != 0)
                {
                    VTempEmployeeData.IsNew = true;
                }
            }
        }
        catch (Exception e)
        {
            // An exception in one entry ends the loop, so later entries are skipped, and only this
            // log records the failure.
            Debuger.LogError("店员列表初始化出错:" + e);
        }
    }

    /// <summary>
    /// 响应店员数据更新.
    /// </summary>
    /// <param name="InEmployeeId">店员Id.</param>
    /// <param name="InEmployeeData"> 店员更新的数据.</param>
    internal void SC_SyncEmployees(int InEmployeeId, JsonArray InEmployeeData)
    {
        bool VAddEmployee = false;
        raltavioGameObjectEmployee VTempEmployee = null;
        // Needs the Employees dictionary created by SC_CreateEmployees, otherwise this call
        // throws.
        if (!Employees.TryGetValue(InEmployeeId, out VTempEmployee))
        {
            VTempEmployee = new raltavioGameObjectEmployee();
            Employees.Add(InEmployeeId, VTempEmployee);
            VAddEmployee = true;
        }
        VTempEmployee.OnNetSyncAll(InEmployeeData);
        if (VAddEmployee)
        {
            // Only a newly added employee gets the stored 1 and the IsNew flag, so the flag
            // survives the next SC_CreateEmployees; updates to known employees raise no event.
            SelfPrefs.SetInt(InEmployeeId.ToString(), 1);
            VTempEmployee.IsNew = true;
            OnPropertyChanged("EmployeeAdd", VTempEmployee);
            // The popup appears only when the PersonNew instance exists and is active in the
            // hierarchy; otherwise only the EmployeeAdd event is raised.
            if (null != PersonNew.instance && PersonNew.instance.gameObject.activeInHierarchy)
            {
                PersonNew.instance.ShowPersonNew(VTempEmployee);
            }
        }
    }

    /// <summary>
    /// 创建餐厅.
    /// </summary>
    internal void SC_CreateRestaurant(JsonArray InRestaurantDatas)
    {
        try
        {
            if (null == Restaurants)
                Restaurants = new Dictionary<int, raltavioGameObjectRestaurant>();
            for (int i = 0; i < InRestaurantDatas.Count; i++)
            {
                JsonArray VData = (JsonArray)InRestaurantDatas[i];
                int VResId = Convert.ToInt32(VData[(int)ERestaurnat.ResID]);
                // Each row goes through SC_SyncRestaurant, so the first load and later updates
                // share one path and both raise RestaurantAdd for new ids.
                SC_SyncRestaurant(VResId, VData);
            }
        }
        catch (Exception e)
        {
            Debuger.LogError("店员列表初始化出错:" + e);
        }
    }

    /// <summary>
    /// 更新餐厅数据. 
    /// </summary>
    /// <param name="InRestId">餐厅ID.</param>
    /// <param name="InRestaurantData">餐厅更新时传来的数据.</param>
    internal void SC_SyncRestaurant(int InRestId, JsonArray InRestaurantData)
    {
        bool VAddRest = false;
        raltavioGameObjectRestaurant VTempRestaurantData = null;
        // Needs the Restaurants dictionary created by SC_CreateRestaurant.
        if (!Restaurants.TryGetValue(InRestId, out VTempRestaurantData))
        {
            // The new restaurant keeps this player as HostPlayer and later fetches its employees
            // through it.
            VTempRestaurantData = new raltavioGameObjectRestaurant(this);
            Restaurants.Add(InRestId, VTempRestaurantData);
            VAddRest = true;
        }
        // The row is applied before RestaurantAdd fires, so handlers see filled fields.
        VTempRestaurantData.SC_SyncRestaurant(InRestaurantData);
        if (VAddRest)
        {
            OnPropertyChanged("RestaurantAdd", VTempRestaurantData);
        }
    }

    /// <summary>
    /// 创建菜谱.
    /// </summary>
    /// <param name="InCookbookDatas">In cookbook datas.</param>
    internal void SC_CreateCookbook(JsonArray InCookbookDatas)
    {
        for (int i = 0; i < InCookbookDatas.Count; i++)
        {
            JsonArray VCookbook = (JsonArray)InCookbookDatas[i];
            // The owning restaurant is found through a chain: cookbook id, then the item's
            // AttributeId, then that cookbook row's Production, which is used as a restaurant key.
            // For example, an item with AttributeId 10 whose cookbook row has Production 2 goes to
            // restaurant 2.
            var VCookbookId = VCookbook[ECookBook.CookbookID.GetHashCode()];
            var VList = ItemDataManager.GetSinglenton().GetData(Convert.ToInt32(VCookbookId));
            int VCookBookType = VList.AttributeId;
            int VRestId = CookBookDataManager.GetSinglenton().GetData(VCookBookType).Production;
            // Cookbooks for a restaurant the player does not own yet are skipped.
            if (this.Restaurants.ContainsKey(VRestId) && this.Restaurants[VRestId] != null)
            {
                this.Restaurants[VRestId].SC_SyncCookbook(Convert.ToInt32(VCookbookId), VCookbook);
            }
        }
    }

    /// <summary>
    /// 创建酱料信息.
    /// </summary>
    /// <param name="InSauceData">In sauce data.</param>
    public void SC_CreateSauceList(JsonArray InSauceData)
    {
        if (null == Sauces)
        {
            Sauces = new Dictionary<int, raltavioGameObjectSauce>();
        }

        for (int i = 0; i < InSauceData.Count; i++)
        {
            // Entries are cast with as and applied one by one through SC_SyncSauce.
            SC_SyncSauce(InSauceData[i] as JsonArray);
        }
    }

    /// <summary>
    /// 响应玩家酱料的更改.
    /// </summary>
    internal void SC_SyncSauce(JsonArray InSauce)
    {
        raltavioGameObjectSauce VTempSauceData = null;
        // The sauce id is read from position 1 of the row, not through an enum index.
        int VTempSauceId = Convert.ToInt32(InSauce[1]);
        if (!Sauces.TryGetValue(VTempSauceId, out VTempSauceData))
        {
            VTempSauceData = new raltavioGameObjectSauce();
            Sauces.Add(VTempSauceId, VTempSauceData);
        }
        VTempSauceData.OnNetSyncAll(InSauce);    //响应服务器数据推送
        // Fires on every sync, both for a new sauce and for an updated one.
        OnPropertyChanged("Sauce", VTempSauceData);
    }
    /// <summary>
    /// 仓库的数据
    /// KEY:tempID
    /// VALUE:bgoDepotData
    /// </summary>
    Dictionary<int, bgoDepotData> depot;
    /// <summary>
    /// 仓库
    /// </summary>
    public Dictionary<int, bgoDepotData> Depot
    {
        // The live dictionary; it is null before SC_CreateDepot runs.
        get { return depot; }
    }

    /// <summary>
    /// 创建仓库
    /// </summary>
    /// <param name="InDepot"></param>
    internal void SC_CreateDepot(JsonArray InDepot)
    {
        try
        {
            if (null == depot)
                depot = new Dictionary<int, bgoDepotData>();
            for (int i = 0; i < InDepot.Count; i++)
            {
                JsonArray dData = (JsonArray)InDepot[i];
                object tempID = dData[(int)EDepot.tempID];
                var data = new bgoDepotData(this);
                // Each row is keyed by its EDepot.tempID slot and applied through SC_SyncDepot.
                SC_SyncDepot(Convert.ToInt32(tempID), dData);
            }
        }
        catch (Exception e)
        {
            Debuger.LogError("仓库数据读取错误:" + e);
        }
    }

    /// <summary>
    /// 当仓库有道具更新的时候
    /// </summary>
    /// <param name="InTempId">The instant identifier.</param>
    /// <param name="InDepotData">In depot data.</param>
    internal void SC_SyncDepot(int InTempId, JsonArray InDepotData)
    {
        bgoDepotData VTempDepotData = null;
        // Needs the depot dictionary created by SC_CreateDepot.
        if (!depot.TryGetValue(InTempId, out VTempDepotData))
        {
            VTempDepotData = new bgoDepotData(this);
            depot.Add(InTempId, VTempDepotData);
        }
        VTempDepotData.OnNetSyncAll(InDepotData);
        // An entry whose count is 0 after the sync is removed, so after this call the synced item
        // remains only with a nonzero count.
        if(VTempDepotData.CurrentNum == 0)
        {
            Depot.Remove(InTempId);
        }
        else if (VTempDepotData.IsNew && Application.loadedLevel == ScenesLevel.UI.GetHashCode())
        {
            // This runs only for a remaining entry that is IsNew while the loaded level equals the
            // UI scene's GetHashCode value; it marks the item's type as new in the decoration
            // grid.
            DecorateFillGrid.SetNew(VTempDepotData.TableDataVar.TypeId);
        }
        // Builds a log line of every entry; ids 7 and 9 with counts 3 and 1 give "_7_3<>9_1<>".
        string str = "_";
        foreach (var item in Depot)
        {
            str += item.Value.TempID + "_" + item.Value.CurrentNum + "<>";
        }
        Debuger.Log("仓库数据更新成功！"+ str);
    }
    internal void SC_SyncFashonData(JsonArray InFashonDatas)
    {
        // Clearing first makes each call replace the whole list rather than append to it.
        FashonList.Clear();
        for (int i = 0; i < InFashonDatas.Count; i++)
        {
            FashonList.Add(Convert.ToInt32(InFashonDatas[i]));
        }
        OnPropertyChanged("FashonList", FashonList);
    }

    /// <summary>
    /// Sums each restaurant's cusPayedNumersToday and resets it to 0 in the same pass, so the call
    /// consumes the counts. For example, 4 and 6 return 10, and a second call returns 0 until more
    /// customers pay.
    /// </summary>
    public int GetTodayServiceCusNums()
    {
        int usnums = 0;
        foreach (var item in this.Restaurants)
        {
            usnums += item.Value.CusManager.cusPayedNumersToday;
            item.Value.CusManager.cusPayedNumersToday = 0;
        }
        return usnums;
    }
}
