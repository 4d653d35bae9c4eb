/*
 * Runs the cleaning job a visitor can do in a friend's restaurant. Each time it is enabled it
 * waits a second, moves to the current restaurant's kitchen point and shows a clean tip. Clicking
 * opens the CleanRest panel, where a good or bad choice sends prizeID 1 or 2 if visits remain
 * today; buying more attempts needs RoleRMB of at least 5 and sends a separate request. Both
 * requests share ReturnSuccess and ReturnFail, which tell them apart by myType. A rewarded job
 * fills and opens the prize panel, hides this object and marks the work done on VisitPlayer.
 */
using UnityEngine;
using SimpleJson;
using System.Collections;
using System;

public class WorkOfClean : INetWork
{
    private Transform mTrans;
    private Transform prizeTrans;
    private Transform timeTrans;
	private GameObject dirty;
    private bool isClick;   //防止重复点击
    private bool isBuy;     //点击不正确的话，在10秒内防止你多次点击
	/// <summary>
	/// Sent as prizeID, then reused in ReturnSuccess as the VisitPrizeManager key for the reward
	/// text.
	/// </summary>
	private int workID;
    private string words = string.Empty;
    private enum clickType { doWork, buy };
    /// <summary>
    /// Must be set before each upload, because both request kinds arrive at the same callbacks.
    /// </summary>
    private clickType myType;

    public static WorkOfClean singleton;

    void Awake()
    {
        mTrans = transform;
        // VisitUI must exist with Panel_Prize and TimesOutTip children at Awake.
        prizeTrans = GameObject.Find("VisitUI").transform.Find("Panel_Prize");
        timeTrans = GameObject.Find("VisitUI").transform.Find("TimesOutTip");
        singleton = this;
    }

    void OnEnable()
    {
        // Both flags reset on each activation, so a new job always starts clickable.
        isClick = false;
        isBuy = false;
        Invoke("CreateInKitchen", 1f);
    }

    void CreateInKitchen()
    {
        // Finds the current restaurant's object by name and takes ChuFangPoint under
        // Chufang/Chufang; a missing object throws.
        mTrans.position = GameObject.Find(raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantGoName).transform.Find("Chufang/Chufang/ChuFangPoint").position;
        EventTipsControll.singleton.InitTip(gameObject, EventTipsControll.EventTipType.clean);
    }

    public void DoGoodWork()
    {
        // isClick is cleared again by ResetStaet, ReturnFail, the no-visits branch of UpLoadData,
        // or OnEnable.
        if (!isClick)
        {
            isClick = true;
            workID = 1;
			myType = clickType.doWork;
            UpLoadData();
        }
    }

    public void DoBadWork()
    {
        if (!isClick)
        {
            isClick = true;
			myType = clickType.doWork;
            workID = 2;
            UpLoadData();
        }
    }

    public void BuyTime(GameObject gobj)
    {
        // Ignored while a purchase is pending or while this object is inactive.
        if (isBuy || (!gameObject.activeSelf))
        {
            return;
        }
		// Below 5 RoleRMB no request is sent; the times-out tip goes through UISkip and the
		// recharge UI opens.
		if (raltavioGameGlobal.Singleton.Player.RoleRMB < 5)
		{
			GUIManager.singleton.UISkip(timeTrans.gameObject);
			RechargeAndVipManager.singleton.OpenRecAndVipUI();
			return;
		}
        isBuy = true;
		myType = clickType.buy;
        #region 购买消除次数
        JsonObject value = new JsonObject();
        // The purchase request carries an empty JsonObject.
        GameManager.singleton.UploadData("fs.handler.visitNum", value, this);
        #endregion
    }

    void UpLoadData()
    {
        // VisitPrize is the remaining count for today; at 0 nothing is sent, isClick is cleared
        // and both the dirty panel and times-out tip go through UISkip.
        int rema = PartyDataFromServer.singleton.friendInfo.VisitPrize;
        if (rema > 0)
        {
            // Started before the upload, so the flags clear after 10 s even if no reply arrives.
            StartCoroutine(ResetStaet());
            #region 上传菜品完成情况
            JsonObject outObj = new JsonObject();
            outObj.Add("visitID", AddAndVisit.singleton.visitID);
            outObj.Add("prizeID", workID);
            GameManager.singleton.UploadData("fs.handler.visitPrize", outObj, this);
            #endregion
        }
        else
        {
            isClick = false;
            GUIManager.singleton.UISkip(dirty);
            GUIManager.singleton.UISkip(timeTrans.gameObject);
        }
    }

