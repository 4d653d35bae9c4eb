/*
 * Runs the invite panel: it shows up to ten invited friends with their reward progress, takes an
 * invite code to link to another player, and lets the player claim each friend's staged rewards.
 * OpenInvite lays out the buttons and calls InitAwardsData, which fills the friend slots from
 * SystemDataManager.invNetData and keeps that data in invFriendsData. GetAwards checks a clicked
 * reward stage against that data and, when it is the next one due, fills the award panel through
 * ShowAwards. GetAwardsFormServer then sends the claim through WXSendToServer, whose replies call
 * back into CloseAwardUI and AddFriSucessCallBack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
	
public class WXInvite : MonoBehaviour {
    public GameObject wxInvite;
    public GameObject awards;
    public GameObject friendInfo;
    public GameObject inviteNumBtn;
    public GameObject wxInviteBtn;
    public GameObject inviteNumUI;
    //邀请的10个好友，预制体上挂载了一些父物体，包括请求好友，选择好友，明细好友信息
    public GameObject[] friends = new GameObject[10];
    public GameObject grid;
    public UILabel inputNum;   
    private InviteAwardsData curAwardsData;
    private string curAwardsTips;
    /// <summary>
    /// Role ID of the friend whose award panel GetAwards last opened; GetAwardsFormServer sends it.
    /// </summary>
    private int curAwardRoleId;
    //判断之前是否被邀请过
    public static bool IsInvited = false;
    /// <summary>
    /// Set in Start, so the last instance to start is the one WXSendToServer calls back.
    /// </summary>
    public static WXInvite singleton = null;
    /// <summary>
    /// Filled by InitAwardsData. GetAwards indexes it by the role ID read from a slot, so
    /// InitAwardsData must have run first.
    /// </summary>
    private Dictionary<int, InviteNetData> invFriendsData;

	void OnEnable(){
		// Each time the component is enabled, the award panel starts hidden.
		awards.SetActive (false);
	}
	void Start(){
		singleton = this;
        
	}
    //打开邀请界面，自己的页面
	public void OpenInvite() {
        if (friendInfo.activeSelf)
        {
            GUIManager.singleton.UISkip(friendInfo, true, true, true);
        }
        if (!wxInvite.activeSelf) 
        {
            //调用好友完成状况
            if (PartyDataFromServer.singleton.friendInfo.WRoleId > 0)
            {
                inviteNumBtn.SetActive(false);
                wxInviteBtn.transform.localPosition = new Vector3(0, -260f, 0);
            }
            else
            {
                inviteNumBtn.SetActive(true);
                inviteNumBtn.transform.localPosition = new Vector3(-140, -260f, 0);
                wxInviteBtn.transform.localPosition = new Vector3(140, -260f, 0);
            }
            GUIManager.singleton.UISkip(wxInvite, true, true, true);
            // true makes InitAwardsData reposition the grid and reset the scroll view.
            InitAwardsData(true);
        }
        
	}
    public void CloseAwards()
    {
        if(awards.activeInHierarchy)
        {
            GUIManager.singleton.UISkip(awards, true, true, true);
        }
    }
	
    //打开输入学员号的界面
    public void OpenInviteNum(){
         GUIManager.singleton.UISkip(inviteNumUI, true, true, true);
	}	
    //关闭输入学员号的界面
	public void CloseInviteNum(){
        // The check matters because this class also uses the same UISkip call to open panels.
        if (inviteNumUI.activeSelf)
        {
            GUIManager.singleton.UISkip(inviteNumUI, true, true, true);
        }
	}
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitAwardsData(bool needRepositonOrNot){
        //如果好友对象是空的，用grid的子物体初始化好友
        if (friends[0] == null)
        {
            if (grid != null)
            {
                int i = 0;
                // Slots are taken in the grid's child order, so that order is the slot order;
                // friends has room for ten.
                foreach (Transform child in grid.transform)
                {
                    friends[i] = child.gameObject;
                    ++i;
                }
            }
            else
            {
                Debuger.LogError("grid没有");
                return;
            }
        }
        //在系统全局参数中拿到数据
        invFriendsData = SystemDataManager.invNetData.GetAllData();
        
        //格子的序号（最大为9），格子中的字典的序号
        int count = 0;
        // count is the slot index during the loop and the number of filled slots after it; entries
        // go to slots in dictionary enumeration order.
        foreach (KeyValuePair<int, InviteNetData> valuePair in invFriendsData)
        {
            //获取当前奖励等级
            int curPrize = valuePair.Value.GetIntInfo(EInvNetData.prizeNum);
            //拿到Grade子物体
            Transform child3 = friends[count].transform.Find("Grade");
            //如果child3为空的话，说明这个预制体的格式变了，没有该子物体，或子物体名字有改变
            if (child3 != null)
            {
                foreach (Transform child in child3)
                {
                    // Every child of Grade must be named by an integer, or Convert.ToInt32 throws.
                    // For example, with curPrize 2 the children named 1 and 2 get their lit sprite
                    // and the rest are left unchanged.
                    int key = Convert.ToInt32(child.name);
                    //如果完成任务，则点亮该奖励，否则不点亮该奖励
                    if (key <= curPrize)
                    {
                        UISprite sprite = child.Find(key.ToString()).GetComponent<UISprite>();
                        switch (key)
                        {
                            case 1: sprite.spriteName = "hy_0010"; break;
                            case 2: sprite.spriteName = "hy_0013"; break;
                            case 3: sprite.spriteName = "hy_0015"; break;
                            case 4: sprite.spriteName = "hy_0017"; break;
                            case 5: sprite.spriteName = "hy_0019"; break;
                        }
                        // Resizing to the atlas sprite's size keeps the new sprite from being
                        // stretched to the old one's dimensions.
                        sprite.width = sprite.GetAtlasSprite().width;
                        sprite.height = sprite.GetAtlasSprite().height;
                    }
                }
            }          
            //获取好友的角色ID
            int roleId = valuePair.Value.GetIntInfo(EInvNetData.roleID);
            //隐藏None物体，显示FriendInfo物体
            friends[count].transform.Find("None").gameObject.SetActive(false);
            friends[count].transform.Find("FriendInfo").gameObject.SetActive(true);
            //好友的信息
            raltavioGameObjectFriend fri = null;
            //好友的头像
            UISprite headSp = friends[count].transform.Find("FriendInfo/HeadBg/HeadIcon").gameObject.GetComponent<UISprite>();
            fri = raltavioGameGlobal.Singleton.Friends[roleId];//显示其他好友的头像
            //好友的头像
            if (fri != null)
            {
                headSp.spriteName = PlayerHead.GetSlt().GetFHead(fri.FHeadID);
                headSp.MakePixelPerfect();
            }
            friends[count].transform.Find("FriendInfo/NameBg/NameLabel").gameObject.GetComponent<UILabel>().text = valuePair.Value.GetName();
            // restLevel divided by 5 gives the slider value, so a restLevel of 3 shows 0.6.
            friends[count].transform.Find("Progress Bar").gameObject.GetComponent<UISlider>().value = (valuePair.Value.GetIntInfo(EInvNetData.restLevel)) * 1f / 5;
            // GetAwards reads this label back as the friend's role ID and treats a text of "0" as
            // an empty slot.
            friends[count].transform.Find("RoleID").gameObject.GetComponent<UILabel>().text = roleId.ToString();
            ++count;

        }
        UILabel topNumLabel = wxInvite.transform.Find("Bg/Top/TopNum").gameObject.GetComponent<UILabel>();
        // Shows how many of the ten slots are still free: three friends give 7.
        topNumLabel.text = (10 - count).ToString();
        //排序
        if (needRepositonOrNot)
        {
            grid.GetComponent<UIGrid>().Reposition();
            grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }

    }
    //关闭邀请界面
    public void CloseInvite(){
        if (wxInvite.activeSelf)
        {
            GUIManager.singleton.UISkip(wxInvite, true, true, true);
        }
    }
    //微信添加好友
	public void AddFriends(){
		try
		{
			string str=inputNum.text;
			// Only a nine-character code is sent. Nine characters always fit in an int, so the
			// only parse failure here is non-numeric text, which is caught below as
			// FormatException.
			if(str.Length!=9)
			{ 
				MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "请输入正确的邀请码",null,null);
                return;
			}	
			WXSendToServer.singleton.WXAddFriend(Convert.ToInt32(str));
			
		}
		catch(FormatException) 
		{ 			
			MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "请输入正确的邀请码",null,null);
		} 
	}
    //开启某一个coollection  
    public void GetAwards(GameObject roleIDObj,GameObject selfObj)
    {
        //selffObj中包含了信息
        TweenScale tScale = selfObj.GetComponent<TweenScale>();
        // The tween plays forward now and TScalePlay reverses it after half a second, giving a
        // short press pulse.
        tScale.PlayForward();
        StartCoroutine(TScalePlay(tScale));
        //该等级的数据
        int index = Convert.ToInt32(selfObj.name);
        // The clicked object's name is the reward stage number, for example "3", and selects that
        // stage's award data.
        curAwardsData = InviteAwardsDataManager.GetSingleton().GetData(index);
        if (roleIDObj.GetComponent<UILabel>().text != "0")
        {
            // Stage rules, for a friend with restLevel 4 and prizeNum 2: stage 5 is not yet
            // reached, stage 4 has an earlier stage still unclaimed, stage 3 opens the award
            // panel, and stages 1 and 2 are already claimed.
            int roleId = Convert.ToInt32(roleIDObj.GetComponent<UILabel>().text);
            //先判断该等级的任务是否完成，没完成则说明标识符没点亮
            if (index > invFriendsData[roleId].GetIntInfo(EInvNetData.restLevel))
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "没有达到领取的条件", null, null);
                return;
            }
            //判断当前等级是不是它的下一个等级，如果前面的没有领取，让玩家领取
           
            if (index - 1 > invFriendsData[roleId].GetIntInfo(EInvNetData.prizeNum))
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "你先前的奖励还没有领取", null, null);
                return;
            }
            else if (index - 1 == invFriendsData[roleId].GetIntInfo(EInvNetData.prizeNum))
            {
                //如果要领取的是下一个等级，弹出领取的页面
                if (curAwardsData != null)
                {
                    curAwardRoleId = roleId;
                    ShowAwards(string.Empty, true);
                }
                else { 
                    Debuger.Log("curAwardsData--->获取信息有误!");
                    }
                
            }
            //已经领取过的话
            else
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "已经领过该奖励", null, null);
                return;
            }
        }
        else
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "邀请好友才能领取奖励", null, null);
        }
    }

    //显示奖励,并把考过来的值直接给他们    
    private void ShowAwards(string str,bool canBeGetOrNot)
    {
        //在这里要显示奖励，三个数值对应不同的物体set
        UILabel diamondNum = awards.transform.Find("Middle/Diamond/Num").gameObject.GetComponent<UILabel>();
        // Diamond and gold start at "0", so a stage without them doesn't show a previous stage's
        // amounts.
        if (diamondNum != null) diamondNum.text = "0";
        UILabel goldNum = awards.transform.Find("Middle/Gold/Num").gameObject.GetComponent<UILabel>();
        if (goldNum != null) goldNum.text = "0";
        // Each Awards row is {type, amount}, so a row {6, 100} sets the diamond label to 100. All
        // other types share the single Item label, so the last such row is the one shown.
        for (int i = 0; i < curAwardsData.Awards.GetLongLength(0); ++i)
        {
            //6是钻石，7是金币，其余是道具
            if (curAwardsData.Awards[i][0] == 6)
            {
                if (diamondNum != null)
                {
                    diamondNum.text = curAwardsData.Awards[i][1].ToString();
                }
                else
                    Debuger.LogError("微信奖励数据为空，请检查");
            }
            else if(curAwardsData.Awards[i][0]==7)
            {
                if (goldNum != null) 
                {
                    goldNum.text = curAwardsData.Awards[i][1].ToString();
                }
                else 
                    Debuger.LogError("微信奖励数据为空，请检查");
            }
            else
            {
                awards.transform.Find("Middle/Item/Num").gameObject.GetComponent<UILabel>().text = curAwardsData.Awards[i][1].ToString();
            }
        }
        //显示奖励的物体，如果已经激活则报错误信息
        if (!awards.activeInHierarchy) {
            GUIManager.singleton.UISkip(awards, true, true, true);

        }
        else { Debuger.LogError("微信奖励界面已经打开，无需重复操作！"); }


    }
    //给服务器发领取的信息包
    public void GetAwardsFormServer() {
        //获取当前奖励要先给服务器发个消息包
        WXSendToServer.singleton.GetFriendAwards(WXShare.ShareType.WeiFriend,curAwardRoleId);
    }
	/// <summary>
	/// WXSendToServer calls this after a successful claim; it acts only while the award panel is
	/// shown.
	/// </summary>
	public void CloseAwardUI()
	{
		if (awards.activeInHierarchy)
		{
			GUIManager.singleton.UISkip(awards, true, true, true);
		}
	}
    IEnumerator TScalePlay(TweenScale tScale)
    {
        yield return new WaitForSeconds(0.5f);
        tScale.PlayReverse();
    }
    /// <summary>
    /// 加好友成功调用的方法
    /// </summary>
    public void AddFriSucessCallBack() {
        // Runs on a successful add reply from WXSendToServer and closes the code-entry panel if it
        // is still open.
        if (inviteNumUI.activeSelf)           
            GUIManager.singleton.UISkip(inviteNumUI, true, true, true); 
    }
}
