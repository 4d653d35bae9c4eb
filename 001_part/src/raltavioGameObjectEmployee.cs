/*
 * Client-side model of one employee whose numbered properties are filled by server sync and whose
 * change handlers keep derived values, the restaurant link and the animation script in step. The
 * constructor registers a handler with the base class for each of six synced properties, and the
 * finalizer removes them. Handlers compute the display name, the working flag, the power refill
 * cost and the sort key. They also copy State, RestaurantID and UpOrder into their Clone
 * counterparts. The Can methods check locks, caps, items and money in a fixed order and return the
 * first failing reason, and CompareTo sorts by the packed SortBasis key.
 */
using System;
using UnityEngine;

public class raltavioGameObjectEmployee : raltavioGameObjectBase, IComparable<raltavioGameObjectEmployee>
{
    /// <summary>
    /// Packed sort key: 10,000,000 if new, plus 100,000 per star, plus 1,000 per level; for
    /// example, a new employee with 3 stars at level 12 gives 10,312,000.
    /// </summary>
    private int SortBasis;
    //是否新增加
    private bool m_IsNew;

    //锁，用于强化中
    private bool LockLoyalStrengthen = false;
    private bool LockStrengthen = false;

    private EmployeeData m_Data = null;

    public raltavioGameObjectEmployee()
    {
        // Starting at -1 means a first synced Power other than -1 counts as a change and fires the
        // cost handler.
        Power = -1;
        RegisterPropertyChanged("EmployeeID", _UpdateName_WhenIDChanged);
        RegisterPropertyChanged("State", _UpdateIsWorking_WhenStateChanged);
        RegisterPropertyChanged("RestaurantID", _UpdateHostRestaurant_WhenUpdateRestaurantIDChanged);
        RegisterPropertyChanged("Power", _UpdatePowerCost_WhenUpdatePowerChanged);
        RegisterPropertyChanged("LevelNum", _UpdateSortBasis_WhenUpdateLevelNum);
        RegisterPropertyChanged("UpOrder", _UpdateUpOrderClone_WhenUpdateUpOrderChanged);
    }

    ~raltavioGameObjectEmployee()
    {
        UnRegisterPropertyChanged("EmployeeID", _UpdateName_WhenIDChanged);
        UnRegisterPropertyChanged("State", _UpdateIsWorking_WhenStateChanged);
        UnRegisterPropertyChanged("RestaurantID", _UpdateHostRestaurant_WhenUpdateRestaurantIDChanged);
        UnRegisterPropertyChanged("Power", _UpdatePowerCost_WhenUpdatePowerChanged);
        UnRegisterPropertyChanged("LevelNum", _UpdateSortBasis_WhenUpdateLevelNum);
        UnRegisterPropertyChanged("UpOrder", _UpdateUpOrderClone_WhenUpdateUpOrderChanged);
    }

