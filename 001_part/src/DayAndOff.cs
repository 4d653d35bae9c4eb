/*
 * Shows an end-of-day or offline earnings summary on the first child panel and lists the non-zero
 * results. Start opens the offline summary when the stored online flag is 2, and ShowDayIncome is
 * called from outside. Both entry points set the mode, the heading text and the sprite before
 * SetData runs, because SetData branches on the mode. The isFirstTime flag makes the first day
 * summary read the stored guest count. Later day summaries sum and clear each restaurant's
 * paid-guest counter.
 */
using UnityEngine;

public class DayAndOff : MonoBehaviour
{
    private Transform mTrans;
    private enum TimeType
    {
        Off= 0,
        Day = 1,
        Default = 2,
    }
    /// <summary>
    /// Starts as Default, so SetData treats it like offline until a Show method sets it.
    /// </summary>
    private TimeType mType = TimeType.Default;
    /// <summary>
    /// Set in Start; cleared by the first day summary, so only that summary uses the stored guest
    /// count.
    /// </summary>
    private bool isFirstTime;
    //today's income
    string dayIncomeDis = "忙碌的一天结束了：";
    string offLine = "在您外出的这段时间内：";
    string dayIncomeSp = "ggz_meirijiesuan";
    string offLineSp = "ggz_lixianjiangli";

    void Start()
    {
        isFirstTime = true;
        mTrans = transform;
        if (SystemDataManager.m_DayMoney.GetDayIncomeInfo(EDayIncome.isOnline) == 2)/* day and off line*/
        {
            ShowOffLine();
        }
        
    }

    /// <summary>
    /// Sets the mode before SetData, which uses it to choose how to count guests and how to show
    /// the result.
    /// </summary>
    public void ShowOffLine()
    {
        mType = TimeType.Off;
        mTrans.GetChild(0).Find("Label_Type").GetComponent<UILabel>().text = offLine;
        mTrans.GetChild(0).Find("SpriteType").GetComponent<UISprite>().spriteName = offLineSp;
        SetData();
    }
    public void ShowDayIncome()
    {
        mType = TimeType.Day;
        mTrans.GetChild(0).Find("Label_Type").GetComponent<UILabel>().text = dayIncomeDis;
        mTrans.GetChild(0).Find("SpriteType").GetComponent<UISprite>().spriteName = dayIncomeSp;
        SetData();
    }

    void SetData()
    {
        int customNum, money, famous, power;
        if (mType == TimeType.Day)
        {
            // Only the first day summary takes the count from stored day-income data.
            if (isFirstTime)
            {
                isFirstTime = false;
                customNum = SystemDataManager.m_DayMoney.GetDayIncomeInfo(EDayIncome.customNum);
                raltavioGameGlobal.Singleton.Player.GetTodayServiceCusNums();// the stored count covers the guests paid so far
            }
            else
            {
                // Each later day summary adds up the paid guests of every restaurant and resets
                // each counter to 0. A second summary therefore counts only guests paid since the
                // previous one. For example, counters of 3 and 4 give 7 and leave both at 0.
                System.Collections.Generic.List<raltavioGameObjectRestaurant> rs = raltavioGameGlobal.Singleton.Player.GetRestaurantsList();
                int valueTemp = 0;
                for (int i = 0; i < rs.Count; i++)
                {
                    valueTemp += rs[i].CusManager.cusPayedNumersToday;
                    rs[i].CusManager.cusPayedNumersToday = 0;
                }
                customNum = valueTemp;
            }
        }
        else
        {
            customNum = SystemDataManager.m_DayMoney.GetDayIncomeInfo(EDayIncome.customNum);
        }
        money = SystemDataManager.m_DayMoney.GetDayIncomeInfo(EDayIncome.moneyNum);
        famous = SystemDataManager.m_DayMoney.GetDayIncomeInfo(EDayIncome.famousNum);
        power = SystemDataManager.m_DayMoney.GetDayIncomeInfo(EDayIncome.lowPower);

        // Power is not checked here, so a low-power count alone does not show the panel.
        if (customNum == 0 && money == 0 && famous == 0)
            return;
        Transform t = mTrans.GetChild(0);
        // Each row is hidden when its value is 0, so only non-zero results appear.
        if (customNum == 0)
            t.Find("Custom").gameObject.SetActive(false);
        else
        {
            t.Find("Custom").gameObject.SetActive(true);
            t.Find("Custom").Find("Label_CustomNum").GetComponent<UILabel>().text = customNum.ToString();
        }
        if (money == 0)
            t.Find("Coins").gameObject.SetActive(false);
        else
        {
            t.Find("Coins").gameObject.SetActive(true);
            t.Find("Coins").Find("Label_CashNum").GetComponent<UILabel>().text = money.ToString();
        }
        if (famous == 0)
            t.Find("MeiShi").gameObject.SetActive(false);
        else
        {
            t.Find("MeiShi").gameObject.SetActive(true);
            t.Find("MeiShi").Find("Label_FoodMoneyNum").GetComponent<UILabel>().text = famous.ToString();
        }
        if (power == 0)
            t.Find("Employee").gameObject.SetActive(false);
        else
        {
            t.Find("Employee").gameObject.SetActive(true);
            t.Find("Employee").Find("Label_EmployeeNum").GetComponent<UILabel>().text = power.ToString();
        }
        //scroll lines
        int ii = 2;// 0,1- first scroll one info
        string[] str = new string[5];
        string[] spr = new string[5];
        str[0] = "忙碌的一天结束了";
        spr[0] = string.Empty;
        str[1] = "您的店铺服务了 " + customNum+"位顾客";
        spr[1] = string.Empty;
        if (money != 0)
        {
            spr[ii] = "ggzy_00011";
            str[ii++] = "获得了 " + money;
        }
        if (famous != 0)
        {
            spr[ii] = "zuijijin";
            str[ii++] = "获得了 " + famous;
        }
        if (power != 0)

        {
            spr[ii] = string.Empty;
            str[ii++] = "有 " + power + " 个员工体力不足需要补充";
        }
        // Day summaries go to the scrolling window; offline summaries open the panel itself.
        if (mType == TimeType.Day)
            UIScrollWindow.Singleton.ShowUIWindow(ii, str, spr);
        else
            GUIManager.singleton.UISkip((mTrans.GetChild(0).gameObject), 0, true, true, true, false);

    }
}
