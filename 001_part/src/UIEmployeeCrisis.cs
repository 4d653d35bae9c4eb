/*
 * Watches the player's employees for drops in loyalty and power, and raises two popups. One is a
 * crisis panel that shows one low-loyalty employee at a time. The other is a one-tap power refill
 * panel that shows the crystal cost for all employees. Start subscribes to each employee's
 * LoyalNum and Power changes, queues employees already under 30 loyalty and shows the first of
 * them; SetDisable closes the panel and shows the next queued one. The loyalty and power handlers
 * open the same panels when a value falls. OnClickAddButton sends the refill request, and
 * uploadingPower blocks repeat clicks until ReturnSuccess or ReturnFail clears it.
 */
using UnityEngine;
using SimpleJson;
using System.Collections.Generic;
using System;

/// <summary>
/// 员工忠诚度表示
/// </summary>
public class UIEmployeeCrisis : INetWork
{
    /// <summary>
    /// 忠诚度低界面
    /// </summary>
    public GameObject crisis;
    /// <summary>
    /// 一键补充体力界面
    /// </summary>
    public GameObject addPower;
    /// <summary>
    /// 名称Label
    /// </summary>
    public UILabel m_name;
    /// <summary>
    /// 等级Label
    /// </summary>
    public UILabel m_level;
    /// <summary>
    /// 忠诚度Label
    /// </summary>
    public UILabel m_loyal;
    /// <summary>
    /// 愿望Label
    /// </summary>
    public UILabel m_confessions;
    /// <summary>
    /// 水晶数量
    /// </summary>
    public UILabel m_gold;
    /// <summary>
    /// 星星展示父节点
    /// </summary>
    public Transform star;
    /// <summary>
    /// 衣服
    /// </summary>
    public UISprite m_clothes;
    /// <summary>
    /// 头像
    /// </summary>
    public UISprite m_avatar;

    /// <summary>
    /// 正在上传一键补充体力，防止多次点击
    /// </summary>
    private bool uploadingPower;
    /// <summary>
    /// 忠诚度<30的员工列表
    /// </summary>
    private Queue<raltavioGameObjectEmployee> showQueue = new Queue<raltavioGameObjectEmployee>();

