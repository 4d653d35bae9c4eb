/*
 * Drives the screen shown while the local player visits another player's restaurants.
 * LoadInfomation resolves the visited player from AddAndVisit.singleton.visitID and starts
 * coroutines that fill the notice, header, restaurant info, cookbook list and restaurant-switch
 * buttons, all keyed by currentRestid. On a fresh visit it also shows one randomly chosen job
 * panel under VisitWorks. The switch buttons call back into ChangeAddress, which sets workDown
 * before reloading, so the job already shown is kept while browsing branches. The cookbook panel
 * slides in and out under a lock that a delayed LookCookbookCD releases, and GoBack restores the
 * player's own restaurant and clears the visit state.
 */
using UnityEngine;
using SimpleJson;
using System.Collections;
using System.Collections.Generic;
using System;


public class VisitPlayer : INetWork
{
    private Transform mTrans;
    private Transform workTrans;
    public GameObject guid;
    /// <summary>
    /// Restaurant ID that every loader reads; set from the branch with OrderNum 1 on a fresh visit,
    /// or from a clicked address button's name in ChangeAddress.
    /// </summary>
    private int currentRestid;
    public GameObject npc;
    /// <summary>
    /// When true, LoadInfomation neither resets currentRestid nor rolls a new job; WorkOfClean sets
    /// it through SetWorkDown after a rewarded job, and GoBack clears it.
    /// </summary>
    public bool workDown;
    /// <summary>
    /// Blocks ClosePrize from running twice; each LoadInfomation clears it again.
    /// </summary>
    private bool closing;
    /// <summary>
    /// Job rolled by LoadWork: 1 shows Work_Clean, 2 Work_Thief, 3 Work_Emp.
    /// </summary>
    public int workType;
    public raltavioGameObjectPlayer v_player;
    public static VisitPlayer singleton;
    public bool awardAltOut = false;
    /// <summary>
    /// Stays true for 0.3 s after the cookbook opens or closes, so clicks during the tween are
    /// ignored.
    /// </summary>
    private bool cookbookLock = false;

    void Awake()
    {
        mTrans = transform;
        // An object named VisitWorks must exist at Awake; its children are the job panels that
        // LoadWork and CloseWork switch.
        workTrans = GameObject.Find("VisitWorks").transform;
        singleton = this;
    }

    /// <summary>
    /// Looks up the visited player again on every call, because ChangeAddress reuses this screen.
    /// A new visit (workDown false) starts on the branch whose OrderNum is 1; ChangeAddress sets
    /// workDown and keeps its own choice. If no branch has OrderNum 1, currentRestid is unchanged.
    /// Each loader does its UI work before its first yield, so the work happens inside this call.
    /// </summary>
    public void LoadInfomation()
    {
        v_player = raltavioGameGlobal.Singleton.GetPlayerByRoleID(AddAndVisit.singleton.visitID);
        List<raltavioGameObjectRestaurant> restList = v_player.GetRestaurantsList();
        // The !workDown test skips the search entirely when ChangeAddress has already chosen the
        // branch.
        for (int i = 0; i < restList.Count && !workDown; ++i)
        {
            if (restList[i].OrderNum == 1)
            {
                currentRestid = restList[i].RestaurantID;
                break;
            }
        }
        closing = false;
        StartCoroutine(LoadNotice());
        StartCoroutine(LoadPlayerInfo());
        StartCoroutine(LoadRestInfo());
        StartCoroutine(LoadCookBook());
        StartCoroutine(LoadRestAdress());

        // Rolling a job only on a fresh visit keeps the current job when the player switches
        // branches.
        if (!workDown)
        {
            LoadWork();
        }
    }

    public void SetWorkDown(bool state)
    {
        workDown = state;
    }

