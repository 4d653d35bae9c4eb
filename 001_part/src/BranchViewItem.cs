/*
 * One branch-restaurant slot in the branch list, whose GameObject name is parsed as the restaurant
 * id. Each time it is enabled it looks up the player's restaurant with that id and shows one of
 * three panels: open conditions when there is no restaurant, a countdown for state 2, or the
 * opened view for state 0. Property-change callbacks on the player and the restaurant refresh the
 * panel when the restaurant is added or its countdown ends. While counting down, TimeCount runs
 * once a second and scales the speed-up price by the fraction of time remaining. SeckillTime sends
 * the speed-up request, and the uploading flag blocks repeats until ReturnSuccess or ReturnFail.
 */
using UnityEngine;
using SimpleJson;
using System.Collections.Generic;
using System;
using System.Linq;

public class BranchViewItem : INetWork {

    //广播用的属性，方便找到对应的餐馆
    int restaurantId;
    /// <summary>
    /// Null while the player has no restaurant with this id, which makes SetInfo show the
    /// open-conditions panel.
    /// </summary>
    raltavioGameObjectRestaurant restaurantData;

    public GameObject OpenCondition;                                //开新店面的状态
    public GameObject Opening;          //开餐馆中的状态，快速功能请求中的状态
    public GameObject Opened;                //餐馆已经开了的状态

    public Transform OpenCondition_Condition;              //开新店面的必要条件
    public GameObject OpenCondition_OpenButton; 
    /// <summary>
    /// Gets the next opening's requirements and this slot's id from OnClickOpenButton.
    /// </summary>
    public BranchCheckView OpenCondition_CheckView;
    public UILabel Opening_CDTime;                        //开新店时倒计时的文字
    /// <summary>
    /// Shows cdMoney and is rewritten on every tick.
    /// </summary>
    public UILabel Opening_CDMoney;
    public UISprite Opening_CDMoneySprite;
    public UISlider Opening_Progress;                            //倒计时的进度条

    /// <summary>
    /// Speed-up confirmation box; it is refreshed on each tick and given this item as its handle
    /// when opened.
    /// </summary>
    public BranchCheckSeckillTime Opening_SeckillTimeCheckBox;

    public UILabel Opened_Name;                        //开店后显示名字
    public Transform Opened_Star;                                //开店后显示星星
    public UIButton Opened_VistitButton;                      //拜访按钮

    //餐馆剩余时间以秒为单位
    int restTime;
    /// <summary>
    /// Full countdown length from the config; divisor for the progress bar, so a zero here leaves
    /// the bar unchanged.
    /// </summary>
    float restTimeSum;

    //是否播放倒计时
    bool isOpening;

    //拜访和快速开店功能按钮共用，加这样一个参数
    [HideInInspector]
    public int cdMoney;
    /// <summary>
    /// Full speed-up price and currency; cdMoney is this amount scaled by the fraction of time
    /// remaining.
    /// </summary>
    [HideInInspector]
    public Money cdMoneySum;

    /// <summary>
    /// True while a speed-up request is pending; cleared by ReturnSuccess or ReturnFail, so further
    /// clicks send nothing until then.
    /// </summary>
    bool uploading;

    /// <summary>
    /// The name must parse as an integer, because a non-numeric name makes Convert.ToInt32 throw.
    /// </summary>
    void Awake() {
        restaurantId = System.Convert.ToInt32(name);
    }

    /// <summary>
    /// Re-reads the restaurant on every enable, so the panel reflects changes made while it was
    /// hidden.
    /// </summary>
    void OnEnable() {
        
        restaurantData = raltavioGameGlobal.Singleton.Player.GetRestaurantById(restaurantId);
        SetInfo();
    }