    void Start()
    {
        // One pass over the list subscribes each employee, queues those under 30 loyalty in list
        // order, and opens the refill panel for the first employee found at 5 power or less.
        List<raltavioGameObjectEmployee> employees = raltavioGameGlobal.Singleton.Player.GetAllEmployee();
        bool showPower = false;
        for (int i = 0, leng = employees.Count; i < leng; i++)
        {
            employees[i].RegisterPropertyChanged("LoyalNum", _CheckLoyal_WhenUpdateLoyal);
            employees[i].RegisterPropertyChanged("Power", _CheckPower_WhenUpdatePower);
            if (employees[i].LoyalNum < 30)
            {
                showQueue.Enqueue(employees[i]);
            }
            // showPower makes the refill panel open, and its cost be computed, at most once in
            // this pass, however many employees are low.
            if (!showPower && employees[i].Power <= 5)//体力不足
            {
                GUIManager.singleton.UISkip(addPower, 0, true, true, true, true);
                int goldNum = 0;
                // The cost covers every employee, not only the low one: (PowerMax - Power) * 10,
                // summed. Example: two employees with PowerMax 100 at power 4 and 80 give (96 +
                // 20) * 10 = 1160.
                for (int j = 0; j < leng; j++)
                {
                    raltavioGameObjectEmployee raltavioEmployeeData = employees[j];
                    goldNum += (raltavioEmployeeData.Data.PowerMax - raltavioEmployeeData.Power) * 10;
                }
                SetLabelText(m_gold, goldNum);
                showPower = true;
            }
        }
        // Only the head of the queue is shown now; the rest wait until SetDisable takes them one
        // by one.
        if (showQueue.Count > 0)
        {
            SetItemInfo(showQueue.Dequeue());
        }
    }
    /// <summary>
    /// 忠诚度低于30时，界面显示
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _CheckLoyal_WhenUpdateLoyal(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        // The values arrive as objects, so both are converted to int before comparing.
        int newValue = System.Convert.ToInt32(InValue);
        int oldValue = System.Convert.ToInt32(InOldValue);
        // Only a fall that ends at 30 or below opens the panel: 35 to 28 shows it, while 28 to 32
        // or 28 to 28 does not. The employee is shown at once, not queued, and replaces what the
        // panel showed.
        if (oldValue > newValue && newValue <= 30)
        {
            SetItemInfo(InGameObject as raltavioGameObjectEmployee);
        }
    }
    /// <summary>
    /// 体力低于5时，界面显示
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _CheckPower_WhenUpdatePower(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        int newValue = System.Convert.ToInt32(InValue);
        int oldValue = System.Convert.ToInt32(InOldValue);
        // Same falling-edge rule with a limit of 5, so 6 to 5 opens the refill panel; the total
        // cost is then recomputed from every employee's current power.
        if (oldValue > newValue && newValue <= 5)
        {
            GUIManager.singleton.UISkip(addPower, 0, true, true, true, true);
            int goldNum = 0;
            List<raltavioGameObjectEmployee> employees = raltavioGameGlobal.Singleton.Player.GetAllEmployee();
            for (int i = 0; i < employees.Count; i++)
            {
                raltavioGameObjectEmployee raltavioEmployeeData = employees[i];
                goldNum += (raltavioEmployeeData.Data.PowerMax - raltavioEmployeeData.Power) * 10;
            }
            SetLabelText(m_gold, goldNum);
        }
    }
    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="InEmployee"></param>
    public void SetItemInfo(raltavioGameObjectEmployee InEmployee)
    {
        // A null employee leaves the panel closed and unchanged.
        if (InEmployee == null)
        {
            return;
        }
        GUIManager.singleton.UISkip(crisis, 0, true, true, true, true);
        //名称           
        SetLabelText(m_name, InEmployee.EmployeeName);
        //等级
        SetLabelText(m_level, InEmployee.LevelNum);
        //忠诚度
        SetLabelText(m_loyal, InEmployee.LoyalNum);
        //愿望（语言表上的内容中的#替换）
        string hope = EmployeesLanguageDataManager.GetSingleton().GetLanguage(EmployeesLanguageType.Crisis);
        // Every # in the language text is replaced by the employee's hope text.
        hope = hope.Replace("#", InEmployee.Data.GetHope());
        SetLabelText(m_confessions, hope);
        hope = null;
        //头像
        SetSprite(m_avatar, ItemDataManager.GetSinglenton().GetData(InEmployee.EmployeeID).Icon);
        m_avatar.MakePixelPerfect();
        //服装
        SetClothes(InEmployee.State, InEmployee.Data.Sex);
        //星星
        SetStar(InEmployee.Data.Star);
    }
    /// <summary>
    /// 设置label
    /// </summary>
    /// <param name="label"></param>
    /// <param name="value"></param>
    private void SetLabelText(UILabel label, System.Object value)
    {
        // A missing label is skipped; value itself must not be null, since ToString is called on
        // it.
        if (label != null)
        {
            label.text = value.ToString();
        }
    }
    /// <summary>
    /// 设置sprite
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="value"></param>
    private void SetSprite(UISprite sprite, string value)
    {
        if (sprite != null)
        {
            sprite.spriteName = value;
        }
    }
    /// <summary>
    /// 设置星级
    /// </summary>
    /// <param name="starNum">1~5星</param>
    private void SetStar(int starNum)
    {
        // Only 1 to 5 is accepted. Children with an index below starNum are shown and the rest
        // hidden, so 3 shows children 0 to 2; repositionNow makes the UITable lay them out again.
        // Values out of range keep the old stars and log an error.
        if (starNum > 0 && starNum <= 5)
        {
            for (int i = 0; i < star.childCount; i++)
            {
                if (i < starNum)
                {
                    star.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    star.GetChild(i).gameObject.SetActive(false);
                }
            }
            star.GetComponent<UITable>().repositionNow = true;
        }
        else
        {
            Debuger.LogError("超出星级");
        }
    }
    /// <summary>
    /// 设置风格
    /// </summary>
    /// <param name="InState"></param>
    /// <param name="InSex"></param>
    private void SetClothes(int InState, ESex InSex)
    {
        // The sprite name is sex prefix plus profession digit. For example, a male cook gives
        // "ygyf_1" + "4" = "ygyf_14".
        string prefix = InSex == ESex.Male ? "ygyf_1" : "ygyf_0";
        // A state that matches no profession keeps the previous sprite, though MakePixelPerfect
        // still runs.
        if (InState == (int)EEmployeeProfession.Waiter)
        {
            SetSprite(m_clothes, prefix + "2");
        }
        else if (InState == (int)EEmployeeProfession.Kitchener)
        {
            SetSprite(m_clothes, prefix + "4");
        }
        else if (InState == (int)EEmployeeProfession.Cashier)
        {
            SetSprite(m_clothes, prefix + "1");
        }
        else if (InState == (int)EEmployeeProfession.Greeter)
        {
            SetSprite(m_clothes, prefix + "3");
        }
        else if (InState == (int)EEmployeeProfession.Null)
        {
            SetSprite(m_clothes, prefix + "0");
        }
        m_clothes.MakePixelPerfect();
    }
    /// <summary>
    /// 按下关闭按钮
    /// </summary>
    public void SetDisable()
    {
        // Closes the crisis panel, then reopens it with the next queued employee, so each close
        // steps through the queue until it is empty.
        GUIManager.singleton.UISkip(crisis, true, true, true, null, null);
        if (showQueue.Count > 0)
        {
            SetItemInfo(showQueue.Dequeue());
        }
    }
    /// <summary>
    /// 点击一键补充体力取消
    /// </summary>
    public void OnClickCancelButton()
    {
        // Only closes the refill panel; it does not clear uploadingPower.
        GUIManager.singleton.UISkip(addPower, true, true, true, null, null);
    }
    /// <summary>
    /// 点击一键补充体力
    /// </summary>
    public void OnClickAddButton()
    {
        // While a request is pending, further clicks do nothing. The packet carries employeeID 0
        // rather than one employee's ID, and this component is passed along with the request.
        if (!uploadingPower)
        {
            JsonObject inPacket = new JsonObject();
            inPacket.Add("employeeID", 0);
            GameManager.singleton.UploadData( "cs.handler.employeePower", inPacket, this);
            uploadingPower = true;
        }
    }
    /// <summary>
    /// 一键补充体力成功
    /// </summary>
    public override void ReturnSuccess()
    {
        // A result is ignored unless a refill request from this panel is pending; success closes
        // the refill panel.
        if (uploadingPower)
        {
            Debuger.Log("一键补充体力成功");
            GUIManager.singleton.UISkip(addPower, true, true, true, null, null);
            uploadingPower = false;
        }

    }

    /// <summary>
    /// 一键补充体力失败
    /// </summary>
    public override void ReturnFail()
    {
        // On failure the refill panel stays open, so the button can be pressed again.
        if (uploadingPower)
        {
            Debuger.Log("一键补充体力失败");
            uploadingPower = false;
        }
    }
}