    void _UpdateName_WhenIDChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        // Display name comes from the item table entry for the new EmployeeID.
        EmployeeName = ItemDataManager.GetSinglenton().GetData(EmployeeID).Name;
    }

    void _UpdateIsWorking_WhenStateChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {

        if (State > (int)EEmployeeProfession.Null)
        {
            IsWorking = true;
        }
        else
        {
            IsWorking = false;
        }

        // Redraw and resync only on the hostel level, only with a host restaurant that has an
        // employee list, and only for the local player's own employee.
        if (Application.loadedLevel == (int)Level.hostel && HostRestaurant != null
            && HostRestaurant.EmployeeGameObjects != null 
            && RoleID == raltavioGameGlobal.Singleton.Player.RoleID)
        {
            raltavioDrawGameObject.Singleton.DrawEmployee(this);
            HostRestaurant.SC_SyncEmployeesInRestaurant();
        }
        StateClone = State;
     }

    void _UpdateHostRestaurant_WhenUpdateRestaurantIDChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        // Leaving a restaurant (ID 0) destroys the animation object and resyncs the old restaurant
        // before HostRestaurant is replaced below.
        if (RestaurantID == 0 && HostRestaurant != null)//调走的服务员 直接移除
        {
            if (EmployeeScript != null)
                GameObject.Destroy(EmployeeScript.gameObject);
            HostRestaurant.SC_SyncEmployeesInRestaurant();
        }
        // Looks up the restaurant through the owning player found by RoleID; ID 0 goes through the
        // same lookup.
        HostRestaurant = raltavioGameGlobal.Singleton.GetPlayerByRoleID(RoleID).GetRestaurantById(RestaurantID);
        
        RestaurantIDClone = RestaurantID;
    }

    void _UpdatePowerCost_WhenUpdatePowerChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        // Ten per missing power point; for example, PowerMax 100 and Power 70 give a cost of 300.
        AddPowerCost = (Data.PowerMax - Power) * 10;
    }

    void _UpdateUpOrderClone_WhenUpdateUpOrderChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        UpOrderClone = UpOrder;
        // Restarts the animation script so the new order takes effect; only greeter and cashier
        // scripts are restarted.
        if (null != EmployeeScript)
        {
            if (State == (int)EEmployeeProfession.Greeter)
            {
                ((Greeters)EmployeeScript).Start();
            }
            else if (State == (int)EEmployeeProfession.Cashier)
            {
                ((Cashiers)EmployeeScript).Start();
            }
        }
    }

    void _UpdateSortBasis_WhenUpdateLevelNum(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        // Triggers the level-up on the script of the player's employee with this ID.
        if (null != raltavioGameGlobal.Singleton.Player.GetEmployeeById(EmployeeID) && null != EmployeeScript)
        {
            raltavioGameGlobal.Singleton.Player.GetEmployeeById(EmployeeID).EmployeeScript.LevelNumUp();
        }

        int SortValue = IsNew ? 1 : 0;
        // The level weight of 1,000 stays under the star step of 100,000 only while LevelNum is
        // below 100, so the key orders new first, then stars, then level.
        SortBasis = 10000000 * SortValue + 100000 * Data.Star + 1000 * LevelNum;      
    }



    /// <summary>
    /// Each attribute ID is this property's index in the NetSyncFactory list; setters stay private
    /// because values arrive through OnNetSync.
    /// </summary>
    [NetSync((int)EVarID.var_RoleID)]
    public int RoleID { get; private set; }

    [NetSync((int)EVarID.var_EmployeeID)]
    public int EmployeeID { get; private set; }

    [NetSync((int)EVarID.var_RestaurantID)]
    public int RestaurantID { get; private set; }


    [NetSync((int)EVarID.var_LoyalNum)]
    public int LoyalNum { get; private set; }

    [NetSync((int)EVarID.var_LevelNum)]
    public int LevelNum { get; private set; }

    [NetSync((int)EVarID.var_ExpNum)]
    public int ExpNum { get; private set; }

    [NetSync((int)EVarID.var_Cook)]
    public int Cook { get; private set; }

    [NetSync((int)EVarID.var_Develop)]
    public int Develop { get; private set; }

    [NetSync((int)EVarID.var_Charm)]
    public int Charm { get; private set; }

    [NetSync((int)EVarID.var_Speed)]
    public int Speed { get; private set; }

    [NetSync((int)EVarID.var_State)]
    public int State { get; private set; }

    [NetSync((int)EVarID.var_UpOrder)]
    public int UpOrder { get; private set; }

    [NetSync((int)EVarID.var_DevelopID)]
    public int DevelopID { get; private set; }

    [NetSync((int)EVarID.var_Power)]
    public int Power { get; private set; }

    public int AddPowerCost
    {
        get;
        private set;
    }


    public string EmployeeName { get;  private set; }       //员工名字

	//是否是新增员工
	public bool IsNew
	{
        get { return m_IsNew; }
        // Clearing the flag removes the employee's SelfPrefs entry keyed by EmployeeID; any change
        // recomputes SortBasis with the same formula as the level handler.
        set
        {
            if (m_IsNew && !value)
            {
                SelfPrefs.DeleteKey(EmployeeID.ToString());
            }
            if (m_IsNew != value)
            {
                int SortValue = value ? 1 : 0;
                SortBasis = 10000000 * SortValue + 100000 * Data.Star + 1000 * LevelNum;
            }
            m_IsNew = value;
        }
	}

    //用于移动服务员类型       
    public int UpOrderClone {get; set; }

    //用于移动服务员店铺
    public int RestaurantIDClone { get; set; }

    //用于移动服务员类型       
    public int StateClone { get; set; }

    //服务器员的动画脚本
    public Person EmployeeScript { get; set; }
    
    //员工所在餐馆
    public raltavioGameObjectRestaurant HostRestaurant { get; private set; }

    //拿属性数据
	public EmployeeData Data
	{
        // Resolved on first read by mapping the item's AttributeId to employee data, then cached
        // in m_Data so later reads reuse it.
        get
        {
            if (null == m_Data)
            {
                int AttributeID = ItemDataManager.GetSinglenton().GetData(EmployeeID).AttributeId;
                m_Data = EmployeeDataManager.GetSingleton().GetData(AttributeID);
            }
            return m_Data;
        }
	}

    //拿道具数据
    public ItemData ItemData
	{
        get{ return ItemDataManager.GetSinglenton().GetData(EmployeeID);}

	}

    public bool IsWorking
    {
        get
        {
            if (State != (int)EEmployeeProfession.Null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        // Stores nothing; it only raises an IsWorking change when the value differs from what
        // State currently implies.
        set
        {
            if (value != IsWorking)
            {
                OnPropertyChanged("IsWorking", value, !value);
            }
        }
    }

    public void SetRenderActive(bool active)
    {
        if (EmployeeScript != null)
            EmployeeScript.gameObject.SetActive(active);
    }

    public ECanDoReasons CanLoyalStrengthen()
    {
        // Checks run in order: lock, loyalty cap of 100, then currency; the first failure is
        // returned.
        if (LockLoyalStrengthen)
        {
            return ECanDoReasons.OpLocked;
        }
        if (LoyalNum >= 100)
        {
            return ECanDoReasons.LoyaltyMaxSize;
        }
        // The price currency comes from the data, so the balance compared is gold or RMB to match.
        int HaveMoney = (Data.GetLoyalMoneyType() == EMoney.Gold) ? raltavioGameGlobal.Singleton.Player.RoleGold : raltavioGameGlobal.Singleton.Player.RoleRMB;
        if (HaveMoney < Data.GetLoyalMoney())
        {
            return Data.GetLoyalMoneyType() == EMoney.Gold ? ECanDoReasons.GoldLack : ECanDoReasons.RMBLack;
        }
        return ECanDoReasons.Success;
    }

    public ECanDoReasons CanStrengthen()
    {
        if (LockStrengthen)
        {
            return ECanDoReasons.OpLocked;
        }
        // Blocked once all four stats have reached the caps for the current level, before items or
        // money are checked.
        if (Cook >= Data.GetCook(LevelNum) && Develop >= Data.GetDevelop(LevelNum)
            && Charm >= Data.GetCharm(LevelNum) && Speed >= Data.GetSpeed(LevelNum))
        {
            return ECanDoReasons.ExtendMaxSize;
        }
        int ItemCount = raltavioGameGlobal.Singleton.Player.GetSaucesCount(Data.GetFosterItemId());
        if (ItemCount < Data.GetFosterItemCount())
        {
            return ECanDoReasons.PropLack;
        }
        int HaveMoney = (Data.GetFosterMoneyType() == EMoney.Gold) ? raltavioGameGlobal.Singleton.Player.RoleGold : raltavioGameGlobal.Singleton.Player.RoleRMB;
        if (HaveMoney < Data.GetFosterMoney())
        {
            return Data.GetFosterMoneyType() == EMoney.Gold ? ECanDoReasons.GoldLack : ECanDoReasons.RMBLack;
        }
        return ECanDoReasons.Success;
    }

    public ECanDoReasons CanAddPower()
    {
        // Refill is paid in gold only, using the AddPowerCost computed by the power handler.
        if (Data.PowerMax == Power)
        {
            return ECanDoReasons.PowerFull;
        }
        if (AddPowerCost > raltavioGameGlobal.Singleton.Player.RoleGold)
        {
            return ECanDoReasons.GoldLack;
        }
        return ECanDoReasons.Success;
    }

    public int CompareTo(raltavioGameObjectEmployee other)
    {
        // Subtracts in reverse so the higher SortBasis sorts first; for example, 10,312,000
        // against 312,000 puts the new employee ahead.
        return other.SortBasis - this.SortBasis;
    }
}