    /// <summary>
    /// Chooses the panel from the restaurant's state; any state other than 2 or 0 leaves panels and
    /// isOpening as they were.
    /// </summary>
    void SetInfo() {
        if (restaurantData == null) {
            Opened.SetActive(false);
            Opening.SetActive(false);
            OpenCondition.SetActive(true);
            // Waits for a restaurant to be added; the handler unregisters itself after its first
            // call.
            raltavioGameGlobal.Singleton.Player.RegisterPropertyChanged("RestaurantAdd", _UpdateThisView_WhenRestaurantAdd);
            SetOpenCondition();
            isOpening = false;
        }
        else if(restaurantData.State == 2) {
            Opened.SetActive(false);
            OpenCondition.SetActive(false);
            Opening.SetActive(true);

            // Unregistering before registering keeps repeated enables from stacking duplicate
            // RestTime handlers.
            restaurantData.UnRegisterPropertyChanged("RestTime", _UpdateRestTime_WhenRestTimeChanged);
            restaurantData.RegisterPropertyChanged("RestTime", _UpdateRestTime_WhenRestTimeChanged);
            
            //取到当前开启的餐厅个数
            int openedRestaurantNum = raltavioGameGlobal.Singleton.Player.GetOpenedRestaurantsCount();
            //对应取开启数量+1的店铺需求
            OpenRestaurantData openRestaurantData = OpenRestaurantDataManager.GetSinglenton().GetData(openedRestaurantNum + 1);
            // Without a config row for the next opening the countdown is not started, though
            // isOpening is still set below.
            if(openRestaurantData != null) {
                cdMoneySum = openRestaurantData.CDMoney;         //拿到快速开店的所需钻石
                // restTime is held in seconds, as the hour and minute split in TimeCount shows.
                restTime = TimeManager.singlenton.CountCDTime(restaurantData.RestTime);           //计算倒计时
                restTimeSum = openRestaurantData.CDTime;         //拿到餐厅开店所需时间，用来算倒计时进度条
                Opening_CDMoneySprite.spriteName = (openRestaurantData.CDMoney.MoneyType == EMoney.Gold) ? "gy_00002" : "gy_00003";   //设置钱的图片
                // Ticks once a second starting now, in place of an earlier enable's ticking; cancelled
                // when the restaurant reaches state 0.
                CancelInvoke("TimeCount");
                InvokeRepeating("TimeCount", 0, 1);
            }
            isOpening = true;   //标记返回时要停止倒计时
        }
        else if(restaurantData.State == 0) {
            OpenCondition.SetActive(false);
            Opening.SetActive(false);
            Opened.SetActive(true);

            Opened_VistitButton.enabled = true;
            Opened_Name.text = restaurantData.RestaurantName;
            SetStar(restaurantData.LevelNum, Opened_Star);
            isOpening = false;
        }
    }

    /// <summary>
    /// Shows the first starNum children of mTran, hides the rest, then asks the UITable to
    /// re-layout; counts outside 1 to 5 leave the stars untouched. For example, starNum 3 with 5
    /// children turns on children 0 to 2 and hides 3 and 4.
    /// </summary>
    void SetStar(int starNum, Transform mTran) {
        if (starNum > 0 && starNum <= 5) {
            for(int i = 0; i < mTran.childCount; ++i) {
                if(i < starNum) {
                    mTran.GetChild(i).gameObject.SetActive(true);
                }
                else {
                    mTran.GetChild(i).gameObject.SetActive(false);
                }
            }
            mTran.GetComponent<UITable>().repositionNow = true;
        }
    }

    /// <summary>
    /// For the next opening, lists each existing restaurant with the star level it must reach, but
    /// only when the player has 1 or 2 restaurants; other counts leave the rows as they were. The
    /// count here is the full restaurant list, so the config row read is count + 1.
    /// </summary>
    void SetOpenCondition() {
        List<raltavioGameObjectRestaurant> playerRestaurants = raltavioGameGlobal.Singleton.Player.GetRestaurantsList();
        int openedRestaurantNum = playerRestaurants.Count;
        OpenRestaurantData openRestaurantData = OpenRestaurantDataManager.GetSinglenton().GetData(openedRestaurantNum + 1);
        if (openRestaurantData == null) return;

        if (openedRestaurantNum > 0 && openedRestaurantNum < 3) {
            for(int i = 0; i < OpenCondition_Condition.childCount; i++) {
                Transform checkChild = OpenCondition_Condition.GetChild(i);
                // Row i shows restaurant i and LevelList[i]; the extra bounds keep a short list
                // from being indexed out of range. With 2 restaurants and 4 rows, rows 0 and 1 are
                // filled and rows 2 and 3 are hidden.
                if (i < openedRestaurantNum && i < playerRestaurants.Count && i < openRestaurantData.LevelList.Count) {
                    checkChild.gameObject.SetActive(true);
                    Transform name = checkChild.FindChild("Name");
                    if(name != null) {
                        name.GetComponent<UILabel>().text = playerRestaurants[i].RestaurantName + "店达到";
                    }
                    Transform mTran = checkChild.FindChild("Star");
                    if (mTran != null) {
                        SetStar(openRestaurantData.LevelList[i], mTran);
                    }
                }
                else {
                    checkChild.gameObject.SetActive(false);
                }
            }
            OpenCondition_Condition.GetComponent<UITable>().repositionNow = true;
        }
    }

    /// <summary>
    /// 每次倒计时减1
    /// </summary>
    void TimeCount() {
        // Decrements before formatting, so the label shows the time left after this tick; at zero
        // nothing changes, but the ticks go on until the RestTime handler cancels them.
        if(restTime > 0) {
            restTime--;

            // For example, restTime 3725 gives h = 1 and m = 2, shown as 01:02; seconds are
            // dropped.
            int h = restTime / 3600;
            int m = restTime % 3600 / 60;
            string hStr = (h < 10) ? ("0" + h) : h.ToString();
            string mStr = (m < 10) ? ("0" + m) : m.ToString();
            Opening_CDTime.text = hStr + ":" + mStr;
            if(restTimeSum != 0) {
                // Fraction of time left, computed in float because restTimeSum is a float; 1800 of
                // 3600 gives 0.5.
                Opening_Progress.value = restTime / restTimeSum;
            }

            //计算快速开店所需钱数
            cdMoney = (int)(Opening_Progress.value * cdMoneySum.MoneyValue);
            Opening_CDMoney.text = cdMoney.ToString();

            // Refreshes the confirmation box so it reflects this tick's price.
            Opening_SeckillTimeCheckBox.SetInfo();
        }
    }

