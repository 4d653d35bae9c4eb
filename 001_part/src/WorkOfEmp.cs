/*
 * Runs the employee-visit task: a marker sits on a waiter of the visited player's current
 * restaurant and, when tapped, opens a panel for a good or bad review. OnEnable starts
 * ChoiceEmployee to find the waiter, and Update keeps the marker on it. DoGoodWork, DoBadWork and
 * BuyTime send requests through GameManager.UploadData with this object as receiver, so the answer
 * comes back to ReturnSuccess or ReturnFail, which read myType to tell a review from a time
 * purchase. The isClick and isBuy flags block repeat requests until a failure, a re-enable or the
 * 10-second ResetStaet timer clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 2-17员工拜访工作
/// </summary>
public class WorkOfEmp : INetWork
{

	/// <summary>
	/// Stays null until ChoiceEmployee finds a waiter; Update moves nothing while it is null.
	/// </summary>
	private GameObject employee;//拜访员工

	private Transform mTrans;
	/// <summary>
	/// Both panels are looked up under the scene object VisitUI in Awake. prizeTrans.parent is also
	/// the root used to find the Works panels and the VisitPlayer component.
	/// </summary>
	private Transform prizeTrans;
	private Transform timeTrans;
	/// <summary>
	/// The review panel, set only by OnClick or AddHand. ReturnFail and the review branch of
	/// ReturnSuccess read it, so one of those two must have run before a response arrives.
	/// </summary>
	private GameObject work;

	private bool isClick = false;//设置防范防止连续点击
	private bool isBuy = false;//是否是购买操作
	/// <summary>
	/// 3 for a good review and 4 for a bad one. It is sent as prizeID and reused as the
	/// VisitPrizeManager key for the result text.
	/// </summary>
	private int workID;//工作ID

	/// <summary>
	/// Set in Awake, so it refers to whichever instance woke last.
	/// </summary>
	public static WorkOfEmp singleton;
	enum clickType//选择点击事件
	{
		doWork = 0,
		buy,
	}
	/// <summary>
	/// Set before each request so the shared callbacks know whether a review or a purchase
	/// answered.
	/// </summary>
	private clickType myType;

	private string words = string.Empty;
	void Awake()
	{
		mTrans = transform;
		prizeTrans = GameObject.Find("VisitUI").transform.Find("Panel_Prize");
		timeTrans = GameObject.Find("VisitUI").transform.Find("TimesOutTip");

		singleton = this;
	}
	void OnEnable()
	{
		// Cleared on every enable, because ReturnSuccess deactivates this object after a review
		// and the next showing must accept taps again.
		isClick = false;
		isBuy = false;
		StartCoroutine(ChoiceEmployee());
	}

	void Update()
	{
		if (employee != null)
		{
			// Copied every frame so the marker keeps following a waiter that walks around.
			Vector3 empPos = employee.transform.position;
			mTrans.position = empPos;
		}
	}

	/// <summary>
	/// 选择操作的角色
	/// </summary>
	/// <returns></returns>
	IEnumerator ChoiceEmployee()
	{
		// Takes the first waiter of the visited player whose RestaurantID matches the restaurant
		// being drawn. If none matches, the loop ends with employee still null and no tip is
		// shown.
		List<raltavioGameObjectEmployee> waiters = raltavioGameGlobal.Singleton.GetPlayerByRoleID(AddAndVisit.singleton.visitID).GetEmployeeByProfession(EEmployeeProfession.Waiter);
		for (int i = 0; i < waiters.Count; i++)
		{
			if (waiters[i].RestaurantID == raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantID)
			{
				if (waiters[i].EmployeeScript != null)
				{
					employee = waiters[i].EmployeeScript.gameObject;
					// The praise tip is attached to this marker only once a waiter has been found.
					EventTipsControll.singleton.InitTip(gameObject, EventTipsControll.EventTipType.Praise);
					break;
				}
				else
				{
					// The matching waiter has no EmployeeScript yet, so wait one frame. The i--
					// cancels the loop's i++, so the same waiter is checked again rather than
					// skipped.
					yield return 0;
					i--;
					continue;
				}
			}


		}
	}



	/// <summary>
	/// 好评操作
	/// </summary>
	public void DoGoodWork()
	{
		if (!isClick)
		{
			// Raised before the request, so a second tap before the response or the 10-second
			// timer is ignored.
			isClick = true;
			myType = clickType.doWork;
			workID = 3;
			UpLoadData();
			StartCoroutine(ResetStaet());
		}
	}

	/// <summary>
	/// 差评操作
	/// </summary>
	public void DoBadWork()
	{
		if (!isClick)
		{
			isClick = true;
			myType = clickType.doWork;
			workID = 4;
			UpLoadData();
			StartCoroutine(ResetStaet());
		}

	}
	/// <summary>
	/// 购买时间
	/// </summary>
	/// <param name="gobj"></param>
	public void BuyTime(GameObject gobj)
	{
		// StartCoroutine below needs an active object, and isBuy keeps a purchase from being sent
		// twice.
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
			StartCoroutine(ResetStaet());
		}
	}
	/// <summary>
	/// UI激活
	/// </summary>
	public void OnClick()
	{
		// During tutorial step (2028, 3), the pointing hand left by AddHand is passed to UISkip if
		// it is on top and visible, destroyed two seconds later and dropped from TutorialManager.
		if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 3) && TutorialManager.singleton.lastHand != null)
		{
			if (GUIManager.singleton.IsTopGameObject(TutorialManager.singleton.lastHand) && TutorialManager.singleton.lastHand.activeInHierarchy)
			{
				GUIManager.singleton.UISkip(TutorialManager.singleton.lastHand, true, true, true, null, null);
			}
			Destroy(TutorialManager.singleton.lastHand, 2);
			TutorialManager.singleton.lastHand = null;
		}
		work = prizeTrans.parent.Find("Works/DoEmployee").gameObject;
		// Row 3 matches the good-review workID. Every # in its text is replaced by the visited
		// player's RoleName.
		string str = VisitPrizeManager.GetSingleton().GetDataByKey(3).Production_1;
		string name = raltavioGameGlobal.Singleton.GetPlayerByRoleID(AddAndVisit.singleton.visitID).RoleName;

		str = str.Replace("#", name);
		work.transform.Find("Label_Dis").GetComponent<UILabel>().text = str;
		// Shows the cached friendInfo.VisitPrize count, the same value UpLoadData checks before
		// sending.
		work.transform.Find("Label_Times").GetComponent<UILabel>().text = "今日剩余操作次数：" + PartyDataFromServer.singleton.friendInfo.VisitPrize + "次";
		GUIManager.singleton.UISkip(work, true, true, true, null, null);

		if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 3))
		{
			TutorialManager.singleton.NextTutorialStep();
		}
	}
	/// <summary>
	/// Parents the tutorial hand to Button_Good on the review panel at zero offset and unit scale,
	/// and records it as lastHand so OnClick can remove it. Looks up work here if OnClick has not
	/// run yet.
	/// </summary>
	public void AddHand(GameObject hand)
	{
		if (work == null)
		{
			work = prizeTrans.parent.Find("Works/DoEmployee").gameObject;
		}
		Transform father = work.transform.Find("Button_Good");
		hand.transform.parent = father;
		hand.transform.localPosition = Vector3.zero;
		hand.transform.localScale = Vector3.one;
		GUIManager.singleton.UISkip(hand.gameObject, false, false, false, null, null);
		TutorialManager.singleton.lastHand = hand;
		TutorialManager.singleton.focusObj = null;
	}
	/// <summary>
	/// 向服务器发送数据
	/// </summary>
	void UpLoadData()
	{
		// At 0 or below no request is sent.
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
			// isClick clears at once so the player can retry after buying time; the caller's
			// 10-second timer still runs.
			isClick = false;
			GUIManager.singleton.UISkip(work, true, true, true, null, null);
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
		StopCoroutine(ResetStaet());
		if (myType == clickType.doWork)
		{
			// A successful review advances tutorial step (2028, 4); OnClick handled step 3.
			if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2028, 4))
			{
				TutorialManager.singleton.NextTutorialStep();
			}
			EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.Praise);
			if (work.activeSelf)
			{
				GUIManager.singleton.UISkip(work, true, true, true, null, null);
			}
			object id, num;
			int itemId, itemNum;
			// Both keys must be present. Convert.ToInt32 accepts whatever numeric type the JSON
			// parser produced. If either key is missing, the method logs and returns with the
			// marker still active and no prize shown.
			if (data.TryGetValue("itemID", out id) && data.TryGetValue("itemNum", out num))
			{
				itemId = System.Convert.ToInt32(id);
				itemNum = System.Convert.ToInt32(num);
			}
			else
			{
				Debuger.LogError("VisitPrize Data Wrong! data = " + data);
				return;
			}

			// Keyed by workID, so a good review (3) and a bad one (4) show different rows.
			words = VisitPrizeManager.GetSingleton().GetDataByKey(workID).Production_2;

			prizeTrans.Find("Label_dis").GetComponent<UILabel>().text = words;
			LoadPrize(itemId, itemNum);
			// Deactivating stops Update tracking; OnEnable resets the flags if the marker is shown
			// again.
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
		StopCoroutine(ResetStaet());
		// Both flags clear so either action can be retried at once after a failed request.
		isClick = false;
		isBuy = false;
		if (work.activeSelf)
		{
			GUIManager.singleton.UISkip(work, true, true, true, null, null);
		}
		MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "操作失败,请稍后重试!", null, null);
	}
	#endregion

	/// <summary>
	/// 加载奖励
	/// </summary>
	/// <param name="prize"></param>
	void LoadPrize(int itemID, int itemNum)
	{
		// Hiding SpTwo and showing Sprite first keeps an earlier prize's layout from carrying
		// over. Item types other than 5, 6, 8 and 9 get only this reset and keep the previous
		// labels.
		prizeTrans.Find("SpTwo").gameObject.SetActive(false);
		prizeTrans.Find("Sprite").gameObject.SetActive(true);
		int type = ItemDataManager.GetSinglenton().GetData(itemID).ItemType;
		if (type == 5)
		{
			prizeTrans.Find("Label_Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name + " X " + itemNum;
			// AttributeId links the item to its CookBookDataManager row, whose Star sets the
			// rating.
			int cookID = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
			int starNum = CookBookDataManager.GetSinglenton().GetData(cookID).Star;
			// The Star children are named 1 to 5, and star i is on when i <= starNum. A 3-star
			// recipe shows 1, 2 and 3 and hides 4 and 5.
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
			// Type 8 shows SpTwo with a fixed sprite name and hides the icon. Type 6 shows the
			// item icon with its first child hidden. Both clear all five stars.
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
			// Type 9 takes its stars from the PieceDataManager row named by AttributeId, and it
			// turns on the icon's first child, which type 6 hides.
			int pieceId = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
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
		// Runs after spriteName is set, so the sprite is sized to the new icon.
		prizeTrans.Find("Sprite").GetComponent<UISprite>().MakePixelPerfect();



		GUIManager.singleton.UISkip(prizeTrans.gameObject, true, true, true, null, null);
	}





	/// <summary>
	/// 设置防止连续点击操作 十秒之后可以再操作
	/// </summary>
	/// <returns></returns>
	IEnumerator ResetStaet()
	{

		// Every request starts this; after 10 seconds both flags clear whether or not a response
		// arrived.
		yield return new WaitForSeconds(10);
		isClick = false;
		isBuy = false;

	}


}
