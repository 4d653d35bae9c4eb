/*
 * Adding a friend and visiting another player's restaurant both go through one INetWork object.
 * AddFriend and Visit check the target id locally, set isVisit and send their request, and
 * ReturnSuccess reads isVisit to tell which reply arrived. The islocked flag refuses a second
 * request while one is pending. A timed coroutine, ReturnFail or a refused visit target clears it.
 * A visit reply is built into a player by SetVisitData, drawn in place of the previously visited
 * player, and opens the visit screen, while FriendFoodMatchData holds a name and five scores
 * indexed by an enum value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public enum EFriendState
{
    /// <summary>
    /// 好友还没出现
    /// </summary>
    None,

    /// <summary>
    /// 通过GoTo方法请求好友出现
    /// </summary>
    CanGo,
     
    
    /// <summary>
    /// 好友出现了
    /// </summary>
    Visit,
}

/// <summary>
/// 修改FriendFoodMatchData要先改这个枚举 并且按顺序给id
/// </summary>
public enum EFriendFoodMachRID
{
    RoleId,
    RestaurantId,
    bgsId,
     /// <summary>
    /// 加热源
    /// </summary>
    RID_0,
    /// <summary>
    /// 厨师技能
    /// </summary>
    RID_1,
    /// <summary>
    /// 干货食材
    /// </summary>
    RID_14,
    /// <summary>
    /// 装饰背景
    /// </summary>
    RID_15,
    /// <summary>
    /// 灯光照明
    /// </summary>
    RID_16,
}
/// <summary>
/// Five scores and a name; SetIntData and GetIntData index the array by the enum value cast to int,
/// so any value of 5 or more throws IndexOutOfRangeException.
/// </summary>
public class FriendFoodMatchData
{
    private int[] m_foodScore= new int[5] ;
    private string m_friendName= string.Empty;

    public FriendFoodMatchData()
    {
        for (int i = 0; i < 5; ++i)
        {
            m_foodScore[i] = 0;
        }
    }

    public void SetIntData(EFriendFoodMach info,int value)
    {
        m_foodScore[(int)info] = value;
    }

    public void SetName(string value)
    {
        m_friendName = value;
    }

    public int GetIntData(EFriendFoodMach info)
    {
        return m_foodScore[(int)info];
    }

    public string GetName()
    {
        return m_friendName;
    }
}



//拜访 加好友
public class AddAndVisit : INetWork
{
    public static AddAndVisit singleton;
    public GameObject playerInfo;
    public GameObject friendInfoGobj;

    GameObject roleModel;
    /// <summary>
    /// Set just before each request is sent and read by ReturnSuccess to choose between the friend
    /// branch and the visit branch, so it must match the request last sent.
    /// </summary>
    bool isVisit;             //发送的请求是否为拜访 默认为否

    /// <summary>
    /// Role id of the player asked to be visited; Visit compares a new target with it to refuse a
    /// repeat, and the visit reply copies it into lastVisit.
    /// </summary>
    public int visitID;

    /// <summary>
    /// True from the moment AddFriend or Visit starts until ResetLockState ends, ReturnFail runs or
    /// Visit refuses its target; while true, both methods return at once and send nothing.
    /// </summary>
    bool islocked = false;

    bool isRankAddFriend = false;

	/// <summary>
	/// Role id whose drawn object is removed on the next visit; the negative start value fails the
	/// greater-than-zero check, so the first visit removes nothing.
	/// </summary>
	int lastVisit = -1000;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        isVisit = false;
    }

    public void OpenFriendInfo()
    {
        GUIManager.singleton.UISkip(friendInfoGobj, true);
        friendInfoGobj.transform.FindChild("Tabs").GetChild(0).GetComponent<UIToggle>().value = true;
    }

    public void CloseFriendInfo()
    {
        //新手指引
        if (TutorialManager.isInTutorialMode)
        {
            if (TutorialManager.singleton)
            {
                TutorialManager.singleton.DirectOuttutorial();
            }
        }
        GUIManager.singleton.UISkip(friendInfoGobj, true);

    }

    public void CloseplayerInfo(GameObject gobj)
    {
            playerInfo.transform.FindChild("Friend").gameObject.SetActive(false);
            playerInfo.transform.FindChild("NotFriend").gameObject.SetActive(false);
            GUIManager.singleton.UISkip(playerInfo, true);
        

    }


    //isRankAdd:是否是排行榜加好友
    public void AddFriend(GameObject gobj = null, int roleId = 0, bool isRankAdd = false)
    {
        if (islocked)
        {
            return;
        }
        islocked = true;

        if (isRankAdd)
        {
            isRankAddFriend = true;
        }

        // The lock and its 10-second timer are set before the checks below, so an add refused by
        // them still blocks further adds until the timer ends.
        StartCoroutine(ResetLockState(10));

        if (raltavioGameGlobal.Singleton.Friends.Count == 100)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "好友数量已经达到上限了！");
            return;
        }

        int addid = 0;
        if (roleId == 0)
        {
            // A button named Find is the search result's add button and takes its id from the last
            // search, while a hidden one sends nothing; any other object's name is parsed as the
            // role id, and a non-numeric name makes Convert.ToInt32 throw.
            if (gobj.name.Equals("Find"))
            {
                if (gobj.activeInHierarchy)
                {
                    addid = SystemDataManager.searchPlayer.GetIntInfo(ESearch.roleID);
                }
                else
                {
                    return;
                }
            }
            else
            {
                addid = System.Convert.ToInt32(gobj.name);
            }
        }
        else
        {
            addid = roleId;
        }

        if (raltavioGameGlobal.Singleton.Friends.ContainsKey(addid))
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "该玩家已经是你的好友了！");
            return;
        }

        if (addid == raltavioGameGlobal.Singleton.Player.RoleID)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "不能加自己为好友！！");
            return;
        }


        //向服务器发生请求
        isVisit = false;

        SimpleJson.JsonObject requestData = new SimpleJson.JsonObject();
        requestData.Add("friendID", addid);
        GameManager.singleton.UploadData("fs.handler.addFriend", requestData, this);
    }


    //拜访方法
    //roleID:玩家id
    //gobj:点击的UI对象
    public void Visit(GameObject gobj = null, int roleID = 0)
    {
        if (islocked)
        {
            return;
        }
        islocked = true;

        if (CarsShow.singleton != null)
        {
            CarsShow.singleton.DeleteCars();
        }
        StartCoroutine(ResetLockState(10));
        isVisit = true;

        int id = 0;
        if (roleID == 0)
        {
            // When the clicked object's name is not a number, its parent's name is parsed instead;
            // a failure there propagates out of Visit.
            try
            {
                id = System.Convert.ToInt32(gobj.name);
            }
            catch
            {
                id = System.Convert.ToInt32(gobj.transform.parent.name);
            }
        }
        else
        {
            id = roleID;
        }

        // A hidden main UI means a visit is on screen, so the same id then counts as a repeat; the
        // lock and isVisit are reset here because no request goes out.
        if (id == visitID && !GUIManager.singleton.MainUIGo.activeSelf)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "您已经在拜访该玩家了！！！");
            islocked = false;
            StopCoroutine(ResetLockState(10));
            isVisit = false;
            return;
        }

        if (id == raltavioGameGlobal.Singleton.Player.RoleID)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "您不能拜访自己！！！");
            islocked = false;
            StopCoroutine(ResetLockState(10));
            isVisit = false;
            return;
        }

        visitID = id;

        SimpleJson.JsonObject visitData = new SimpleJson.JsonObject();
        visitData.Add("visitID", id);
        GameManager.singleton.UploadData("fs.handler.visitPlayer", visitData, this);

    }

    public override void ReturnSuccess(SimpleJson.JsonObject data)
    {
        StopCoroutine(ResetLockState(10));
        // Tutorial task 2013, step 4, advances on any successful reply, friend or visit.
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2013, 4))
        {
            TutorialManager.singleton.NextTutorialStep();
        }

        //好友操作返回
        if (!isVisit)
        {

            if (isRankAddFriend)
            {
                //排行榜界面上 增加好友成功后 要将排行榜数据同步
                RankManager.singleton.AddFriSucess();
                isRankAddFriend = false;
            }

            // After a friend is added, each open screen that offered the add is updated: the
            // search panel is cleared and closed, the player card switches to its friend view, and
            // the mail and visit screens hide their add buttons.
            Transform friend = friendInfoGobj.transform.FindChild("ShowFriend");
            //协作界面解决 搜索界面
            Transform searchPlayer = friend.FindChild("Panel_SearchPlayer");

            if (searchPlayer.gameObject.activeInHierarchy)
            {
                searchPlayer.FindChild("Find").gameObject.SetActive(false);
                searchPlayer.FindChild("Input_PlayerName").GetComponent<UIInput>().value = string.Empty;
                GUIManager.singleton.UISkip(searchPlayer.gameObject, true);
            }

            //玩家信息界面处理 界面变化
            if (playerInfo.activeSelf)
            {
                playerInfo.transform.FindChild("NotFriend").gameObject.SetActive(false);
                playerInfo.transform.FindChild("Friend").gameObject.SetActive(true);
            }

            //邮件界面处理成功后操作
            Transform email = GameObject.Find("UISystem").transform.FindChild("Email");

            if (email.gameObject.activeSelf)
            {

                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "添加成功！");
                email.FindChild("Info/Button_Add").gameObject.SetActive(false);
            }
            //拜访界面处理 

            GameObject visitUI = GameObject.Find("UISystem").transform.FindChild("VisitUI").gameObject;
            if (visitUI.activeSelf)
            {
                visitUI.transform.FindChild("RestInfo/Button_AddFriend").gameObject.SetActive(false);


            }
        }
        else              //拜访返回
        {
			EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.Praise);
			EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.thief);
			EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.clean);
            SystemDataManager.bFriend = true;
			// The previously visited player's drawn object, found under the draw root by its role
			// id, is removed before the new player is drawn.
			if (lastVisit > 0)
			{
				Transform trans = raltavioDrawGameObject.Singleton.transform.Find(lastVisit.ToString());
				if (trans!=null)
					UnityEngine.Object.Destroy(trans.gameObject);
			}
			lastVisit = visitID;
            // SetVisitData returns null when any of the four lists is missing; the visit then
            // stops here, leaving the lock for its timer.
            raltavioGameObjectPlayer bgop = SetVisitData(data);
            
            if (bgop!=null)
            {
                raltavioDrawGameObject.Singleton.DrawPlayer(SetVisitData(data));
                raltavioGameObjectRestaurant bgor = bgop.GetNowRestaurant();
                if (bgor != null)
                {
                    LightMapManager.singleton.LoadLightMapFromResource(bgor.RestaurantID, bgor.LevelNum, bgor.KitchenId, bgor.CashierId, bgor.WallId);
                }
            }
            else
            {
                Debuger.LogError("bgop is null");
                return;
            }
            


            //播放拜访的动画
            if (friendInfoGobj.activeSelf)
            {
                if (playerInfo.activeSelf)
                {
                    GUIManager.singleton.UISkip(playerInfo, true);
                }
                GUIManager.singleton.UISkip(friendInfoGobj, true);
            }
            GUIManager.singleton.IsAllMainUIDisplay(false);

            GameObject npc = GameObject.Find("NPC");
            if (npc != null)
            {
                npc.SetActive(false);
            }

            GameObject visitUI = GameObject.Find("UISystem").transform.FindChild("VisitUI").gameObject;

            if (!visitUI.activeSelf)
            {
                GUIManager.singleton.UISkip(visitUI, false, false, false);
            }

            visitUI.GetComponent<VisitPlayer>().SetWorkDown(false);
            visitUI.GetComponent<VisitPlayer>().CloseWork();
            visitUI.GetComponent<VisitPlayer>().LoadInfomation();
        }

        // A lock still set here is cleared after two more seconds by a new ResetLockState.
        if (islocked)
            StartCoroutine(ResetLockState(2));
    }

    public override void ReturnFail() //访问玩家失败
    {
        MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "请求失败，请重试！！");
        // A failure unlocks at once so the player can retry; isVisit keeps its value until the
        // next request sets it.
        if (islocked)
            islocked = false;
    }

    /// <summary>
    /// 访问数据是剧情玩家
    /// </summary>
    /// <returns>The visit data.</returns>
    /// <param name="data">拜访返回的数据.</param>
    private raltavioGameObjectPlayer SetVisitData(SimpleJson.JsonObject data)
    {

        Debuger.Log(data);

        raltavioGameObjectPlayer rtn_player = null;

        object restaurantData;
        object roleData;
        object employeeData;
        object cookbookData;
        
        
        // All four keys must be present; each value is cast to JsonArray, and the player is built
        // from roleInfo before restaurants, employees and cookbook are added to it.
        if (data.TryGetValue("roleInfo", out roleData) && data.TryGetValue("employeeList", out employeeData) && data.TryGetValue("cookbookList", out cookbookData) && data.TryGetValue("restaurantList", out restaurantData))

        {
            Debug.LogError(roleData.ToString());
            rtn_player = raltavioGameGlobal.Singleton.InitVisitPlayer(roleData as SimpleJson.JsonArray);
            rtn_player.SC_CreateRestaurant(restaurantData as SimpleJson.JsonArray );
            rtn_player.SC_CreateEmployees(employeeData as SimpleJson.JsonArray);
            rtn_player.SC_CreateCookbook(cookbookData as SimpleJson.JsonArray);
            // When the visited player is already a friend, the friend record takes the fresh name,
            // head, head mode and model values from the visit.
            if (raltavioGameGlobal.Singleton.Friends.ContainsKey(rtn_player.RoleID))
            {
                raltavioGameGlobal.Singleton.Friends[rtn_player.RoleID].OnNetSyncOne((int)raltavioGameObjectFriend.ESQL.NAME, rtn_player.RoleName);
                raltavioGameGlobal.Singleton.Friends[rtn_player.RoleID].OnNetSyncOne((int)raltavioGameObjectFriend.ESQL.HEADID, rtn_player.HeadID);
                raltavioGameGlobal.Singleton.Friends[rtn_player.RoleID].OnNetSyncOne((int)raltavioGameObjectFriend.ESQL.HEADMODEID, rtn_player.HeadModeID);
                raltavioGameGlobal.Singleton.Friends[rtn_player.RoleID].OnNetSyncOne((int)raltavioGameObjectFriend.ESQL.MODELID, rtn_player.ModeID);
            }
            
        }
        else
        {
            Debuger.LogError("数据错误！ " + data);
        }

        return rtn_player;
        
    }

    /// <summary>
    /// WaitForSeconds follows scaled game time, so with a time scale of zero the lock is never
    /// cleared by this coroutine.
    /// </summary>
    IEnumerator ResetLockState(int num = 10)
    {
        yield return new WaitForSeconds(num);
        islocked = false;
    }
}
