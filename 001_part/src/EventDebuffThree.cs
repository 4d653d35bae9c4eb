/*
 * Runs the event-8 debuff, which spawns a ChenSKController walker and plays a four-step dialogue
 * with it. The event text is split on '@', and the steps show parts 0 to 3 in order. Step 1 runs
 * when the walker reaches the door, step 2 when it is clicked, and then each label click moves
 * from 2 to 3 to 4. Closing at step 4 sends the reward request. EventTwice spawns the walker
 * already inside instead of at the entrance.
 */
using UnityEngine;

/// <summary>
/// Event debuff three.
/// 宴请相邻
/// </summary>
public class EventDebuffThree: MonoBehaviour 
{
	public static EventDebuffThree singleton;
	public EventBuffData data;
	public GameObject deBuffObj;
	public UILabel debuffContentLeft;
	public UILabel debuffContentRight;
	/// <summary>
	/// Dialogue step: 1 at door arrival, 2 after the walker is clicked, and 3 and 4 as label clicks
	/// go through the talk. It is 0 until the first step runs.
	/// </summary>
	private int currentEventstep;
	//事件里面对话的内容
	private string[] talkContent;

	private bool isSendToServer = false;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		singleton = this;
	}
	/// <summary>
	/// Ons the debuff three.
	/// 陈沙克出现一次
	/// </summary>
	public void OnDebuffThree()
	{
		Debuger.Log("请注意,减益事件宴请相邻发生");
		data = EventBuffDataManager.GetSingleton().GetData(8);
		if(data != null)
		{
			// The steps read talkContent[0] through talkContent[3], so the text needs at least
			// four '@'-separated parts.
			talkContent = data.Content.Split('@');
		}
		else
		{
			Debuger.LogError("宴请相邻事件没数据");
		}

		// The ChenSK tag keeps the walker to a single instance.
		if(GameObject.FindGameObjectWithTag("ChenSK") != null)
		{
			Debuger.Log("已结有了CSK");
			return;
		}
		// No walker is spawned while SystemDataManager.bFriend or ConstValue.isDecorateMode is
		// set.
		if(SystemDataManager.bFriend || ConstValue.isDecorateMode)
		{
			return;
		}
				
		//预加载陈愁需要的模型
		GameObject obj = Instantiate(Resources.Load("Event/BuffAndDebuff/OldFarmer"),Vector3.one, Quaternion.identity) as GameObject;
		obj.tag = "ChenSK";
		if(CusEventManager.singleton.npcTransformParent != null)
		{
			obj.transform.parent = CusEventManager.singleton.npcTransformParent.transform;
		}
		ChenSKController ctl = obj.AddComponent<ChenSKController>();
		ctl.Init();
	}

	/// <summary>
	/// Events the twice.
	/// </summary>
	public void EventTwice()
	{
		Debuger.Log("请注意,减益事件宴请相邻发生");
		data = EventBuffDataManager.GetSingleton().GetData(8);
		if(data != null)
		{
			talkContent = data.Content.Split('@');
		}
		else
		{
			Debuger.LogError("宴请相邻事件没数据");
		}

		if(GameObject.FindGameObjectWithTag("ChenSK") != null)
		{
			Debuger.Log("已结有了CSK");
			return;
		}	
		//预加载陈愁需要的模型
		GameObject obj = Instantiate(Resources.Load("Event/BuffAndDebuff/OldFarmer"),Vector3.one, Quaternion.identity) as GameObject;
		obj.tag = "ChenSK";
		if(CusEventManager.singleton.npcTransformParent != null)
		{
			obj.transform.parent = CusEventManager.singleton.npcTransformParent.transform;
		}
		//临时气泡
		EventTipsControll.singleton.InitTip(obj, EventTipsControll.EventTipType.yanqing);
		// The walker starts inside and never passes the door, so the tip is added here instead of
		// in OnDoor.
		ChenSKController ctl = obj.AddComponent<ChenSKController>();
		ctl.BirthInDoor();
	}


	/// <summary>
	/// Eves the eight in door.
	/// </summary>
	public void EveEightInDoor()
	{
		// Reached from ChenSKController.OnDoor, and shows the first line with the player's own
		// portrait.
		currentEventstep = 1;
		TranslateTo2D.GetSinglenton().LoadSelfRole(deBuffObj);

		debuffContentLeft.text = talkContent[0];
		deBuffObj.transform.Find("Left").gameObject.SetActive(true);
		deBuffObj.transform.Find("Right").gameObject.SetActive(false);
		GUIManager.singleton.UISkip(deBuffObj,0,true,true,true,false,null, null);
	}

	/// <summary>
	/// Ons the ce SK click.
	/// </summary>
	public void OnChenSKClick()
	{
		currentEventstep = 2;
		TranslateTo2D.GetSinglenton().LoadNPCItem("1", deBuffObj);

		debuffContentLeft.text = talkContent[1];
		deBuffObj.transform.Find("Left").gameObject.SetActive(true);
		deBuffObj.transform.Find("Right").gameObject.SetActive(false);
		GUIManager.singleton.UISkip(deBuffObj,true,true,true,null, null);
	}

	/// <summary>
	/// Ons the label click.
	/// </summary>
	public void OnLabelClick()
	{
		// At step 1 the label only closes the panel. At step 4 it also sends one reward request,
		// held back for one second by the same flag pattern as EventDebuffOne.
		if(currentEventstep == 1 || currentEventstep == 4)
		{
			if(deBuffObj.activeSelf)
			{
				GUIManager.singleton.UISkip(deBuffObj, true, true, true, null, null);
			}
			if(currentEventstep == 4)
			{
				if(!isSendToServer)
				{
					GetEventRewardsServerNet.singleton.GetAwardsFromServer(20000, 8);
					isSendToServer = !isSendToServer;
					Invoke("SetFlagValue",1);
				}
			}
		}
		else if(currentEventstep == 2)
		{
			// Step 3 switches to the right-hand side with the player's portrait, and step 4
			// switches back to the NPC on the left.
			currentEventstep = 3;
			TranslateTo2D.GetSinglenton().LoadSelfRole(deBuffObj);
			debuffContentRight.text = talkContent[2];
			deBuffObj.transform.Find("Left").gameObject.SetActive(false);
			deBuffObj.transform.Find("Right").gameObject.SetActive(true);
		}
		else if(currentEventstep == 3)
		{
			currentEventstep = 4;
			TranslateTo2D.GetSinglenton().LoadNPCItem("1", deBuffObj);
			debuffContentLeft.text = talkContent[3];
			deBuffObj.transform.Find("Left").gameObject.SetActive(true);
			deBuffObj.transform.Find("Right").gameObject.SetActive(false);
		}
	}
	private void SetFlagValue()
	{
		if(isSendToServer)
		{
			isSendToServer = !isSendToServer;
		}
	}
}
