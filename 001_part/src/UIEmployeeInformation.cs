/*
 * Shows the full details of one employee and sends the upgrade, loyalty, power, rest and fire
 * requests for it. SetInfo fills the widgets from the employee and its data tables and subscribes
 * to the employee's stat changes and the player's Sauce count, so the widgets follow later
 * changes. On first open it also builds ShowList, the sorted list that the left and right arrows
 * cycle through. Each arrow click calls SetInfo again, which first unsubscribes the previous
 * employee. A flag per action blocks repeat clicks, and ReturnSuccess and ReturnFail use those
 * flags to tell which request answered.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;
using System;
using System.Collections.Generic;

/// <summary>
/// 员工详细信息界面
/// </summary>
public class UIEmployeeInformation : INetWork
{
    /// <summary>
    /// 头像
    /// </summary>
    public UISprite avatar;
    /// <summary>
    /// 布娃娃
    /// </summary>
    public UISprite clothes;
    /// <summary>
    /// 解雇或休息
    /// </summary>
    public UISprite fireOrRest;
    /// <summary>
    /// 培养所需道具的图标
    /// </summary>
    public UISprite cultivatePropItem;
    /// <summary>
    /// 培养所需货币类型
    /// </summary>
    public UISprite cultivateCostType;
    /// <summary>
    /// 忠诚度所需货币类型
    /// </summary>
    public UISprite loyalCostType;
    /// <summary>
    /// 体力条后背
    /// </summary>
    public UISprite powerSliderBgk;
    /// <summary>
    /// 体力条前景
    /// </summary>
    public UISprite powerSliderFgk;
    /// <summary>
    /// 员工名称
    /// </summary>
    public UILabel ename;
    /// <summary>
    /// 当前等级
    /// </summary>
    public UILabel level;
    /// <summary>
    /// 当前薪资
    /// </summary>
    public UILabel salary;
    /// <summary>
    /// 员工愿望
    /// </summary>
    public UILabel hope;
    /// <summary>
    /// 厨艺
    /// </summary>
    public UILabel character;
    /// <summary>
    /// 菜谱
    /// </summary>
    public UILabel cooking;
    /// <summary>
    /// 扫地
    /// </summary>
    public UILabel charm;
    /// <summary>
    /// 研发
    /// </summary>
    public UILabel develop;
    /// <summary>
    /// 烹饪速度
    /// </summary>
    public UILabel speed;
    /// <summary>
    /// 员工简介
    /// </summary>
    public UILabel introduction;
    /// <summary>
    /// 培养所需道具的数量
    /// </summary>
    public UILabel cultivatePropCount;
    /// <summary>
    /// 培养所需道具的名称
    /// </summary>
    public UILabel cultivatePropName;
    /// <summary>
    /// 培养所需货币数量
    /// </summary>
    public UILabel cultivateCost;
    /// <summary>
    /// 忠诚度
    /// </summary>
    public UILabel loyal;
    /// <summary>
    /// 提升忠诚度所需货币数量
    /// </summary>
    public UILabel loyalCost;
    /// <summary>
    /// 补充体力所需数量
    /// </summary>
    public UILabel addPowerCost;
    /// <summary>
    /// 星星table
    /// </summary>
    public UITable star;
    /// <summary>
    /// 体力滑块
    /// </summary>
    public UISlider powerSlider;
    /// <summary>
    /// 解雇确认界面
    /// </summary>
    public GameObject fireCheck;
    /// <summary>
    /// 当前索引
    /// </summary>
    private int showIndex = 0;
    /// <summary>
    /// 员工数据
    /// </summary>
    public raltavioGameObjectEmployee EmployeeRaltavioData
    {
        // Only SetInfo assigns this. The handlers and buttons read the employee from here without
        // a null check, so SetInfo must run before any of them.
        private set;
        get;
    }
    /// <summary>
    /// 展示的员工列表
    /// </summary>
    private List<raltavioGameObjectEmployee> ShowList = new List<raltavioGameObjectEmployee>();
    /// <summary>
    /// 正在上传强化，防止多次点击
    /// </summary>
    private bool uploadingCultivate = false;
    /// <summary>
    /// 正在上传增加忠诚度，防止多次点击
    /// </summary>
    private bool uploadingStimulat = false;
    /// <summary>
    /// 正在上传补充体力，防止多次点击
    /// </summary>
    private bool uploadingPower = false;
    /// <summary>
    /// 正在上传休息，防止多次点击
    /// </summary>
    private bool uploadingRest = false;
    /// <summary>
    /// 正在上传解雇，防止多次点击
    /// </summary>
    private bool uploadingFire = false;
    /// <summary>
    /// 初始化信息
    /// </summary>
    public void SetInfo(raltavioGameObjectEmployee InEmployee)
    {
        // A null employee is ignored, and the panel keeps its current content.
        if (InEmployee == null)
        {
            return;
        }
        // The list is built only when the panel is inactive, that is, while it is being opened.
        // Arrow clicks call SetInfo while the panel is active, so ShowList and showIndex stay as
        // they are.
        if (!gameObject.activeSelf)
        {
            GUIManager.singleton.UISkip(gameObject, true, true, true, null, null);
            var state = (EEmployeeProfession)InEmployee.State;
            // Employees with the Null profession are listed from the whole player; any other
            // profession is listed from the employee's own restaurant only.
            if (state == EEmployeeProfession.Null)
            {
                ShowList = raltavioGameGlobal.Singleton.Player.GetEmployeeByProfession(state);
            }
            else
            {
                ShowList = raltavioGameGlobal.Singleton.Player.GetRestaurantById(InEmployee.RestaurantID).GetEmployeeByProfession(state);
            }
            ShowList.Sort();
            // Sorting comes first so that showIndex matches the order the arrows walk. IndexOf
            // gives -1 if the employee is not in the list; a right click then moves to index 0 and
            // a left click to the last entry.
            showIndex = ShowList.IndexOf(InEmployee);
        }
        // Handlers must be removed while EmployeeRaltavioData still points at the previous
        // employee. After the assignment they could no longer be detached from it and would keep
        // writing its values into this panel.
        UnRegisterPropertyChanged();
        EmployeeRaltavioData = InEmployee;
        SetClothes(InEmployee.State, InEmployee.Data.Sex);
        var itemData = ItemDataManager.GetSinglenton().GetData(InEmployee.Data.GetFosterItemId());
        // If the foster item is not in the item table, the item name and icon keep what the
        // previous employee showed, and an error is logged.
        if (itemData != null)
        {
            SetLabel(cultivatePropName, itemData.Name);
            SetSprite(cultivatePropItem, "8001");
        }
        else
        {
            Debuger.LogError("Item表找不到" + InEmployee.Data.GetFosterItemId());
        }

        SetSprite(avatar, InEmployee.ItemData.Icon);
        avatar.MakePixelPerfect();
        // The button always starts as yg_jiegu here; only the State handler switches it to
        // yg_xiuxi.
        SetSprite(fireOrRest, "yg_jiegu");
        // Gold shows ggzy_00011 and any other money type shows ggzy_00013; the loyalty cost icon
        // follows the same rule.
        SetSprite(cultivateCostType, InEmployee.Data.GetFosterMoneyType() == EMoney.Gold ? "ggzy_00011" : "ggzy_00013");
        SetSprite(loyalCostType, InEmployee.Data.GetLoyalMoneyType() == EMoney.Gold ? "ggzy_00011" : "ggzy_00013");
        SetLabel(ename, InEmployee.ItemData.Name);
        SetLabel(level, InEmployee.LevelNum);
        SetLabel(salary, InEmployee.Data.GetPay(InEmployee.LevelNum));
        SetLabel(hope, InEmployee.Data.GetHope());
        SetLabel(character, InEmployee.Data.Speciality);
        SetLabel(cooking, InEmployee.Cook);
        SetLabel(charm, InEmployee.Charm);
        SetLabel(develop, InEmployee.Develop);
        SetLabel(speed, InEmployee.Speed);
        SetLabel(introduction, InEmployee.Data.Back);
        SetLabel(cultivatePropCount, raltavioGameGlobal.Singleton.Player.GetSaucesCount(InEmployee.Data.GetFosterItemId()));
        SetLabel(cultivateCost, InEmployee.Data.GetFosterMoney());
        SetStar(InEmployee.Data.Star);
        SetLabel(loyal, InEmployee.LoyalNum);
        SetLabel(loyalCost, InEmployee.Data.GetLoyalMoney());
        SetLabel(addPowerCost, InEmployee.AddPowerCost);
        // The bar length scales with PowerMax in integer math, 6 * PowerMax / 10, so 100 gives 60
        // and 25 gives 15. The foreground gets the same width.
        powerSliderBgk.width = 6 * InEmployee.Data.PowerMax / 10;
        powerSliderFgk.width = powerSliderBgk.width;
        // Power / 10 is integer division, so the slider moves in steps of 10 power. Power 57 with
        // PowerMax 100 gives 5 * 0.1 = 0.5, and Power 9 gives 0.
        powerSlider.value = Mathf.RoundToInt(InEmployee.Power / 10) * (10f / InEmployee.Data.PowerMax);
        // Each registration here has a matching removal in UnRegisterPropertyChanged. A new
        // subscription added here needs one there too, or it stays attached after the panel moves
        // to another employee.
        EmployeeRaltavioData.RegisterPropertyChanged("Cook", _UpdateCooking_WhenUpdateCook);
        EmployeeRaltavioData.RegisterPropertyChanged("Charm", _UpdateCharm_WhenUpdateCharm);
        EmployeeRaltavioData.RegisterPropertyChanged("Develop", _UpdateDevelop_WhenUpdateDevelop);
        EmployeeRaltavioData.RegisterPropertyChanged("Speed", _UpdateSpeed_WhenUpdateSpeed);
        EmployeeRaltavioData.RegisterPropertyChanged("LoyalNum", _UpdateLoyal_WhenUpdateLoyalNum);
        EmployeeRaltavioData.RegisterPropertyChanged("State", _UpdateFireOrRest_WhenUpdateState);
        EmployeeRaltavioData.RegisterPropertyChanged("Power", _UpdatePower_WhenUpdatePower);
        // This registration on Player is removed in UnRegisterPropertyChanged together with the
        // employee handlers.
        raltavioGameGlobal.Singleton.Player.RegisterPropertyChanged("Sauce", _UpdateSauce_WhenUpdateSauce);
        // Runs on every SetInfo, including arrow clicks, so a tutorial waiting at the matching
        // step advances as soon as any employee is shown.
        CheckTutorial();
    }

    /// <summary>
    /// 厨艺更新
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _UpdateCooking_WhenUpdateCook(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        // The target is read from the employee rather than from InValue, and the label counts up
        // to it over time.
        StartCoroutine(SetLabelScroll(cooking, EmployeeRaltavioData.Cook));
    }

    /// <summary>
    /// 扫地更新
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _UpdateCharm_WhenUpdateCharm(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        StartCoroutine(SetLabelScroll(charm, EmployeeRaltavioData.Charm));
    }

    /// <summary>
    /// 研发更新
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _UpdateDevelop_WhenUpdateDevelop(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        StartCoroutine(SetLabelScroll(develop, EmployeeRaltavioData.Develop));
    }

    /// <summary>
    /// 烹饪速度更新
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _UpdateSpeed_WhenUpdateSpeed(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        StartCoroutine(SetLabelScroll(speed, EmployeeRaltavioData.Speed));
    }

    /// <summary>
    /// 忠诚度更新
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _UpdateLoyal_WhenUpdateLoyalNum(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        // Loyalty is set directly, without the counting animation the stat labels use.
        SetLabel(loyal, EmployeeRaltavioData.LoyalNum);
    }

    /// <summary>
    /// 体力更新
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _UpdatePower_WhenUpdatePower(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        // Same width and slider formula as in SetInfo; the two must stay in step, or the bar
        // changes shape when power updates.
        powerSliderBgk.width = 6 * EmployeeRaltavioData.Data.PowerMax / 10;
        powerSliderFgk.width = powerSliderBgk.width;
        powerSlider.value = Mathf.RoundToInt(EmployeeRaltavioData.Power / 10) * (10f / EmployeeRaltavioData.Data.PowerMax);
        SetLabel(addPowerCost, EmployeeRaltavioData.AddPowerCost);
    }

    /// <summary>
    /// 在职或休息状态更新
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _UpdateFireOrRest_WhenUpdateState(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        // State 0 shows yg_jiegu and any other value shows yg_xiuxi. State decides which list the
        // employee belongs to, so ShowList and showIndex are rebuilt here the same way SetInfo
        // builds them, after the manager view is refreshed.
        SetSprite(fireOrRest, EmployeeRaltavioData.State == 0 ? "yg_jiegu" : "yg_xiuxi");
        UIEmployeeManager.Singleton.RefreshView();
        var state = (EEmployeeProfession)EmployeeRaltavioData.State;
        if (state == EEmployeeProfession.Null)
        {
            ShowList = raltavioGameGlobal.Singleton.Player.GetEmployeeByProfession(state);
        }
        else
        {
            ShowList = raltavioGameGlobal.Singleton.Player.GetRestaurantById(EmployeeRaltavioData.RestaurantID).GetEmployeeByProfession(state);
        }
        ShowList.Sort();
        showIndex = ShowList.IndexOf(EmployeeRaltavioData);
    }

    /// <summary>
    /// 道具数量更新
    /// </summary>
    /// <param name="InGameObject"></param>
    /// <param name="InPropertyName"></param>
    /// <param name="InValue"></param>
    /// <param name="InOldValue"></param>
    private void _UpdateSauce_WhenUpdateSauce(raltavioGameObjectBase InGameObject, string InPropertyName, System.Object InValue, System.Object InOldValue)
    {
        // The count is read again for the current employee's foster item, so any Sauce change
        // refreshes it, whichever item changed.
        SetLabel(cultivatePropCount, raltavioGameGlobal.Singleton.Player.GetSaucesCount(EmployeeRaltavioData.Data.GetFosterItemId()));
    }

    /// <summary>
    /// A null sprite is logged and skipped, so an unassigned widget does not stop the rest of
    /// SetInfo.
    /// </summary>
    private void SetSprite(UISprite InSprite, string SpriteName)
    {
        if (InSprite == null)
        {
            Debuger.LogError("参数为空");
            return;
        }
        InSprite.spriteName = SpriteName;
    }

    /// <summary>
    /// Same null rule as SetSprite; Content itself must be non-null, because ToString is called on
    /// it.
    /// </summary>
    private void SetLabel(UILabel InLabel, System.Object Content)
    {
        if (InLabel == null)
        {
            Debuger.LogError("参数为空");
            return;
        }
        InLabel.text = Content.ToString();
    }

    /// <summary>
    /// The label must already hold an integer, since its text is parsed with Convert.ToInt32. A
    /// value at or below the one shown is set at once. A higher value counts up by 1 every 0.01
    /// seconds, so 12 to 15 shows 13, 14 and 15.
    /// </summary>
    private IEnumerator SetLabelScroll(UILabel InLabel, int Content)
    {
        int current = Convert.ToInt32(InLabel.text);
        if (current >= Content)
        {
            InLabel.text = Content.ToString();
            yield break;
        }
        while (current < Content)
        {
            current++;
            InLabel.text = current.ToString();
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// 设置星级
    /// </summary>
    /// <param name="starNum">1~5星</param>
    private void SetStar(int starNum)
    {
        // Accepts 1 to 5: children with an index below starNum are shown and the rest hidden, then
        // the table lays them out again. Values out of range keep the old stars and log the
        // employee ID.
        if (starNum > 0 && starNum <= 5)
        {
            Transform container = star.transform;
            for (int i = 0; i < container.childCount; i++)
            {
                if (i < starNum)
                {
                    container.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    container.GetChild(i).gameObject.SetActive(false);
                }
            }
            container.GetComponent<UITable>().repositionNow = true;
        }
        else
        {
            Debuger.LogError(EmployeeRaltavioData.EmployeeID + "超出星级");
        }
    }

    /// <summary>
    /// 设置风格
    /// </summary>
    /// <param name="InState"></param>
    /// <param name="InSex"></param>
    private void SetClothes(int InState, ESex InSex)
    {
        // The sprite name is the sex prefix plus a profession digit, so a female waiter gives
        // ygyf_0 + 2 = ygyf_02. A state that matches no profession keeps the previous sprite.
        string prefix = InSex == ESex.Male ? "ygyf_1" : "ygyf_0";
        if (InState == (int)EEmployeeProfession.Waiter)
        {
            SetSprite(clothes, prefix + "2");
        }
        else if (InState == (int)EEmployeeProfession.Kitchener)
        {
            SetSprite(clothes, prefix + "4");
        }
        else if (InState == (int)EEmployeeProfession.Cashier)
        {
            SetSprite(clothes, prefix + "1");
        }
        else if (InState == (int)EEmployeeProfession.Greeter)
        {
            SetSprite(clothes, prefix + "3");
        }
        else if (InState == (int)EEmployeeProfession.Null)
        {
            SetSprite(clothes, prefix + "0");
        }
        clothes.MakePixelPerfect();
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    public void OnClickCloseButton()
    {
        GUIManager.singleton.UISkip(gameObject, true, true, true, null, null);
    }

    /// <summary>
    /// 点击左侧按钮
    /// </summary>
    public void OnClickLeftButton()
    {
        // Moves back one place and wraps from the first entry to the last, so with 4 employees
        // index 0 becomes 3. SetInfo runs while the panel is active, so the list is not rebuilt.
        if (ShowList.Count > 0)
        {
            showIndex--;
            if (showIndex < 0)
            {
                showIndex = ShowList.Count - 1;
            }
            if (showIndex < ShowList.Count)
            {
                SetInfo(ShowList[showIndex]);
            }
        }
    }
    /// <summary>
    /// 点击右侧按钮
    /// </summary>
    public void OnClickRightButton()
    {
        // Moves forward one place and wraps from the last entry to index 0.
        if (ShowList.Count > 0)
        {
            showIndex++;
            if (showIndex >= ShowList.Count)
            {
                showIndex = 0;
            }
            if (showIndex < ShowList.Count)
            {
                SetInfo(ShowList[showIndex]);
            }
        }
    }
    /// <summary>
    /// 点击提升厨艺
    /// </summary>
    public void OnClickCultivateButton()
    {
        // The local check runs first; if it fails, DealWithCheckResult only shows a message and
        // nothing is sent. On success the request goes out unless one is already pending, and the
        // tutorial advances if it is at (2009, 1).
        var checkValue = EmployeeRaltavioData.CanStrengthen();
        if (checkValue != ECanDoReasons.Success)
        {
            DealWithCheckResult(checkValue);
        }
        else
        {
            if (!uploadingCultivate)
            {
                JsonObject inPacket = new JsonObject();
                inPacket.Add("employeeID", EmployeeRaltavioData.EmployeeID);
                GameManager.singleton.UploadData( "cs.handler.employeeIntensify", inPacket, this);
                uploadingCultivate = true;
                if (TutorialManager.isInTutorialMode)
                {
                    if (TutorialManager.GetSingleton().isTheTask(2009,1))
                    {
                        TutorialManager.singleton.NextTutorialStep();
                    }
                }
            }
        }
    }
    /// <summary>
    /// 点击提升忠诚度
    /// </summary>
    public void OnClickStimulateButton()
    {
        // Same order as the cultivate button, with CanLoyalStrengthen, the employeeLoyal request
        // and tutorial task (2012, 1).
        var checkValue = EmployeeRaltavioData.CanLoyalStrengthen();
        if (checkValue != ECanDoReasons.Success)
        {
            DealWithCheckResult(checkValue);
        }
        else
        {
            if (!uploadingStimulat)
            {
                JsonObject inPacket = new JsonObject();
                inPacket.Add("employeeID", EmployeeRaltavioData.EmployeeID);
                GameManager.singleton.UploadData( "cs.handler.employeeLoyal", inPacket, this);
                uploadingStimulat = true;
                if (TutorialManager.isInTutorialMode)
                {
                    if (TutorialManager.singleton.isTheTask(2012, 1))
                    {
                        TutorialManager.singleton.NextTutorialStep();
                    }
                }
            }
        }
    }
    /// <summary>
    /// 一键补充体力
    /// </summary>
    public void OnClickAddPowerButton()
    {
        // Here the pending flag is checked before the local check, so while a refill is pending no
        // failure message is shown either.
        if (!uploadingPower)
        {
            ECanDoReasons checkValue = EmployeeRaltavioData.CanAddPower();
            if (checkValue != ECanDoReasons.Success)
            {
                DealWithCheckResult(checkValue);
            }
            else
            {
                JsonObject inPacket = new JsonObject();
                inPacket.Add("employeeID", EmployeeRaltavioData.EmployeeID);
                GameManager.singleton.UploadData("cs.handler.employeePower", inPacket, this);
                uploadingPower = true;
                if (TutorialManager.isInTutorialMode)
                {
                    if (TutorialManager.singleton.isTheTask(2013, 1))
                    {
                        TutorialManager.singleton.NextTutorialStep();
                    }
                }
            }

        }
    }

    /// <summary>
    /// 点击休息或解雇
    /// </summary>
    public void OnClicFireOrRestButton()
    {
        // Opens the confirmation panel and passes it the current employee.
        GUIManager.singleton.UISkip(fireCheck, true, true, true, null, null);
        fireCheck.GetComponent<UIFireCheck>().SetItemInfo(EmployeeRaltavioData);
    }

    /// <summary>
    /// 休息
    /// </summary>
    public void OnClicRestBtn()
    {
        if (!uploadingRest)
        {
            // The request goes out only when UIEmployeeManager allows the employee to be taken
            // down. The entry uses the restaurant@ID@state@order layout that UIEmployeeDragUpload
            // sends, here with restaurant, state and order all 0.
            if (UIEmployeeManager.Singleton.CheckCanDragDown2(EmployeeRaltavioData))
            {
                JsonObject inPacket = new JsonObject();
                inPacket.Add("employeeList", "0@" + EmployeeRaltavioData.EmployeeID + "@0@0");
                GameManager.singleton.UploadData("cs.handler.changeEmployeeState", inPacket, this);
                uploadingRest = true;
            }
        }
    }
    /// <summary>
    /// 解雇
    /// </summary>
    public void OnClicFireButton()
    {
        // Sends the fire request for the current employee unless one is already pending; the
        // uploadingFire branches of ReturnSuccess and ReturnFail handle the result.
        if (!uploadingFire)
        {
            JsonObject inPacket = new JsonObject();
            inPacket.Add("employeeID",EmployeeRaltavioData.EmployeeID);
            GameManager.singleton.UploadData("cs.handler.employeeFire", inPacket, this);
            uploadingFire = true;
        }
    }
    /// <summary>
    /// 取消解雇
    /// </summary>
    public void OnClickFireCancel()
    {
        GUIManager.singleton.UISkip(fireCheck, true, true, true, null, null);
    }
    /// <summary>
    /// 各种条件处理
    /// </summary>
    /// <param name="InResult"></param>
    private void DealWithCheckResult(ECanDoReasons InResult)
    {
        // Maps each failed check to a message box. PropLack opens a purchase box for the foster
        // item instead of a text dialog, while NotYourItem and any value not listed show nothing.
        switch (InResult)
        {
            case ECanDoReasons.ExtendMaxSize:
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, Tips.employeePropertyMax, null, null);
                break;
            case ECanDoReasons.GoldLack:
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, Tips.lackGold, null, null);
                break;
            case ECanDoReasons.NotYourItem:
                break;
            case ECanDoReasons.OpLocked:
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0,Tips.wait, null, null);
                break;
            case ECanDoReasons.PropLack:
                MessageBox.singleton.Show(EMessageBox.PropBuy, EmployeeRaltavioData.Data.GetFosterItemId(), string.Empty, null, null);
                break;
            case ECanDoReasons.RMBLack:
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, Tips.lackRMB, null, null);
                break;
            case ECanDoReasons.Unknown:
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "未知原因", null, null);
                break;
            case ECanDoReasons.PowerFull:
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, Tips.powerFull, null, null);
                break;
            case ECanDoReasons.LoyaltyMaxSize:
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, Tips.employeeOutOfLoyalty, null, null);
                break;
        }
    }

    /// <summary>
    /// 向服务器发送请求成功
    /// </summary>
    public override void ReturnSuccess()
    {
        // The callback carries no action type, so each flag is tested in turn and every set flag
        // is handled in the same call. The effects are attached to the clothes sprite.
        if (uploadingCultivate)
        {
            uploadingCultivate = false;
            if (clothes != null)
            {
                CreateParticle("Particle/UI/Yuangong/Workerpeiyang/peiyang", clothes.transform);
            }
            Debuger.Log("强化成功");
        }
        if (uploadingStimulat)
        {
            uploadingStimulat = false;
            if (clothes != null)
            {
                CreateParticle("Particle/UI/Yuangong/WorkerZCD/Worker_Heartup", clothes.transform);
            }
            Debuger.Log("忠诚度强化成功");
        }
        if (uploadingFire)
        {
            uploadingFire = false;
            // Both panels are closed first, then the employee is removed from Player, and the
            // manager view is refreshed after that removal.
            GUIManager.singleton.UISkip(fireCheck, true, true, true, null, null);
            GUIManager.singleton.UISkip(gameObject, true, true, true, null, null);
            raltavioGameGlobal.Singleton.Player.DeleteEmployee(EmployeeRaltavioData.EmployeeID);
            UIEmployeeManager.Singleton.RefreshView();
            Debuger.Log("解雇成功");
        }
        // A successful rest sends a fire request at once. The fire branch has already been checked
        // in this call, so that request is finished by a later ReturnSuccess or ReturnFail.
        if (uploadingRest)
        {
            uploadingRest = false;
            OnClicFireButton();
            Debuger.Log("休息成功");
        }
        if (uploadingPower)
        {
            uploadingPower = false;
            if (clothes != null)
            {
                CreateParticle("Particle/UI/Yuangong/Worker_Tili/Tili", clothes.transform);
            }
            Debuger.Log("补充体力成功");
        }
    }

    /// <summary>
    /// 向服务器发送请求失败（包括没成功连上，react返回错误码等）
    /// </summary>
    public override void ReturnFail()
    {
        // A failure only clears the matching flags so the buttons work again; fire is the only one
        // that shows the player a message.
        if (uploadingCultivate)
        {
            uploadingCultivate = false;
            Debuger.LogError("强化失败");
        }
        if (uploadingStimulat)
        {
            uploadingStimulat = false;
            Debuger.LogError("忠诚度强化失败");
        }
        if (uploadingFire)
        {
            uploadingFire = false;
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "厨师正在研发或强化菜谱不能解雇！", null, null);
            Debuger.LogError("休息/解雇失败");
        }
        if (uploadingPower)
        {
            uploadingPower = false;
            Debuger.Log("补充体力失败");
        }
        if (uploadingRest)
        {
            uploadingRest = false;
            Debuger.Log("休息失败");
        }
    }

    /// <summary>
    /// Unsubscribing here stops the closed panel from reacting to the employee's changes. Effects
    /// from CreateParticle are parented under clothes, so every child of clothes is destroyed on
    /// close.
    /// </summary>
    private void OnDisable()
    {
        UnRegisterPropertyChanged();
        foreach (Transform item in clothes.transform)
        {
            Destroy(item.gameObject);
        }
    }
    /// <summary>
    /// 取消注册数值变化消息
    /// </summary>
    private void UnRegisterPropertyChanged()
    {
        if (EmployeeRaltavioData != null)
        {
            EmployeeRaltavioData.UnRegisterPropertyChanged("Cook", _UpdateCooking_WhenUpdateCook);
            EmployeeRaltavioData.UnRegisterPropertyChanged("Charm", _UpdateCharm_WhenUpdateCharm);
            EmployeeRaltavioData.UnRegisterPropertyChanged("Develop", _UpdateDevelop_WhenUpdateDevelop);
            EmployeeRaltavioData.UnRegisterPropertyChanged("Speed", _UpdateSpeed_WhenUpdateSpeed);
            EmployeeRaltavioData.UnRegisterPropertyChanged("LoyalNum", _UpdateLoyal_WhenUpdateLoyalNum);
            EmployeeRaltavioData.UnRegisterPropertyChanged("State", _UpdateFireOrRest_WhenUpdateState);
            EmployeeRaltavioData.UnRegisterPropertyChanged("Power", _UpdatePower_WhenUpdatePower);
            raltavioGameGlobal.Singleton.Player.UnRegisterPropertyChanged("Sauce", _UpdateSauce_WhenUpdateSauce);
        }
    }
    /// <summary>
    /// 产生特效
    /// </summary>
    /// <param name="path"></param>
    /// <param name="parent"></param>
    private void CreateParticle(string path, Transform parent)
    {
        // Skipped while the panel is not active in the hierarchy. The prefab is loaded from
        // Resources by path, cloned, and placed under parent at zero local position and unit
        // scale, so it sits on the sprite.
        if (gameObject.activeInHierarchy)//如果主体都没启动就不产生特效了
        {
            if (parent == null)
            {
                Debuger.LogError("特效要放的父物体找不到");
                return;
            }
            var particle = Resources.Load(path) as GameObject;
            particle = Instantiate(particle) as GameObject;
            if (particle == null)
            {
                Debuger.LogError("特效生成失败，请检查路径");
                return;
            }
            particle.transform.parent = parent;
            particle.transform.localPosition = Vector3.zero;
            particle.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 检查背包员工相关新手教程
    /// </summary>
    private void CheckTutorial()
    {
        // Advances the tutorial when it is at (2009, 0) or (2012, 0), while the cultivate and
        // loyalty buttons check (2009, 1) and (2012, 1).
        if (TutorialManager.isInTutorialMode)
        {
            if (TutorialManager.GetSingleton() == null)
            {
                Debuger.LogError("新手教程单例还没初始化");
                return;
            }
            if (TutorialManager.GetSingleton().isTheTask(2009, 0))//“强化”
            {
                TutorialManager.GetSingleton().NextTutorialStep();
            }
            if (TutorialManager.GetSingleton().isTheTask(2012, 0))//点击加号，提升忠诚度
            {
                TutorialManager.GetSingleton().NextTutorialStep();
            }
        }

    }

}