    /// <summary>
    /// Hides every job panel, then shows the one picked at random; if that child is missing it logs
    /// and returns before the tutorial hook, leaving every panel hidden.
    /// </summary>
    void LoadWork()
    {
        foreach(Transform tran in workTrans)
        {
            tran.gameObject.SetActive(false);
        }

        // With int arguments Random.Range excludes the upper bound, so workType is 1, 2 or 3 and
        // the default case does not run.
        workType = UnityEngine.Random.Range(1, 4);
        Transform rethiefTest = null;
        switch (workType)
        {
            case 1:
                rethiefTest = workTrans.Find("Work_Clean");
                if (rethiefTest != null)
                {
                    rethiefTest.gameObject.SetActive(true);
                }
                else
                {
                    Debuger.LogError("can't find Work_Clean");
                    return;
                }
                break;
            case 2:
                rethiefTest = workTrans.Find("Work_Thief");
                if (rethiefTest != null)
                {
                    rethiefTest.gameObject.SetActive(true);
                }
                else
                {
                    Debuger.LogError("can't find Work_Thief");
                    return;
                }
                break;
            case 3:
                rethiefTest = workTrans.Find("Work_Emp");
                if (rethiefTest != null)
                {
                    rethiefTest.gameObject.SetActive(true);
                }
                else
                {
                    Debuger.LogError("can't find Work_Emp");
                    return;
                }
                break;
            default:
                break;
        }
        // 这里是新手引导。在拜访店面获得任务的时候用
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 3))
        {
            TutorialManager.singleton.VisiteFriend(rethiefTest.gameObject, workType);
        }
    }

    /// <summary>
    /// Hides all job panels without rolling a new one; GoBack calls it on leaving.
    /// </summary>
    public void CloseWork()
    {
        foreach (Transform tran in workTrans)
        {
            tran.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tweens the cookbook background 600 units along x from its current position, e.g. from x =
    /// -300 to x = 300, enables the close and drag colliders, and disables CameraControll so
    /// dragging the list does not move the camera.
    /// </summary>
    public void LookCookBook()
    {
		if (cookbookLock)
		{
			return;
		}
		cookbookLock = true;
		Camera.main.GetComponent<CameraControll>().enabled = false;
        mTrans.Find("CookBook").Find("BGSprite").GetComponent<TweenPosition>().from = mTrans.Find("CookBook").Find("BGSprite").localPosition;
        mTrans.Find("CookBook").Find("BGSprite").GetComponent<TweenPosition>().to = new Vector3(mTrans.Find("CookBook").Find("BGSprite").localPosition.x + 600f, mTrans.Find("CookBook").Find("BGSprite").localPosition.y, 0f);
        mTrans.Find("CookBook").Find("BGSprite").GetComponent<TweenPosition>().PlayForward();
		mTrans.Find("CloseCookBook").GetComponent<BoxCollider>().enabled = true;
		mTrans.Find("DragCookBook").GetComponent<BoxCollider>().enabled = true;
		Invoke ("LookCookbookCD", 0.3f);
    }

    /// <summary>
    /// PlayReverse runs back to the from position captured by LookCookBook; the colliders and
    /// camera control are restored to their pre-open state.
    /// </summary>
    public void CloseCookBook()
    {
		if (cookbookLock)
		{
			return;
		}
		cookbookLock = true;
		mTrans.Find("CookBook").Find("BGSprite").GetComponent<TweenPosition>().PlayReverse();
		mTrans.Find("CloseCookBook").GetComponent<BoxCollider>().enabled = false;
		mTrans.Find("DragCookBook").GetComponent<BoxCollider>().enabled = false;
		Camera.main.GetComponent<CameraControll>().enabled = true;
		Invoke ("LookCookbookCD", 0.3f);
    }

	/// <summary>
	/// Runs 0.3 s after either open or close; toggling each grid child off and on makes its
	/// components run OnDisable and OnEnable again, then the lock is released.
	/// </summary>
	void LookCookbookCD()
	{
		Transform mOutrans = mTrans.Find ("CookBook/BGSprite/CookBookView/Grid");
		foreach (Transform tran in mOutrans)
		{
			tran.gameObject.SetActive(false);
			tran.gameObject.SetActive(true);
		}
		cookbookLock = false;
	}

    /// <summary>
    /// Undo order: remove cars, reactivate the player's own restaurant with its light map, destroy
    /// the visited restaurant, unload tips, reset job state, zero visitID, and switch the UI back.
    /// </summary>
    public void GoBack()
    {
        if (CarsShow.singleton != null)
        {
            CarsShow.singleton.DeleteCars();
        }

        var resObj = raltavioGameGlobal.Singleton.Player.GetNowRestaurant();
        if (resObj != null)
        {
            raltavioDrawGameObject.Singleton.SetActiveRestaurant(resObj);
            LightMapManager.singleton.LoadLightMapFromResource(resObj.RestaurantID, resObj.LevelNum, resObj.KitchenId, resObj.CashierId, resObj.WallId);
        }
        else
        {
            Debuger.LogError("raltavioGameGlobal.Singleton.Player.GetNowRestaurant() 的返回值 is null");
        }

        SystemDataManager.bFriend = false;
        // The visited restaurant object is looked up by its RoleID string as the name; if it is
        // not found, the visiting player is not deleted either.
        Transform restaurant = raltavioDrawGameObject.Singleton.transform.Find(v_player.RoleID.ToString());
        if (null == restaurant)
        {
            Debuger.LogError("没有找到拜访的店铺");
        }
        else
        {
            raltavioGameGlobal.Singleton.DeleteVisitingPlayer();
            Destroy(restaurant.gameObject);
        }
        EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.Praise);
        EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.thief);
        EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.clean);
        // Clearing workDown makes the next visit start on OrderNum 1 and roll a new job.
        SetWorkDown(false);
        CloseWork();
        AddAndVisit.singleton.visitID = 0;
        GUIManager.singleton.UISkip(gameObject);
        GUIManager.singleton.IsAllMainUIDisplay(true);
        #region 邀请好友
        npc.SetActive(true);
        InvitFriend.singleton.WillGoFriendRestaurant = false;
        #endregion

        // 这里是新手引导拜访完好友返回自己店时的UI过场
        if (TutorialManager.isInTutorialMode)
        {
            TutorialManager.singleton.DirectOuttutorial();
        }
    }

    IEnumerator LoadNotice()
    {
        string notic = string.Empty;
        // An empty notice is replaced by a fixed default line.
        if (v_player.GetRestaurantById(currentRestid).Notice.Equals(string.Empty))
        {
            notic = "心情不错，常来看看吧";
        }
        else
        {
            notic = v_player.GetRestaurantById(currentRestid).Notice;
        }
        mTrans.Find("Panel_Notice").Find("Label").GetComponent<UILabel>().text = notic;
        yield return null;
    }

    IEnumerator LoadPlayerInfo()
    {
        Transform head = transform.Find("Head");
        head.GetComponent<UISprite>().spriteName = PlayerHead.GetSlt().GetFHead(v_player.HeadID);
        head.Find("Name").GetComponent<UILabel>().text = v_player.RoleName;
        yield return null;
    }

    IEnumerator LoadRestInfo()
    {
        raltavioGameObjectRestaurant temp = v_player.GetRestaurantById(currentRestid);
        Transform rest = transform.Find("RestInfo");
        rest.Find("RestName").GetComponent<UILabel>().text = temp.RestaurantName;
        // Both branches draw the same stars; they differ only in whether Button_AddFriend is
        // shown, hidden when the visited RoleID is already a key in Friends.
        if (raltavioGameGlobal.Singleton.Friends.ContainsKey(v_player.RoleID))
        {
            Transform addfriend = rest.Find("Button_AddFriend");
            addfriend.gameObject.SetActive(false);
            int star = temp.LevelNum;
            // Star children are named "1" to "5"; with LevelNum 3, stars 1 to 3 show and 4 and 5
            // hide, and a LevelNum above 5 shows all five.
            for (int i = 1; i <= 5; ++i)
            {
                if (i <= star)
                {
                    rest.Find("LevelNum").Find(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    rest.Find("LevelNum").Find(i.ToString()).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            Transform notfriend = rest.Find("Button_AddFriend");
            notfriend.gameObject.SetActive(true);
            int star = temp.LevelNum;
            for (int i = 1; i <= 5; ++i)
            {
                if (i <= star)
                {
                    rest.Find("LevelNum").Find(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    rest.Find("LevelNum").Find(i.ToString()).gameObject.SetActive(false);
                }
            }
        }
        yield return null;
    }

    IEnumerator LoadCookBook()
    {
        Transform cookguid = mTrans.Find("CookBook").Find("BGSprite").Find("CookBookView").Find("Grid");
        foreach (Transform child in cookguid)
        {
            // Destroy only takes effect at the end of the frame, so children are also deactivated
            // to keep old entries from showing meanwhile.
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        List<raltavioGameObjectCookbook> temp = v_player.GetRestaurantById(currentRestid).CookbooksUp;
        // Bubble sort by star, highest first, done in place on the list returned by CookbooksUp;
        // swapping only on a strictly lower star keeps equal-star recipes in order. Stars [2, 5,
        // 3] become [5, 3, 2].
        for (int i = 0; i < temp.Count - 1; ++i)    //按星星排序
        {
            for (int j = 0; j < temp.Count - 1 - i; ++j)
            {
                int attr_id1 = ItemDataManager.GetSinglenton().GetData(temp[j].CookbookID).AttributeId;
                int star1 = CookBookDataManager.GetSinglenton().GetData(attr_id1).Star;
                int attr_id2 = ItemDataManager.GetSinglenton().GetData(temp[j + 1].CookbookID).AttributeId;
                int star2 = CookBookDataManager.GetSinglenton().GetData(attr_id2).Star;
                if (star1 < star2)
                {
                    raltavioGameObjectCookbook value = temp[j];
                    temp[j] = temp[j + 1];
                    temp[j + 1] = value;
                }
            }
        }

        for (int i = 0; i < temp.Count; ++i)
        {
            // One CookBookVisit prefab per recipe, with name, icon and stars read from
            // ItemDataManager and CookBookDataManager.
            GameObject cokbook = Instantiate(Resources.Load("Visit/CookBookVisit")) as GameObject;
            cokbook.transform.parent = cookguid;
            cokbook.transform.localScale = Vector3.one;
            cokbook.transform.localPosition = Vector3.zero;
            cokbook.transform.Find("Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(temp[i].CookbookID).Name;
            int attr_id = ItemDataManager.GetSinglenton().GetData(temp[i].CookbookID).AttributeId;
            int star = CookBookDataManager.GetSinglenton().GetData(attr_id).Star;
            for(int j = 1; j <= 5; ++j)
            {
                if (j <= star)
                {
                    cokbook.transform.Find("Stars").Find(j.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    cokbook.transform.Find("Stars").Find(j.ToString()).gameObject.SetActive(false);
                }
            }
            cokbook.transform.Find("CookBookIcon").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(temp[i].CookbookID).Icon;
        }

        // Waiting one frame lets the destroyed entries go before the UIGrid repositions and the
        // scroll view resets.
        yield return null;
        cookguid.GetComponent<UIGrid>().repositionNow = true;
        cookguid.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    IEnumerator LoadRestAdress()
    {
        foreach (Transform child in guid.transform)
        {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        List<raltavioGameObjectRestaurant> temp = v_player.GetRestaurantsList();
        for (int i = 0; i < temp.Count; ++i)
        {
            // Each address button is named by its RestaurantID and targets this object, so its
            // click reaches ChangeAddress, which parses the name back into an ID.
            GameObject restaurant = Instantiate(Resources.Load("CreatRole/Address")) as GameObject;
            Transform restTrans = restaurant.transform;
            restTrans.parent = guid.transform;
            restTrans.localScale = Vector3.one;
            restTrans.localPosition = Vector3.zero;
            restaurant.GetComponent<UIButtonMessage>().target = gameObject;
            restaurant.name = temp[i].RestaurantID.ToString();
        }
        yield return null;
        guid.GetComponent<UIGrid>().repositionNow = true;
    }

    public void AddFriend(GameObject gobj)
    {
        // The button is disabled for 1.5 s by ResetCollider so repeated taps cannot send the
        // request again meanwhile.
        gobj.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(ResetCollider(gobj));
        #region 加为好友
        AddAndVisit.singleton.AddFriend(null, v_player.RoleID, false);
        #endregion
    }

    IEnumerator ResetCollider(GameObject gobj)
    {
        yield return new WaitForSeconds(1.5f);
        gobj.GetComponent<BoxCollider>().enabled = true;
    }

    public void ClosePrize(GameObject prize)
    {
        if (closing)
        {
            return;
        }
        // closing stays set until the next LoadInfomation, so later calls do nothing.
        closing = true;
        GUIManager.singleton.UISkip(prize);
        awardAltOut = true;
    }

    public void ChangeAddress(GameObject order)
    {
        // The button's name must be an integer string, or Convert.ToInt32 throws FormatException.
        currentRestid = Convert.ToInt32(order.name);
        raltavioDrawGameObject.Singleton.SetActiveRestaurant(v_player.GetRestaurantById(currentRestid));
        // workDown and currentRestid must be set before LoadInfomation, or it would jump back to
        // OrderNum 1 and roll a new job.
        SetWorkDown(true);
        LoadInfomation();
    }

    public void OpenMessage(GameObject msgPanel)
    {
        msgPanel.transform.Find("Label_FriendName").GetComponent<UILabel>().text = "To: " + v_player.RoleName;
        msgPanel.transform.Find("Input_Message").GetComponent<UIInput>().value = string.Empty;
        GUIManager.singleton.UISkip(msgPanel);
    }

    public void SendMail(UIInput msg)
    {
        // Only an empty string is rejected; text of spaces passes.
        if (msg.value.Length == 0)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "信件内容不能为空！！");
            return;
        }
        Debuger.LogError("msg.value = " + msg.value);
        JsonObject value = new JsonObject();
        value.Add("roleID", v_player.RoleID);
        value.Add("msg", msg.value);
        // Passing this object as receiver routes the reply to the ReturnSuccess and ReturnFail
        // overrides below.
        GameManager.singleton.UploadData("fs.handler.sendMail", value, this);
    }

    public override void ReturnSuccess()
    {
        // Clears the sent text, passes Panel_Message to UISkip and confirms the send.
        GameObject msgPanel = transform.Find("Panel_Message").gameObject;
        msgPanel.transform.Find("Input_Message").GetComponent<UIInput>().value = string.Empty;
        GUIManager.singleton.UISkip(msgPanel);
        MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "信件发送成功！！");
    }

    public override void ReturnFail()
    {
        // A failed send leaves the panel and the typed text as they are.
        return;
    }
}
