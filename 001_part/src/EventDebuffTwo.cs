using UnityEngine;

/// <summary>
/// Event debuff two.
/// 减益事件2：面板讲明事件，点击后关闭并领取补偿
/// </summary>
public class EventDebuffTwo: MonoBehaviour 
{
	public static EventDebuffTwo singleton;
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
	/// Ons the debuff two.
	/// </summary>
	public void OnDebuffTwo()
	{
		Debuger.Log("请注意,减益事件2发生");
		data = EventBuffDataManager.GetSingleton().GetData(7);

		// The player's own role portrait goes into the left half of the panel.
		TranslateTo2D.GetSinglenton().LoadSelfRole(deBuffObj.transform.Find("Left").gameObject);

		debuffContentLeft.text = data.Content;
		GUIManager.singleton.UISkip(deBuffObj,0,true,true,true,false,null, null);
	}
	/// <summary>
	/// Ons the left label click.
	/// </summary>
	public void OnLeftLabelClick()
	{
		if(deBuffObj.activeInHierarchy)
		{
			GUIManager.singleton.UISkip(deBuffObj, true, true, true, null, null);
		}
		// Ignores repeat claims for 1 second after one is sent. SetFlagValue clears the flag
		// afterwards.
		if(!isSendToServer)
		{
			GetEventRewardsServerNet.singleton.GetAwardsFromServer(20000, 7);
			isSendToServer = !isSendToServer;
			Invoke("SetFlagValue",1);
		}
	}
	/// <summary>
	/// The event ended before the player answered: the panel is closed, or taken out of the queue
	/// if it has not shown yet, and nothing is claimed.
	/// </summary>
	public void EventTimeOver()
	{
		GUIManager.singleton.DeletePassiveUIInQueue(deBuffObj);
	}
	private void SetFlagValue()
	{
		if(isSendToServer)
		{
			isSendToServer = !isSendToServer;
		}
	}
}