    /// <summary>
    /// Runs on every RestTime change but acts only once the countdown view is showing and the
    /// restaurant is finished (state 0 and RestTime 0). It then stops the ticks, switches to the
    /// opened panel, draws the new restaurant and removes itself.
    /// </summary>
    void _UpdateRestTime_WhenRestTimeChanged(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue) {
        if (isOpening && restaurantData.State == 0 && restaurantData.RestTime == 0) {
            CancelInvoke("TimeCount");
            SetInfo();
            raltavioDrawGameObject.Singleton.DrawNewRestaurant(InGameObject as raltavioGameObjectRestaurant);
            restaurantData.UnRegisterPropertyChanged("RestTime", _UpdateRestTime_WhenRestTimeChanged);
        }
    }

    /// <summary>
    /// Runs when the player gains a restaurant; it re-reads this slot's restaurant, refreshes the
    /// panel, then drops this subscription.
    /// </summary>
    void _UpdateThisView_WhenRestaurantAdd(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue) {
        restaurantData = raltavioGameGlobal.Singleton.Player.GetRestaurantById(restaurantId);
        SetInfo();
        raltavioGameGlobal.Singleton.Player.UnRegisterPropertyChanged("RestaurantAdd", _UpdateThisView_WhenRestaurantAdd);
    }

    /// <summary>
    /// Checks the balance in the price's currency against cdMoney and shows a shortage dialog if it
    /// is too low; otherwise it sends a timeFast request for this restaurant.
    /// </summary>
    public void SeckillTime() {
        if(uploading == false) {
            if (cdMoneySum.MoneyType == EMoney.Gold && raltavioGameGlobal.Singleton.Player.RoleGold < cdMoney) {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, Tips.lackGold);
                return;
            }
            if (cdMoneySum.MoneyType == EMoney.RMB && raltavioGameGlobal.Singleton.Player.RoleRMB < cdMoney) {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, Tips.lackRMB);
                return;
            }
            JsonObject json = new JsonObject();
            // The type is sent as the enum's GetHashCode, which for an int-based enum is its
            // numeric value.
            json.Add("nType", ETimeFast.Restaurant.GetHashCode());
            json.Add("itemID", restaurantId);
            GameManager.singleton.UploadData("cs.handler.timeFast", json, this);
            uploading = true;
        }
    }

    /// <summary>
    /// Closes the confirmation box through its no-speed-up handler once the request is accepted.
    /// </summary>
    public override void ReturnSuccess() {
        uploading = false;
        Opening_SeckillTimeCheckBox.OnClickNoSeckillTime();
    }

    public override void ReturnFail() {
        uploading = false;
    }

    /// <summary>
    /// 点击时将本条数据标记为当前，并显示对应的CheckView
    /// </summary>
    public void OnClickOpenButton() {
        int openedRestaurantNum = raltavioGameGlobal.Singleton.Player.GetOpenedRestaurantsCount();
        OpenRestaurantData openRestaurantData = OpenRestaurantDataManager.GetSinglenton().GetData(openedRestaurantNum + 1);
        if(openRestaurantData != null) {
            OpenCondition_CheckView.SetInfo(openRestaurantData, restaurantId);
        }
        else {
            Debuger.LogError("不能再开了");
        }
    }

    public void OnClickSeckillTime() {
        Opening_SeckillTimeCheckBox.gameObject.SetActive(true);
        if (Opening_SeckillTimeCheckBox != null) {
            // Passes this item so the box can act on it.
            Opening_SeckillTimeCheckBox.SetHandle(this);
        }
        else {
            Debuger.LogError("没找到");
        }
    }

    /// <summary>
    /// 拜访
    /// </summary>
    public void OnClickVisitButton() {
        // Visiting the restaurant that is already current does nothing.
        if(raltavioGameGlobal.Singleton.Player.NowReataurantID == restaurantId) {
            return;
        }

        //找到切换前的餐馆
        raltavioGameObjectRestaurant restaurantQuit = raltavioGameGlobal.Singleton.Player.GetNowRestaurant();

        //切换到被点击的餐馆ID，找到对应数据
        raltavioGameGlobal.Singleton.Player.NowReataurantID = restaurantId;
        raltavioGameObjectRestaurant restaurantData = raltavioGameGlobal.Singleton.Player.GetRestaurantById(restaurantId);

        if (restaurantData == null) {
            Debuger.LogError("没找到要访问的店铺");
            return;
        }

        //绘制对应餐馆
        raltavioDrawGameObject.Singleton.SetActiveRestaurant(restaurantData);

        //GUI切换
        GUIManager.singleton.RegistAndUnRegist(restaurantQuit, restaurantData);

        Debuger.Log("拜访" + restaurantId + "号店");
    }
}
