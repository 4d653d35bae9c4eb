/*
 * Runs the banana peel debuff. OnDebuffOne shows a panel with the event text, and OnLeftLabelClick
 * closes it and places a peel on the restaurant map. Clicking the peel removes it and asks the
 * server for the event-6 reward. The peel is found by its Banana tag, so only one is placed at a
 * time, and a one-second flag limits repeated requests.
 */
using UnityEngine;

/// <summary>
/// Event debuff one.
/// 香蕉皮：香蕉皮摔一次
/// </summary>
public class EventDebuffOne: MonoBehaviour 
{
	public static EventDebuffOne singleton;
	public EventBuffData data;
	public GameObject deBuffObj;
	public UILabel debuffContentLeft;
	public UILabel debuffContentRight;

	private bool isSendToServer = false;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		singleton = this;
	}
	/// <summary>
	/// Ons the debuff one.
	/// </summary>
	public void OnDebuffOne()
	{
		Debuger.Log("请注意,减益事件香蕉皮发生");
		data = EventBuffDataManager.GetSingleton().GetData(6);

		TranslateTo2D.GetSinglenton().LoadSelfRole(deBuffObj.transform.Find("Left").gameObject);

		debuffContentLeft.text = data.Content;
		GUIManager.singleton.UISkip(deBuffObj,0,true,true,true,false,null, null);
	}
	/// <summary>
	/// Inits the banana.
	/// </summary>
	public void InitBanana()
	{
		raltavioGameObjectMap restaurantMap = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Map;
		Vector3 postion = restaurantMap.BananaBirthPostion(HumanType.customer);
		// An existing peel is left where it is, so repeated label clicks do not stack peels.
		if(GameObject.FindGameObjectWithTag("Banana") == null)
		{
			GameObject bananaPeel = Instantiate(Resources.Load("Event/BuffAndDebuff/Banana"), postion, Quaternion.identity) as GameObject;
			bananaPeel.tag = "Banana";
			bananaPeel.transform.localScale = new Vector3(3, 3, 3);
			if(CusEventManager.singleton.npcTransformParent != null)
			{
				bananaPeel.transform.parent = CusEventManager.singleton.npcTransformParent.transform;
			}
			// The click handler is bound by its method name with the peel as its argument, so
			// OnBananaClick must keep that name and signature.
			EventDelegate ent = new EventDelegate(this,"OnBananaClick");
			ent.parameters[0] = new EventDelegate.Parameter(bananaPeel);
			bananaPeel.GetComponent<UIEventTrigger>().onClick.Add(ent);
			EventTipsControll.singleton.InitTip(bananaPeel, EventTipsControll.EventTipType.banana);
		}
	}
	/// <summary>
	/// Ons the left label click.
	/// </summary>
	public void OnLeftLabelClick()
	{
		InitBanana();
		if(deBuffObj.activeInHierarchy)
		{
			GUIManager.singleton.UISkip(deBuffObj, true, true, true, null, null);
		}
	}
	/// <summary>
	/// Ons the banana click.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void OnBananaClick (GameObject obj)
	{
		EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.banana);
		Destroy(obj);
		OnBananaClickShow();		    
	}

	/// <summary>
	/// Ons the banana click2.
	/// </summary>
	private void OnBananaClickShow()
	{
		// The flag blocks another request until SetFlagValue clears it one second later through
		// Invoke.
		if(!isSendToServer)
		{
			GetEventRewardsServerNet.singleton.GetAwardsFromServer(20000, 6);
			isSendToServer = !isSendToServer;
			Invoke("SetFlagValue",1);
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
