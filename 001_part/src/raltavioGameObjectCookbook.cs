/*
 * Holds one restaurant's cookbook entry as a set of network-synced integer fields, and derives
 * ownership, shelf state, static data and a coin value from them. Strengthen, quick-finish and
 * develop requests each set a lock flag on the host restaurant and send a JSON request through
 * GameManager.UploadData. Each request also passes a nested INetWork result object, which clears
 * the same flag when the server answers with success or failure. CanStrengthen and CanDevelop gate
 * the strengthen and develop requests, so those two are only sent for the local player's own
 * restaurant when it is not at its limit.
 */
using UnityEngine;
using SimpleJson;

/// <summary>
/// 菜谱类
/// </summary>
public class raltavioGameObjectCookbook : raltavioGameObjectBase
{
    /// <summary>
    /// 菜谱类构造函数
    /// </summary>
    /// <param name="InRestaurant"> 菜谱类所属餐厅 </param>
    public raltavioGameObjectCookbook(raltavioGameObjectRestaurant InRestaurant)
    {
        // The host restaurant is fixed here; the permission checks and every lock flag set or
        // cleared below go through it.
        HostRestaurant = InRestaurant;
    }

    /// <summary>
    /// 菜谱类析构函数
    /// </summary>
    ~raltavioGameObjectCookbook()
    {
    }

    /// <summary>
    /// 所属餐厅
    /// </summary>
    public raltavioGameObjectRestaurant HostRestaurant { get; private set; }

    #region 网络同步属性
    /// <summary>
    /// 属于谁
    /// </summary>
    [NetSync(0)]
    public int RoleID { get; private set; }

    /// <summary>
    /// 菜谱ID
    /// </summary>
    [NetSync(1)]
    public int CookbookID { get; private set; }

    /// <summary>
    /// 菜谱状态
    /// </summary>
    [NetSync(2)]
    public int State { get; private set; }

    /// <summary>
    /// Reinterprets the synced State integer as a CookType value, so the derived properties below
    /// compare enum members rather than raw numbers.
    /// </summary>
    public CookBookDao.CookType CookState { get { return (CookBookDao.CookType)State; } }

    /// <summary>
    /// 菜谱颜色值
    /// </summary>
    [NetSync(3)]
    public int Color { get; private set; }

    /// <summary>
    /// 菜谱气味值
    /// </summary>
    [NetSync(4)]
    public int Odour { get; private set; }

    /// <summary>
    /// 菜谱口味
    /// </summary>
    [NetSync(5)]
    public int Taste { get; private set; }

    /// <summary>
    /// 菜谱制作终止时间
    /// </summary>
    [NetSync(6)]
    public int EndTime { get; private set; }

    /// <summary>
    /// 是否共享
    /// </summary>
    [NetSync(7)]
    public int IsShare { get; private set; }

    /// <summary>
    /// 方向
    /// </summary>
    [NetSync(8)]
    public int Direct { get; private set; }

    /// <summary>
    /// 所属厨师
    /// </summary>
    [NetSync(9)]
    public int cookerID { get; private set; }

    /// <summary>
    /// 服务器算分结果
    /// </summary>
    [NetSync(10)]
    public int score { get; private set; }
    /// <summary>
    /// The medal fields carry NetSync indices 11 to 15, continuing the run from 0 so that each
    /// synced property in this class has a distinct index.
    /// </summary>
    [NetSync(11)]
    public int medal1 { get; private set; }
    [NetSync(12)]
    public int medal2 { get; private set; }
    [NetSync(13)]
    public int medal3 { get; private set; }
    [NetSync(14)]
    public int medal4 { get; private set; }
    [NetSync(15)]
    public int medal5 { get; private set; }
    #endregion

