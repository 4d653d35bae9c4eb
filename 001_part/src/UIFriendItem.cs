/*
 * Shows one friend row in the hiring list. SetInfo fills the labels, builds the reward text and
 * the hire cost for the list's restaurant, and shows either the hire button or a countdown slider
 * for an active hire. It then subscribes to FRestID changes, which redraw the row and move the
 * list's hired count up or down. OnClickEmployButton checks the currency balance and the overall
 * hire cap before sending "fs.handler.employFriend". The uploading flag blocks resends until a
 * reply arrives.
 */
using SimpleJson;
using System.Text;
using UnityEngine;
public class UIFriendItem : INetWork
{

    public UILabel fname;
    public UILabel qinMiDu;
    public UILabel guYongXiaoGuo;
    public UILabel salary;
    public UILabel time;
    public UISprite avatar;
    public UISlider slider;

    public GameObject guYongBtn;
    /// <summary>
    /// Seconds left on the current hire, in the form returned by TimeManager.CountCDTime.
    /// </summary>
    int leftTime;

    /// <summary>
    /// Divisor for the slider: int seconds over this float gives a fraction, so 4500 left shows
    /// 0.5.
    /// </summary>
    float timeSum = 9000;
    raltavioGameObjectFriend m_data;
    bool uploading=false;
    /// <summary>
    /// Base hire allowance, to which the VIP extra is added in OnClickEmployButton.
    /// </summary>
    int enmployeeMax = 1;
    public void SetInfo(raltavioGameObjectFriend InFriend)
    {
      if(InFriend==null)
      {
          Debuger.LogError("参数为空");
          return;
      }
        //赋值
        SetLabel(fname, InFriend.FRoleName);
        SetLabel(qinMiDu, InFriend.FCloseNum);

        EmployeeFriendData Data=InFriend.Data;

  
    //雇佣效果


    StringBuilder tempBuilder=new StringBuilder();
        // Rewards are looked up by closeness level and written one per line as "name*value", with
        // no trailing newline.
        Money[] monyList = EmployeeFriendDataManager.GetSingleton().GetData(InFriend.FCloseNum).EmployReward;

        for (int i = 0;i < monyList.Length;i++)
        {
            tempBuilder.Append(monyList[i].MoneyTypeName);
            tempBuilder.Append("*");
            tempBuilder.Append(monyList[i].MoneyValue);
            if (i < monyList.Length - 1)
            {
                tempBuilder.Append("\n");

            }
        
        }
        
        SetLabel(guYongXiaoGuo, tempBuilder.ToString());


        SetLabel(salary, Data.GetHireMoney(UIFriendEmployee.Singleton.restaurantId).MoneyValue);
        avatar.spriteName = PlayerHead.GetSlt().GetFHead(InFriend.FHeadID);
        //雇佣按钮
        CancelInvoke();
        if (InFriend.FEmployTime > 0)
        {
            guYongBtn.gameObject.SetActive(false);
            slider.gameObject.SetActive(true);
            leftTime = TimeManager.singlenton.CountCDTime(InFriend.FEmployTime);
            SetLabel(time, GetShowTime()); 

            slider.value = leftTime / timeSum;
            InvokeRepeating("Countdown", 1, 1);
        }
        else
        {
            guYongBtn.gameObject.SetActive(true);
            slider.gameObject.SetActive(false);
        }


        m_data = InFriend;
        // OnDisable removes this handler again using the stored m_data.
        InFriend.RegisterPropertyChanged("FRestID", _UpdateView_WhenFRestIDChanged);

    }


