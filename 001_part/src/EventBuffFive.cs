using UnityEngine;

/// <summary>
/// Event buff five.
/// </summary>
public class EventBuffFive: MonoBehaviour 
{
	public static EventBuffFive singleton;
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
	/// Ons the buff event five.
	/// </summary>
	public void OnBuffEventFive()
	{
		Debuger.Log("请注意,增益事件5发生");
		data = EventBuffDataManager.GetSingleton().GetData(5);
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
		// Sets the flag before the panel can close, so EventBuffGetAwards skips the reward claim
		// when the time runs out.
		buffObj.GetComponent<EventBuffGetAwards>().isTimeEnding = true;
		GUIManager.singleton.DeletePassiveUIInQueue(buffObj);
	}
}