    #region 衍生属性
    /// <summary>
    /// 已拥有
    /// </summary>
    public bool IsOwned
    {
        get
        {
            // Only the intensify and stabilize states count as owned; every other CookType value,
            // including any unnamed integer held in State, returns false.
            if (CookState == CookBookDao.CookType.intensify || CookState == CookBookDao.CookType.stabilize)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 数据
    /// </summary>
    public CookBookData Data 
    { 
        get
        {
            // Resolves the recipe data in two steps: the item table is looked up by CookbookID,
            // then that item's AttributeId is the key into the cookbook table.
            ItemData mDate = ItemDataManager.GetSinglenton().GetData(CookbookID);
            int id = mDate.AttributeId;
            CookBookData mes = CookBookDataManager.GetSinglenton().GetData(id);
            return mes;
        } 
    }

    /// <summary>
    /// 道具数据
    /// </summary>
    public ItemData ItemData { get { return ItemDataManager.GetSinglenton().GetData(CookbookID); } }

    /// <summary>
    /// 上架
    /// </summary>
    public bool IsUp
    {
        get
        {
            // A cookbook counts as on the shelf only when it is owned and has a nonzero direction,
            // so setting a direction on an unowned cookbook still leaves IsUp false.
            if (IsOwned && Direct != 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 获得金币基础值
    /// </summary>
    public int Prize
    {
        get
        {
            int result = 0;
            // Sums the three attribute values, scales the sum by 0.4 and by the recipe's star
            // count raised to the power 0.1, then rounds up; for example Color 10, Odour 20, Taste
            // 30 and Star 2 give 60 × 0.4 × 1.0718 ≈ 25.72, which becomes 26.
            result = Mathf.CeilToInt((this.Color + this.Odour + this.Taste) * 0.4f * Mathf.Pow(Data.Star, 0.1f));
            return result;
        }
    }
    #endregion

    #region 成员函数
    /// <summary>
    /// 设置菜谱方向
    /// </summary>
    /// <param name="direct"> 方向，1左 2右 </param>
    public void SetDirect(int direct)
    {
        // Stores the value as given with no range check; IsUp only distinguishes zero from
        // nonzero.
        this.Direct = direct;
    }

    /// <summary>
    /// 设置菜谱状态
    /// </summary>
    /// <param name="state">    菜谱状态 </param>
    public void SetState(int state)
    {
        // Stores the raw integer; CookState, IsOwned, IsUp and Prize read it on their next access.
        this.State = state;
    }

    /// <summary>
    /// 是否能强化
    /// </summary>
    /// <returns>   是否能强化 </returns>
    public ECanDoReasons CanStrengthen()
    {
        // The null check comes first because both later branches dereference HostRestaurant.
        if (HostRestaurant == null)
        {
            return ECanDoReasons.Unknown;
        }
        // Ownership is tested before the limit, so a restaurant belonging to another player
        // reports NotYourItem even when it is also at its maximum.
        if (raltavioGameGlobal.Singleton.Player != HostRestaurant.HostPlayer)
        {
            return ECanDoReasons.NotYourItem;
        }
        else if (HostRestaurant.IsStrengthenMax())
        {
            return ECanDoReasons.ExtendMaxSize;
        }
        else
        {
            return ECanDoReasons.Success;
        }
    }

    /// <summary>
    /// 能否研发
    /// </summary>
    /// <returns>   能否研发 </returns>
    public ECanDoReasons CanDevelop()
    {
        // Follows the same order as CanStrengthen but tests the develop limit instead of the
        // strengthen limit.
        if (HostRestaurant == null)
        {
            return ECanDoReasons.Unknown;
        }
        if (raltavioGameGlobal.Singleton.Player != HostRestaurant.HostPlayer)
        {
            return ECanDoReasons.NotYourItem;
        }
        else if (HostRestaurant.IsDevelopMax())
        {
            return ECanDoReasons.ExtendMaxSize;
        }
        else
        {
            return ECanDoReasons.Success;
        }
    }

    /// <summary>
    /// 强化
    /// </summary>
    /// <param name="InEmployeeID">员工ID</param>
    public ECanDoReasons Strengthen(int InEmployeeID, bool IsSauce)
    {
        ECanDoReasons reason = CanStrengthen();
        if (reason != ECanDoReasons.Success)
        {
            return reason;
        }

        // The lock is raised before the request is sent; the CookbookStrengthenResult callback
        // lowers it again on either outcome.
        HostRestaurant.LockStrengthen = true;
        JsonObject mJsonObject = new JsonObject();
        mJsonObject.Add("employeeID", InEmployeeID);
        mJsonObject.Add("cookbookID", CookbookID);
        mJsonObject.Add("isSauce", IsSauce);
        Debuger.Log(IsSauce + "--" + InEmployeeID + "--" + CookbookID);
        GameManager.singleton.UploadData("cs.handler.cookbookIntensify", mJsonObject, new CookbookStrengthenResult(this));

        // Success here means the request was sent, not that the server accepted it; the server's
        // outcome arrives only through the callback object.
        return reason;
    }

    public ECanDoReasons QuickFinishStrengthen()
    {
        ECanDoReasons reason = ECanDoReasons.Success;
        // Reuses the strengthen lock, which CookbookQuickFinishStrengthenResult clears on either
        // server outcome.
        HostRestaurant.LockStrengthen = true;
        JsonObject mJsonObject = new JsonObject();
        mJsonObject.Add("nType", CookbookID);
        mJsonObject.Add("cookbookID", CookbookID);
        Debuger.Log("itemID ="+CookbookID);
        GameManager.singleton.UploadData("cs.handler.timeFast", mJsonObject, new CookbookQuickFinishStrengthenResult(this));
        return reason;
    }

    /// <summary>
    /// 研发
    /// </summary>
    /// <param name="InEmployeeID">员工ID</param>
    public ECanDoReasons Develop(int InEmployeeID)
    {
        ECanDoReasons reason = CanDevelop();
        if (reason != ECanDoReasons.Success)
        {
            return reason;
        }

        // Develop uses its own flag, LockDevelop, so a pending develop request and a pending
        // strengthen request are tracked separately.
        HostRestaurant.LockDevelop = true;
        JsonObject mJsonObject = new JsonObject();
        mJsonObject.Add("employeeID", InEmployeeID);
        mJsonObject.Add("cookbookID", CookbookID);
        Debuger.Log(InEmployeeID + "--" + CookbookID);
        GameManager.singleton.UploadData("cs.handler.cookbookDevelop", mJsonObject, new CookbookDevelopResult(this));

        return reason;
    }
    #endregion

    #region 内部类
    /// <summary>
    /// Callback for the intensify request; it keeps a reference to the cookbook so it can reach the
    /// host restaurant's lock when the reply comes.
    /// </summary>
    private class CookbookStrengthenResult : INetWork
    {
        public CookbookStrengthenResult(raltavioGameObjectCookbook InHost)
        {
            Host = InHost;
        }

        /// <summary>
        /// 菜谱类对象
        /// </summary>
        public raltavioGameObjectCookbook Host { get; private set; }

        public override void ReturnSuccess()
        {
            Host.HostRestaurant.LockStrengthen = false;
        }

        /// <summary>
        /// Failure is logged, then the lock is cleared as on success, so a failed request does not
        /// leave strengthening blocked.
        /// </summary>
        public override void ReturnFail()
        {
            Debuger.Log("强化失败！");
            Host.HostRestaurant.LockStrengthen = false;
        }
    }

    /// <summary>
    /// Same shape as the strengthen callback, used for the time-fast request; both outcomes clear
    /// LockStrengthen without logging.
    /// </summary>
    private class CookbookQuickFinishStrengthenResult : INetWork
    {
        public CookbookQuickFinishStrengthenResult(raltavioGameObjectCookbook InHost)
        {
            Host = InHost;
        }

        /// <summary>
        /// 菜谱类对象
        /// </summary>
        public raltavioGameObjectCookbook Host { get; private set; }

        public override void ReturnSuccess()
        {
            Host.HostRestaurant.LockStrengthen = false;
        }

        public override void ReturnFail()
        {
            Host.HostRestaurant.LockStrengthen = false;
        }
    }

    /// <summary>
    /// Mirrors the strengthen callback but clears LockDevelop on success and on failure.
    /// </summary>
    private class CookbookDevelopResult : INetWork
    {
        public CookbookDevelopResult(raltavioGameObjectCookbook InHost)
        {
            Host = InHost;
        }

        /// <summary>
        /// 菜谱类对象
        /// </summary>
        public raltavioGameObjectCookbook Host { get; private set; }

        public override void ReturnSuccess()
        {
            Host.HostRestaurant.LockDevelop = false;
        }

        public override void ReturnFail()
        {
            Host.HostRestaurant.LockDevelop = false;
        }
    }
    #endregion
}