	public void OnClick()
	{
        // 这里是点击了看板娘出现的UI面板按钮
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 3))
        {
            if (TutorialManager.singleton.lastHand != null)
            {
                if (GUIManager.singleton.IsTopGameObject(TutorialManager.singleton.lastHand) && TutorialManager.singleton.lastHand.activeInHierarchy)
                {
                    GUIManager.singleton.UISkip(TutorialManager.singleton.lastHand);
                }
                // The tutorial hand is destroyed 2 s later and lastHand cleared, so AddHand can
                // place a new one.
                Destroy(TutorialManager.singleton.lastHand, 2);
                TutorialManager.singleton.lastHand = null;
            }
        }

        dirty = prizeTrans.parent.Find("Works/CleanRest").gameObject;
        string works = VisitPrizeManager.GetSingleton().GetDataByKey(1).Production_1;
        string playerName = raltavioGameGlobal.Singleton.GetPlayerByRoleID(AddAndVisit.singleton.visitID).RoleName;
        // Every "#" in row 1's Production_1 becomes the visited player's RoleName, e.g. "# needs
        // help" with RoleName "X" gives "X needs help".
        works = works.Replace("#", playerName);
        dirty.transform.Find("Label_Dis").GetComponent<UILabel>().text = works;
        dirty.transform.Find("Label_Times").GetComponent<UILabel>().text = "今日剩余操作次数：" + PartyDataFromServer.singleton.friendInfo.VisitPrize.ToString() + "次";
        GUIManager.singleton.UISkip(dirty);

        // 这里是新手引导如果在进行引导，就添加下一引导
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 3))
        {
            TutorialManager.singleton.NextTutorialStep();
        }
	}

    // 这里是添加教程手的地方，挑战店面的时候用
    public void AddHand(GameObject hand)
    {
        // Looks the panel up here when AddHand runs before OnClick has set dirty.
        if (dirty == null)
        {
            dirty = prizeTrans.parent.Find("Works/CleanRest").gameObject;
        }
        Transform parent = dirty.transform.Find("Button_Good");
        hand.transform.parent = parent;
        hand.transform.localPosition = Vector3.zero;
        hand.transform.localScale = Vector3.one;
        // Stores the hand as lastHand, which OnClick removes when the panel opens.
        GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
        TutorialManager.singleton.lastHand = hand;
        TutorialManager.singleton.focusObj = null;
    }

    public override void ReturnSuccess(JsonObject data)
    {
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 4))
        {
            TutorialManager.singleton.NextTutorialStep();
        }
        StopCoroutine(ResetStaet());
		// A doWork reply must carry itemID and itemNum; if either is missing it logs and returns
		// before the tip is unloaded, so this object stays active.
		if (myType == clickType.doWork)
		{
            // 店面消除脏污完后还的
            if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 4))
            {
                TutorialManager.singleton.NextTutorialStep();
            }

			if (dirty.activeSelf)
			{
				GUIManager.singleton.UISkip(dirty);
			}
            object itemID, itemNum;
            int id, num;
            if (data.TryGetValue("itemID", out itemID) && data.TryGetValue("itemNum", out itemNum))
            {
                id = Convert.ToInt32(itemID);
                num = Convert.ToInt32(itemNum);
            }
            else
            {
                Debuger.LogError("VisitPrize Data Wrong!data = " + data);
                return;
            }

            EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.clean);
            // The reward text is Production_2 of the row chosen by workID, 1 for good and 2 for
            // bad.
            words = VisitPrizeManager.GetSingleton().GetDataByKey(workID).Production_2;
            prizeTrans.Find("Label_dis").GetComponent<UILabel>().text = words;
            LoadPrize(id, num);
            // Hiding this job and setting workDown keeps VisitPlayer from rolling a new job when
            // the player switches branches.
            gameObject.SetActive(false);
            prizeTrans.parent.GetComponent<VisitPlayer>().SetWorkDown(true);
		}
		else
		{
			// Purchase reply: closes the times-out tip if open and confirms; isBuy is cleared
			// again by OnEnable, ReturnFail or ResetStaet.
			if (timeTrans.gameObject.activeSelf)
			{
				GUIManager.singleton.UISkip(timeTrans.gameObject);
			}
			MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "购买成功！");
		}
    }

    public override void ReturnFail()
    {
        StopCoroutine(ResetStaet());
        // Clearing both flags at once lets the player retry without waiting the 10 s.
        isClick = false;
        isBuy = false;
        if (dirty.activeSelf)
        {
            GUIManager.singleton.UISkip(dirty);
        }
		MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "操作失败,请稍后重试!");
    }

    /// <summary>
    /// Fills Panel_Prize by item type: 5 shows recipe stars from CookBookDataManager, 6 and 8 show
    /// no stars, 9 shows fragment stars from PieceDataManager. Any other type skips every branch
    /// and keeps the previous labels and stars.
    /// </summary>
    void LoadPrize(int itemID, int itemNum)
    {
        // SpTwo is hidden and Sprite shown first, so only type 8 changes which of them is visible.
        prizeTrans.Find("SpTwo").gameObject.SetActive(false);

        prizeTrans.Find("Sprite").gameObject.SetActive(true);
        int type = ItemDataManager.GetSinglenton().GetData(itemID).ItemType;
        if (type == 5)
        {
            prizeTrans.Find("Label_Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name + " X " + itemNum.ToString();
            int attr = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
            int star = CookBookDataManager.GetSinglenton().GetData(attr).Star;
            for (int i = 1; i <= 5; ++i)
            {
                if (i <= star)
                {
                    prizeTrans.Find("Star").Find(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    prizeTrans.Find("Star").Find(i.ToString()).gameObject.SetActive(false);
                }
            }
            prizeTrans.Find("Sprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(itemID).Icon;
            prizeTrans.Find("Label").GetComponent<UILabel>().text = "获得菜谱：";
        }
        else if (type == 6 || type == 8)    //专属的现有泡泡书
        {
            if (type == 8)
            {
                // Type 8 uses a fixed sprite name on SpTwo instead of the item's Icon and hides
                // the main Sprite.
                prizeTrans.Find("SpTwo").GetComponent<UISprite>().spriteName = "8001";
                prizeTrans.Find("Sprite").gameObject.SetActive(false);
                prizeTrans.Find("SpTwo").gameObject.SetActive(true);
            }
            else
            {
                prizeTrans.Find("Sprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(itemID).Icon;
                prizeTrans.Find("Sprite").GetChild(0).gameObject.SetActive(false);
            }
            for (int i = 1; i <= 5; ++i)
            {
                prizeTrans.Find("Star").Find(i.ToString()).gameObject.SetActive(false);
            }
            prizeTrans.Find("Label_Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name + " X " + itemNum.ToString();
            prizeTrans.Find("Label").GetComponent<UILabel>().text = "获得物品：";
        }
        else if (type == 9)
        {
            prizeTrans.Find("Label_Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name + " X " + itemNum.ToString();
            int attr = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
            int star = PieceDataManager.GetSinglenton().GetData(attr).Star;
            for (int i = 1; i <= 5; ++i)
            {
                if (i <= star)
                {
                    prizeTrans.Find("Star").Find(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    prizeTrans.Find("Star").Find(i.ToString()).gameObject.SetActive(false);
                }
            }
            prizeTrans.Find("Sprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(itemID).Icon;
            // Sprite's first child is shown for fragments and hidden for type 6.
            prizeTrans.Find("Sprite").GetChild(0).gameObject.SetActive(true);
            prizeTrans.Find("Label").GetComponent<UILabel>().text = "获得菜谱残页：";
        }
        // MakePixelPerfect resizes Sprite to the newly set sprite before the panel opens.
        prizeTrans.Find("Sprite").GetComponent<UISprite>().MakePixelPerfect();
        GUIManager.singleton.UISkip(prizeTrans.gameObject);
    }

    IEnumerator ResetStaet()
    {
        // After 10 s both click guards clear, whether or not the server has replied.
        yield return new WaitForSeconds(10f);
        isClick = false;
        isBuy = false;
    }
}
