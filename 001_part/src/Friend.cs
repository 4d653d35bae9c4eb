/*
 * Drives the friend panel: a list of friends sorted by closeness and level with message, visit and
 * detail buttons, a search by player name, and a message sender. Search and send both go to the
 * server through UploadData with this object as the callback. m_request records which one is
 * pending so ReturnSuccess and ReturnFail can react, and islocked blocks repeated requests until a
 * reply arrives or two seconds pass. Tutorial task 2028 is advanced from here: step 1 when the
 * panel opens and step 2 when Visit is pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using SimpleJson;

public class Friend : INetWork {
    enum RequestState {
        Default,
        Search,
        SendMsg,
    }

    /// <summary>
    /// Points at the most recent instance once its Start has run.
    /// </summary>
    public static Friend instance;
    public GameObject friendView;
    public GameObject playerInfo;

    private List<raltavioGameObjectFriend> sortedList = new List<raltavioGameObjectFriend>();
    private SearchPersonData m_searchdata;
    /// <summary>
    /// Recipient of the next message: set by OpenSendMessage from the item name and reset to 0 by
    /// CloseMessage.
    /// </summary>
    private int roleID;
    /// <summary>
    /// Set when a search or send starts; cleared by either callback or by ResetLockState after 2
    /// seconds, so taps in between are ignored.
    /// </summary>
    private bool islocked;

    /// <summary>
    /// Set just before each upload so the shared callbacks know whether the reply is for a search
    /// or a message.
    /// </summary>
    private RequestState m_request;

    void Start()
    {
        roleID = 0;
        m_request = RequestState.Default;
        instance = this;
    }

    void OnEnable()
    {
        // A coroutine runs synchronously up to its first yield, so sortedList is already filled
        // for the tutorial check below.
        UpdateFriendList(gameObject);
        // In task 2028 step 1 with no friends, the tutorial is left with a message; otherwise it
        // moves to the next step.
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 1))
        {
            if (sortedList.Count == 0)
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "好友数量为0，退出指引！", null, null);
                TutorialManager.singleton.DirectOuttutorial();
            }
            else
            {
                TutorialManager.singleton.NextTutorialStep();
            }
        }
    }

    public void UpdateFriendList(GameObject gobj)
    {
        StartCoroutine(CreatFriendList());
    }

    IEnumerator CreatFriendList()
    {
        SortFriend();
        foreach (Transform child in friendView.transform)
        {//清空上次的数据
            Destroy(child.gameObject);
        }
        if (sortedList.Count > 0)
        {
            // Loaded once per rebuild and cloned for each friend.
            object friendItem = Resources.Load("Friend/friendItem");
            for (int i = 0; i < sortedList.Count; ++i)
            {
                GameObject friend = Instantiate((GameObject)friendItem) as GameObject;
                friend.transform.parent = friendView.transform;
                friend.transform.localPosition = Vector3.zero;
                friend.transform.localScale = Vector3.one;
                // The item name is the role ID; OpenSendMessage and LoadFriendDetail read it from
                // the clicked button's parent.
                friend.name = sortedList[i].FRoleID.ToString();
                friend.transform.FindChild("Name").GetComponent<UILabel>().text = sortedList[i].FRoleName;
                friend.transform.FindChild("RestName").GetComponent<UILabel>().text = sortedList[i].FRestaurantName;
                friend.transform.FindChild("CloseNum").GetComponent<UILabel>().text = sortedList[i].FCloseNum.ToString();
                //写入头像
                friend.transform.FindChild("Head").GetComponent<UISprite>().spriteName = PlayerHead.GetSlt().GetFHead(sortedList[i].FHeadID); ;

                // UIDragScrollView on each button keeps drags that start on it scrolling the list.
                UIEventListener.Get(friend.transform.FindChild("Button_Message").gameObject).onClick = OpenSendMessage;
                friend.transform.FindChild("Button_Message").gameObject.AddComponent<UIDragScrollView>().scrollView = friendView.transform.parent.GetComponent<UIScrollView>();

                UIEventListener.Get(friend.transform.FindChild("Button_Visit").gameObject).onClick = VisitPlayer;
                friend.transform.FindChild("Button_Visit").gameObject.AddComponent<UIDragScrollView>().scrollView = friendView.transform.parent.GetComponent<UIScrollView>();

                // Only the first, highest-ranked item gets the tutorial hand, which is placed on
                // its Visit button and kept as lastHand.
                if (i == 0 && TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 1))
                {
                    // play the hand --- 操作好友2
                    GameObject handRes = Resources.Load("TaskGuid/14001") as GameObject;
                    GameObject hand = GameObject.Instantiate(handRes) as GameObject;
                    hand.transform.parent = friend.transform.FindChild("Button_Visit");
                    hand.transform.localPosition = new Vector3(0, 0, 0);
                    hand.transform.localScale = new Vector3(1, 1, 1);
                    hand.transform.localRotation = Quaternion.identity;
                    hand.name = "HandHelp";
                    hand.AddComponent<UIPanel>().depth = 0;
                    Debuger.Log("hand skip");
                    GUIManager.singleton.UISkip(hand, false);
                    TutorialManager.singleton.lastHand = hand;
                }

                // Stars up to the level are shown: level 2 shows stars 1–2 and hides 3–5.
                int star = sortedList[i].FLevelNum;
                for (int j = 1; j <= 5; ++j)
                {
                    if (j <= star)
                    {
                        friend.transform.FindChild("Star").FindChild(j.ToString()).gameObject.SetActive(true);
                    }
                    else
                    {
                        friend.transform.FindChild("Star").FindChild(j.ToString()).gameObject.SetActive(false);
                    }
                }
                UIEventListener.Get(friend.transform.FindChild("Head").gameObject).onClick = LookPlayer;
                friend.transform.FindChild("Head").gameObject.AddComponent<UIDragScrollView>().scrollView = friendView.transform.parent.GetComponent<UIScrollView>();
            }
            friendItem = null;
        }
        transform.FindChild("Label_Num").GetComponent<UILabel>().text = sortedList.Count.ToString();
        // Destroyed items disappear at the end of the frame, so the grid is sorted and the scroll
        // view reset one frame later.
        yield return null;

        friendView.GetComponent<UIBetterGrid>().SortBasedOnScrollMovement();
        friendView.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    private void VisitPlayer(GameObject gobj)
    {
        // Step 2 of task 2028 is advanced before the visit starts.
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 2))
        {
            TutorialManager.singleton.NextTutorialStep();
        }
        AddAndVisit.singleton.Visit(gobj, 0);
    }

    IEnumerator LoadVisitMe()
    {
        yield return null;
    }

    public void LookPlayer(GameObject gobj)
    {
        // The info panel is opened first and then filled by the coroutine.
        GUIManager.singleton.UISkip(playerInfo);
        StartCoroutine(LoadFriendDetail(gobj));
    }

    private IEnumerator LoadFriendDetail(GameObject item)
    {
        // The clicked Head's parent is the friend item named by role ID; clicks whose parent is
        // named Odd or Even are ignored.
        if (!item.transform.parent.name.Equals("Odd") && !item.transform.parent.name.Equals("Even"))
        {
            raltavioGameObjectFriend friend;
            // An ID missing from the global dictionary only logs an error and leaves the panel's
            // fields unchanged.
            if (raltavioGameGlobal.Singleton.Friends.TryGetValue(Convert.ToInt32(item.transform.parent.name), out friend))
            {
                Transform detail = playerInfo.transform;
                detail.FindChild("Name").GetComponent<UILabel>().text = friend.FRoleName;
                detail.FindChild("Head").GetComponent<UISprite>().spriteName =
                    PlayerHead.GetSlt().GetFHead(friend.FHeadID);
                detail.FindChild("Friend").gameObject.SetActive(true);
                detail.FindChild("NotFriend").gameObject.SetActive(false);

                // The panel carries the friend's role ID in its name.
                playerInfo.name = friend.FRoleID.ToString();
                int headid = friend.FHeadModeID;
                int bodyid = friend.FBodyModeID;
                StartCoroutine(TranslateTo2D.GetSinglenton().LoadRoleModel(playerInfo, friend.FSexID, headid, bodyid));
            }
            else
            {
                Debuger.LogError("raltavioGameGlobal.Singleton.Friends don't have the key -> " + item.transform.parent.name);
            }
        }
        yield return null;
    }

    /// <summary>
    /// 数组排序规则：先按亲密度排序，如果亲密度相同的话，
    /// 然后再按照等级降序排列
    /// </summary>
    private void SortFriend()
    {
        // Same order as the list: descending FCloseNum, then descending FLevelNum; e.g. (3, 1),
        // (5, 2), (5, 4) becomes (5, 4), (5, 2), (3, 1). Each bubble pass is one shorter because
        // the tail is already settled.
        sortedList.Clear();
        foreach (KeyValuePair<int, raltavioGameObjectFriend> friend in raltavioGameGlobal.Singleton.Friends)
        {
            sortedList.Add(friend.Value);
        }
        //bubble sort
        for (int i = 0; i < sortedList.Count; ++i)
        {
            for (int j = 0; j < sortedList.Count - i - 1; ++j)
            {
                if (sortedList[j].FCloseNum < sortedList[j + 1].FCloseNum)
                {
                    raltavioGameObjectFriend temp = sortedList[j + 1];
                    sortedList[j + 1] = sortedList[j];
                    sortedList[j] = temp;
                }
                else if (sortedList[j].FCloseNum == sortedList[j + 1].FCloseNum)
                {
                    if (sortedList[j].FLevelNum < sortedList[j + 1].FLevelNum)
                    {
                        raltavioGameObjectFriend temp = sortedList[j + 1];
                        sortedList[j + 1] = sortedList[j];
                        sortedList[j] = temp;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 搜索好友
    /// </summary>
    /// <param name="name"></param>
    public void SearchPlayer(UIInput name)
    {
        if (islocked)
        {
            return;
        }
        // The lock is taken before the empty-name check, so even an empty search blocks searching
        // for 2 seconds.
        islocked = true;
        StartCoroutine(ResetLockState());
        if (name.value.Length == 0)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "请输入玩家名称！！！！", null, null);
            return;
        }
        // m_request is set before the upload so the reply is routed to SearchData.
        m_request = RequestState.Search;
        JsonObject param = new JsonObject();
        param.Add("friendName", name.value);
        GameManager.singleton.UploadData("fs.handler.findFriendByName", param, this);
    }

    /// <summary>
    /// 关闭搜索页面
    /// </summary>
    public void CloseFind()
    {
        // The previous result and the typed name are cleared before the panel is passed to UISkip.
        Transform search = transform.FindChild("Panel_SearchPlayer");
        search.FindChild("Find").gameObject.SetActive(false);
        search.FindChild("Input_PlayerName").GetComponent<UIInput>().value = string.Empty;
        GUIManager.singleton.UISkip(search.gameObject);
    }

    /// <summary>
    /// 打开应邀界面
    /// </summary>
    /// <param name="friend"></param>
    public void OpenSendMessage(GameObject friend)
    {
        Transform sendmessage = transform.FindChild("Panel_Message");
        // friend is the clicked Message button; its parent item's name gives the role ID, and its
        // Name label gives the recipient shown.
        roleID = Convert.ToInt32(friend.transform.parent.name);
        sendmessage.transform.FindChild("Label_FriendName").GetComponent<UILabel>().text =
            "TO:" + friend.transform.parent.FindChild("Name").GetComponent<UILabel>().text;
        GUIManager.singleton.UISkip(sendmessage.gameObject);
    }

    /// <summary>
    /// 关闭邀约页面
    /// </summary>
    public void CloseMessage(GameObject panel)
    {
        roleID = 0;
        panel.transform.FindChild("Input_Message").GetComponent<UIInput>().value = string.Empty;
        panel.transform.FindChild("Label_FriendName").GetComponent<UILabel>().text = string.Empty;
        GUIManager.singleton.UISkip(panel);
    }

    public void SendEmail(UIInput msg)
    {
        if (islocked)
        {
            return;
        }
        islocked = true;
        if (msg.value.Length > 0)
        {
            islocked = true;
            StartCoroutine(ResetLockState());
            m_request = RequestState.SendMsg;
            JsonObject param = new JsonObject();
            param.Add("roleID", roleID);
            param.Add("msg", msg.value);
            GameManager.singleton.UploadData("fs.handler.sendMail", param, this);
        }
        else
        {
            // An empty message releases the lock at once, so the player can type and resend
            // immediately.
            islocked = false;
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "消息不能为空！！！！！", null, null);
        }
    }

    public override void ReturnSuccess(JsonObject data)
    {
        StopCoroutine(ResetLockState());
        if (m_request == RequestState.Search)
        {
            SearchData(data);
        }
        else if (m_request == RequestState.SendMsg)
        {
            // After a send, the message panel's input is cleared and the panel is passed to UISkip
            // before the confirmation is shown.
            GameObject.Find("Panel_Message").transform.FindChild("Input_Message").GetComponent<UIInput>().value = string.Empty;
            GUIManager.singleton.UISkip(GameObject.Find("Panel_Message"));
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "消息发送成功！！！！！", null, null);
            m_request = RequestState.Default;
        }
        // The lock is released once a reply has been handled.
        islocked = false;
    }

    public override void ReturnFail()
    {
        StopCoroutine(ResetLockState());
        islocked = false;
        // The failure message depends on the pending request; with Default, nothing is shown.
        if (m_request == RequestState.Search)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "没有找到这个玩家！", null, null);
        }
        else if (m_request == RequestState.SendMsg)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "信息内容含有屏蔽字!", null, null);
        }
        m_request = RequestState.Default;
    }

    /// <summary>
    /// 搜索过来的数据，返回json数据，后台返回数据不是格式化数据
    /// </summary>
    /// <param name="data"></param>
    private void SearchData(JsonObject data)
    {
        object info;
        SearchPersonData searchdata = new SearchPersonData();
        if (data.TryGetValue("info", out info))
        {
            JsonArray infomation = (JsonArray)info;
            // Each ESearch value from roleID while below 8 is both the field key and its position
            // in the info array; roleName and restaurantName are read as strings, the rest as
            // integers.
            for (ESearch index = ESearch.roleID; (int)index < 8; ++index)
            {
                if (index == ESearch.roleName || index == ESearch.restaurantName)
                {
                    searchdata.SetStrInfo(index, Convert.ToString(infomation[(int)index]));
                }
                else
                {
                    searchdata.SetIntInfo(index, Convert.ToInt32(infomation[(int)index]));
                }
            }
            // The parsed record is stored in SystemDataManager.searchPlayer and read back for
            // display.
            SystemDataManager.searchPlayer = searchdata;
            m_searchdata = SystemDataManager.searchPlayer;
            Transform search = transform.FindChild("Panel_SearchPlayer").FindChild("Find");
            search.gameObject.SetActive(true);
            search.FindChild("Name").GetComponent<UILabel>().text = m_searchdata.GetStrInfo(ESearch.roleName);
            search.FindChild("RestName").GetComponent<UILabel>().text = m_searchdata.GetStrInfo(ESearch.restaurantName);
            search.FindChild("Head").GetComponent<UISprite>().spriteName =
                PlayerHead.GetSlt().GetFHead(m_searchdata.GetIntInfo(ESearch.headID));
            // Stars follow the same rule as the list: level 4 shows stars 1–4.
            int star = m_searchdata.GetIntInfo(ESearch.levelNum);
            Transform stars = search.FindChild("Star");
            for (int i = 1; i <= 5; ++i)
            {
                if (i <= star)
                {
                    stars.FindChild(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    stars.FindChild(i.ToString()).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Without an info key, nothing is shown and the raw data is logged.
            Debuger.Log("数据解析错误：" + data);
        }
    }

    IEnumerator ResetLockState()
    {
        // The lock expires after 2 seconds even when no reply arrives.
        yield return new WaitForSeconds(2f);
        islocked = false;
    }
}
