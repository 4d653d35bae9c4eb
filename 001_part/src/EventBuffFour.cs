using UnityEngine;

/// <summary>
/// Event buff four.
/// </summary>
public class EventBuffFour: MonoBehaviour 
{
	public static EventBuffFour singleton;
	public GameObject buffObj;
	public UILabel buffContent;
	private EventBuffData data;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		singleton = this;
	}
	/// <summary>
	/// Ons the buff event four.
	/// </summary>
	public void OnBuffEventFour()
	{
		Debuger.Log("请注意,增益事件4发生");
		data = EventBuffDataManager.GetSingleton().GetData(4);
		buffContent.text = data.Content;
		// The panel is queued through GUIManager instead of being activated directly.
		GUIManager.singleton.UISkip(buffObj,0,true,true,true,false,null, null);
	}
	/// <summary>
	/// Ons the label click.
	/// </summary>
	public void OnLabelClick()
	{
		if(buffObj.activeInHierarchy)
		{
			GUIManager.singleton.UISkip(buffObj,true,false,false,null, null);
		}
	}
	/// <summary>
	/// Events the time over.
	/// </summary>
	public void EventTimeOver()
	{
		// Sets the flag first, so closing the panel on expiry does not claim the reward.
		buffObj.GetComponent<EventBuffGetAwards>().isTimeEnding = true;
		GUIManager.singleton.DeletePassiveUIInQueue(buffObj);
	}
}