    /// <summary>
    /// Two mismatched states are logged and leave the row unchanged: a zero restaurant with hire
    /// time left, and a set restaurant with none. Otherwise the row is redrawn as in SetInfo, and
    /// the list's hired count goes up for a new hire and down when one ends.
    /// </summary>
    void _UpdateView_WhenFRestIDChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {

        raltavioGameObjectFriend LocalGameObject = InGameObject as raltavioGameObjectFriend;

        if (LocalGameObject.FRestID == 0 && LocalGameObject.FEmployTime != 0)
        {
            Debuger.LogError("服务器出错，FrestID=0了雇佣时间却没有等于0");
            return;
        }

        if (LocalGameObject.FRestID != 0 && LocalGameObject.FEmployTime == 0)
        {
            Debuger.LogError("服务器出错，FrestID!=0了雇佣时间等于0");
            return;
        }



        CancelInvoke();
        if (m_data.FEmployTime > 0)
        {
            guYongBtn.gameObject.SetActive(false);
            slider.gameObject.SetActive(true);
            leftTime = TimeManager.singlenton.CountCDTime(m_data.FEmployTime);
            SetLabel(time, GetShowTime()); 

            slider.value = leftTime / timeSum;
            InvokeRepeating("Countdown", 1, 1);
            UIFriendEmployee.Singleton.EmployedNumChange(true);
        }
        else
        {
            guYongBtn.gameObject.SetActive(true);
            slider.gameObject.SetActive(false);
            UIFriendEmployee.Singleton.EmployedNumChange(false);
        }
    }
    /// <summary>
    /// A null label is skipped, but value must not be null.
    /// </summary>
    void SetLabel(UILabel InLabel, object value)
    {
        if (InLabel != null)
        InLabel.text = value.ToString();
    }

    /// <summary>
    /// Runs each second. When leftTime goes from 1 to 0, the label turns empty and the slider shows
    /// 0; at -1 the repeat is cancelled.
    /// </summary>
    private void Countdown()
    {
        leftTime -= 1;
        if (leftTime<0)
        {
            CancelInvoke();
            return;
        }
        SetLabel(time, GetShowTime()); 
        slider.value = leftTime / timeSum;
    }

    /// <summary>
    /// Formats as zero-padded HH:MM:SS, so 3725 gives "01:02:05"; 0 or less gives an empty string.
    /// </summary>
    string GetShowTime()
    {
        string temp = System.String.Empty;
        if (leftTime>0)
        {
            int hour = leftTime / 3600;
            int minute = (leftTime%3600)/60;
            int sec = (leftTime % 3600) % 60;

            string hourStr = hour < 10 ? "0" + hour : hour.ToString();
            string minuteStr = minute < 10 ? "0" + minute : minute.ToString();
            string secStr = sec < 10 ? "0" + sec : sec.ToString();
            temp = hourStr + ":" + minuteStr + ":" + secStr;
        }
        return temp;
    }

    void OnDisable()
    {
        if (m_data!=null)
        {
                m_data.UnRegisterPropertyChanged("FRestID", _UpdateView_WhenFRestIDChanged);
        }
    }




    /// <summary>
    /// The cost is paid in gold when its type is Gold and from the RMB balance otherwise.
    /// </summary>
    public void OnClickEmployButton()
    {
        if (m_data == null)
        {
            return;
        }
        if (uploading==false)
        {

            EmployeeFriendData Data = m_data.Data;
            if (Data == null)
            {
                Debuger.LogError("参数为空");
                return;
            }
            Money money =Data.GetHireMoney(UIFriendEmployee.Singleton.restaurantId);
            if (money == null)
            {
                Debuger.LogError("EmployeeFriend的MoneList少一个");
                return;
            }
            int have = money.MoneyType == EMoney.Gold ? raltavioGameGlobal.Singleton.Player.RoleGold : raltavioGameGlobal.Singleton.Player.RoleRMB;
            if (have <money.MoneyValue)
            {
                string tips = money.MoneyType == EMoney.Gold ? Tips.lackGold : Tips.lackRMB;
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, tips);
                return;
            }
            int vipValue = raltavioGameGlobal.Singleton.Player.VipLevel == 0 ? 0 : VipLevelDataManager.GetSinglenton().GetData(raltavioGameGlobal.Singleton.Player.VipLevel).ExtCookNum;
            // This cap counts hires in all restaurants, with 1 base plus the VIP extra.
            if (raltavioGameGlobal.Singleton.GetAllEmployFriendCount() >= enmployeeMax + vipValue)
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "雇佣人数已满，餐厅升级和VIP可增加雇佣人数");
                return;
            }

            // Only one friend ID is sent, under the "idList" key, together with the restaurant
            // from the list.
            JsonObject jo = new JsonObject();
            jo.Add("idList",m_data.FRoleID);
            jo.Add("restID", UIFriendEmployee.Singleton.restaurantId);
            GameManager.singleton.UploadData("fs.handler.employFriend", jo, this);
            uploading=true;
        }
    }
    /// <summary>
    /// Both replies clear uploading so the button can send again.
    /// </summary>
    public override void ReturnSuccess()
    {
        uploading=false;
    }

    public override void ReturnFail()
    {
        uploading=false;
    }

}
