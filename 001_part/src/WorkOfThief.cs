/*
 * Runs the thief-visit task: a character spawns at a customer birth point in the visited player's
 * restaurant, wanders along map routes and, when tapped, opens the Works/Thief panel for a good or
 * bad report. OnEnable schedules the spawn one second later; after that, Update either moves the
 * character along Road or requests a new route. Requests go through GameManager.UploadData with
 * this object as receiver, and ReturnSuccess or ReturnFail use myType to tell a report from a time
 * purchase. The isClick and isBuy flags block repeat requests until a failure, a re-enable or the
 * 10-second ResetState timer clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 2-18小偷拜访工作
/// </summary>
public class WorkOfThief : Person
{
	private Transform mTrans;
	private Transform prizeTrans;
	private Transform timeTrans;
	/// <summary>
	/// Holds the Works/Thief panel found under prizeTrans.parent, not this character. Only OnClick
	/// or AddHand set it, and UpLoadData and both callbacks read it, so one of those two must run
	/// first.
	/// </summary>
	private GameObject thief;
	private Animator animator;
	/// <summary>
	/// Taken from the visited player's current restaurant; Road is the route that Update passes to
	/// Move.
	/// </summary>
	private raltavioGameObjectMap Map;
	private List<Vector3> Road;

	private bool isClick = false;//设置防范防止连续点击
	private bool isBuy = false;//是否是购买操作
	/// <summary>
	/// Keeps Update idle until the delayed spawn has placed the character and built its first
	/// route.
	/// </summary>
	private bool initDown = false;
	/// <summary>
	/// 5 for a good report and 6 for a bad one. It is sent as prizeID and reused as the
	/// VisitPrizeManager key for the result text.
	/// </summary>
	private int workID;//工作ID

	/// <summary>
	/// Set in Awake, so it refers to whichever instance woke last.
	/// </summary>
	public static WorkOfThief singleton;
	enum clickType//选择点击事件
	{
		doWork = 0,
		buy,
	}
	private clickType myType;

	private string words = string.Empty;
	void Awake()
	{
		mTrans = transform;
		prizeTrans = GameObject.Find("VisitUI").transform.Find("Panel_Prize");
		timeTrans = GameObject.Find("VisitUI").transform.Find("TimesOutTip");
		finished = true;
		animator = gameObject.GetComponent<Animator>();
		singleton = this;
	}
	void OnEnable()
	{
		// Cleared on every enable, because ReturnSuccess deactivates this object after a report.
		isClick = false;
		isBuy = false;
		// Invoke finds the method by name one second later, so renaming CreateInRestaurantVector3
		// breaks the spawn without a compile error.
		Invoke("CreateInRestaurantVector3", 1);

	}

	void Update()
	{
		if (!initDown)
		{
			return;
		}
		// finished, Move and InitMove come from Person. While finished is false, Road and the
		// animator go to Move; otherwise HumanSaunter builds the next route.
		if (!finished)
		{
			Move(Road, animator);
		}
		else
		{
			HumanSaunter();
		}
	}

	/// <summary>
	/// 创建人物出生位置
	/// </summary>
	void CreateInRestaurantVector3()
	{
		// Spawns at the first point of HumanBirthPostion(customer, 1) with speed 2 and the zou
		// animation, attaches the thief tip, then sets initDown and builds the first route so
		// Update can start.
		speed = 2;
		animator.Play("zou");
		Map = raltavioGameGlobal.Singleton.GetPlayerByRoleID(AddAndVisit.singleton.visitID).GetNowRestaurant().Map;
		Vector3 InRestaurantPosition = Map.HumanBirthPostion(HumanType.customer, 1)[0];
		mTrans.position = InRestaurantPosition;
		EventTipsControll.singleton.InitTip(gameObject, EventTipsControll.EventTipType.thief);
		initDown = true;
		HumanSaunter();
	}
	/// <summary>
	/// 游荡路线
	/// </summary>
	void HumanSaunter()
	{
		// Asks the map for a customer wander route from the current transform, then restarts
		// movement with InitMove.
		Road = Map.HumanSaunter(HumanType.customer, this.transform);
		InitMove();
	}
	/// <summary>
	/// 好评操作
	/// </summary>
	public void DoGoodWork()
	{
		if (!isClick)
		{
			myType = clickType.doWork;
			// Raised before the request, so a second tap before the response or the 10-second
			// timer is ignored.
			isClick = true;
			workID = 5;
			UpLoadData();
			StartCoroutine(ResetState());
		}
	}

	/// <summary>
	/// 差评操作
	/// </summary>
	public void DoBadWork()
	{
		if (!isClick)
		{
			myType = clickType.doWork;
			isClick = true;
			workID = 6;
			UpLoadData();
			StartCoroutine(ResetState());
		}
	}
	/// <summary>
	/// 购买时间
	/// </summary>
	/// <param name="gobj"></param>
	public void BuyTime(GameObject gobj)
	{
		if (!isBuy && gameObject.activeSelf)
		{
			// With fewer than 5 RoleRMB no request is sent and isBuy stays false. Instead, the
			// time-out tip goes to UISkip and the recharge UI opens.
			if (raltavioGameGlobal.Singleton.Player.RoleRMB < 5)
			{
				GUIManager.singleton.UISkip(timeTrans.gameObject, true, true, true, null, null);
				RechargeAndVipManager.singleton.OpenRecAndVipUI();
				return;
			}

			isBuy = true;
			myType = clickType.buy;
			SimpleJson.JsonObject json = new SimpleJson.JsonObject();
			GameManager.singleton.UploadData("fs.handler.visitNum", json, this);
			StartCoroutine(ResetState());
		}
	}
	/// <summary>
	/// 向服务器发送数据
	/// </summary>
	void UpLoadData()
	{
		// The cached remaining visit-prize count; at 0 or below no request is sent.
		int existTime = PartyDataFromServer.singleton.friendInfo.VisitPrize;
		if (existTime > 0)
		{
			SimpleJson.JsonObject json = new SimpleJson.JsonObject();
			json.Add("visitID", AddAndVisit.singleton.visitID);
			json.Add("prizeID", workID);
			GameManager.singleton.UploadData("fs.handler.visitPrize", json, this);
		}
		else
		{
			// isClick clears at once and the Thief panel and time-out tip go to UISkip; the
			// caller's 10-second timer still runs.
			isClick = false;
			GUIManager.singleton.UISkip(thief, true, true, true, null, null);
			GUIManager.singleton.UISkip(timeTrans.gameObject, true, true, true, null, null);
		}
	}
	#region 数据回调
	/// <summary>
	/// 成功
	/// </summary>
	/// <param name="data"></param>
	public override void ReturnSuccess(SimpleJson.JsonObject data)
	{
		StopCoroutine(ResetState());
		if (myType == clickType.doWork)
		{
			// A successful report advances tutorial step (2028, 4); OnClick handled step 3.
			if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 4))
			{
				TutorialManager.singleton.NextTutorialStep();
			}
			EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.thief);
			if (thief.activeSelf)
			{
				GUIManager.singleton.UISkip(thief, true, true, true, null, null);
			}
			object id, num;
			int itemId, itemNum;
			// Both keys must be present. If either is missing, the method logs and returns with
			// the character still active and no prize shown.
			if (data.TryGetValue("itemID", out id) && data.TryGetValue("itemNum", out num))
			{
				itemId = System.Convert.ToInt32(id);
				itemNum = System.Convert.ToInt32(num);
			}
			else
			{
				Debuger.LogError("VisitPrize Data Wrong!data = " + data);
				return;
			}

			// Keyed by workID, so reports 5 and 6 show different rows.
			words = VisitPrizeManager.GetSingleton().GetDataByKey(workID).Production_2;
			prizeTrans.Find("Label_dis").GetComponent<UILabel>().text = words;
			LoadPrize(itemId, itemNum);
			// Deactivating stops the wandering in Update; OnEnable resets the flags and schedules
			// a new spawn if the character is shown again.
			gameObject.SetActive(false);
			/// 检测地上有没有出现任何人物 如果没有 就让出现者几个人物走动
			prizeTrans.parent.GetComponent<VisitPlayer>().SetWorkDown(true);
		}
		else
		{
			// Purchase branch: the time-out tip goes to UISkip only if still active, then a
			// confirmation box appears.
			if (timeTrans.gameObject.activeSelf)
			{
				GUIManager.singleton.UISkip(timeTrans.gameObject, true, true, true, null, null);
			}
			MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "购买成功！", null, null);
		}

	}

	public override void ReturnFail()
	{
		StopCoroutine(ResetState());
		// Both flags clear so either action can be retried at once after a failed request.
		isClick = false;
		isBuy = false;
		if (thief.activeSelf)
		{
			GUIManager.singleton.UISkip(thief, true, true, true, null, null);
		}
		MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "操作失败,请稍后重试!", null, null);
	}
	#endregion
	/// <summary>
	/// UI激活
	/// </summary>
	public void OnClick()
	{
		// Same tutorial step (2028, 3) as the employee task: the hand is passed to UISkip if on
		// top and visible, destroyed two seconds later and cleared.
		if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 3) && TutorialManager.singleton.lastHand != null)
		{
			if (GUIManager.singleton.IsTopGameObject(TutorialManager.singleton.lastHand) && TutorialManager.singleton.lastHand.activeInHierarchy)
			{
				GUIManager.singleton.UISkip(TutorialManager.singleton.lastHand, true, true, true, null, null);
			}
			Destroy(TutorialManager.singleton.lastHand, 2);
			TutorialManager.singleton.lastHand = null;
		}
		thief = prizeTrans.parent.Find("Works/Thief").gameObject;
		// Row 5 matches the good-report workID. Every # in its text is replaced by the visited
		// player's RoleName.
		string str = VisitPrizeManager.GetSingleton().GetDataByKey(5).Production_1;
		string name = raltavioGameGlobal.Singleton.GetPlayerByRoleID(AddAndVisit.singleton.visitID).RoleName;

		str = str.Replace("#", name);
		thief.transform.Find("Label_Dis").GetComponent<UILabel>().text = str;
		thief.transform.Find("Label_Times").GetComponent<UILabel>().text = "今日剩余操作次数：" + PartyDataFromServer.singleton.friendInfo.VisitPrize + "次";
		GUIManager.singleton.UISkip(thief, true, true, true, null, null);
		if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 3))
		{
			TutorialManager.singleton.NextTutorialStep();
		}
	}
	/// <summary>
	/// Parents the tutorial hand to Button_Good on the Thief panel at zero offset and unit scale,
	/// records it as lastHand for OnClick, and looks up the panel if OnClick has not run.
	/// </summary>
	public void AddHand(GameObject hand)
	{
		if (thief == null)
		{
			thief = prizeTrans.parent.Find("Works/Thief").gameObject;
		}
		Transform father = thief.transform.Find("Button_Good");
		hand.transform.parent = father;
		hand.transform.localPosition = Vector3.zero;
		hand.transform.localScale = Vector3.one;
		GUIManager.singleton.UISkip(hand.gameObject, false, false, false, null, null);
		TutorialManager.singleton.lastHand = hand;
		TutorialManager.singleton.focusObj = null;
	}
	/// <summary>
	/// 加载奖励
	/// </summary>
	/// <param name="prize"></param>
	void LoadPrize(int itemID, int itemNum)
	{
		// Resets to SpTwo hidden and Sprite shown; item types other than 5, 6, 8 and 9 keep the
		// previous labels.
		prizeTrans.Find("SpTwo").gameObject.SetActive(false);
		prizeTrans.Find("Sprite").gameObject.SetActive(true);
		int type = ItemDataManager.GetSinglenton().GetData(itemID).ItemType;
		if (type == 5)
		{
			prizeTrans.Find("Label_Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name + " X " + itemNum;
			int cookID = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
			int starNum = CookBookDataManager.GetSinglenton().GetData(cookID).Star;
			// Star i is on when i <= starNum; starNum 2 shows children 1 and 2 and hides 3 to 5.
			for (int i = 1; i <= 5; i++)
			{
				if (i <= starNum)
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
		else if (type == 6 || type == 8)
		{
			// Type 8 shows SpTwo with a fixed sprite name and hides the icon; type 6 shows the
			// item icon with its first child hidden. Both clear every star.
			if (type == 8)
			{
				prizeTrans.Find("SpTwo").GetComponent<UISprite>().spriteName = "8001";
				prizeTrans.Find("SpTwo").gameObject.SetActive(true);
				prizeTrans.Find("Sprite").gameObject.SetActive(false);
			}
			else
			{
				prizeTrans.Find("Sprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(itemID).Icon;
				prizeTrans.Find("Sprite").GetChild(0).gameObject.SetActive(false);
			}
			for (int i = 1; i <= 5; i++)
			{
				prizeTrans.Find("Star").Find(i.ToString()).gameObject.SetActive(false);
			}
			prizeTrans.Find("Label_Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name + " X " + itemNum;
			prizeTrans.Find("Label").GetComponent<UILabel>().text = "获得物品：";
		}
		else if (type == 9)
		{
			prizeTrans.Find("Label_Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name + " X " + itemNum;
			int pieceId = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
			// Type 9 reads its rating from the PieceDataManager row named by AttributeId.
			int starNum = PieceDataManager.GetSinglenton().GetData(pieceId).Star;
			for (int i = 1; i <= 5; i++)
			{
				if (i <= starNum)
				{
					prizeTrans.Find("Star").Find(i.ToString()).gameObject.SetActive(true);
				}
				else
				{
					prizeTrans.Find("Star").Find(i.ToString()).gameObject.SetActive(false);
				}
			}
			prizeTrans.Find("Sprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(itemID).Icon;
			prizeTrans.Find("Sprite").GetChild(0).gameObject.SetActive(true);
			prizeTrans.Find("Label").GetComponent<UILabel>().text = "获得菜谱残页：";
		}
		// Runs after every branch has chosen its sprite, so the size matches the new icon.
		prizeTrans.Find("Sprite").GetComponent<UISprite>().MakePixelPerfect();
		GUIManager.singleton.UISkip(prizeTrans.gameObject, true, true, true, null, null);

	}
	/// <summary>
	/// 设置防止连续点击操作 十秒之后可以再操作
	/// </summary>
	/// <returns></returns>
	IEnumerator ResetState()
	{

		// After 10 seconds both flags clear whether or not a response arrived.
		yield return new WaitForSeconds(10);
		isClick = false;
		isBuy = false;

	}
}
