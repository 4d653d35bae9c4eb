using UnityEngine;

/// <summary>
/// Event buff three.
/// 客似云来：当顾客排队超过5人以上
/// </summary>
public class EventBuffThree: MonoBehaviour 
{
	public static EventBuffThree singleton;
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
	/// Ons the buff event three.
	/// </summary>
	public void OnBuffEventThree()
	{
		Debuger.Log("请注意,增益事件3发生");
		data = EventBuffDataManager.GetSingleton().GetData(3);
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
		// Sets the flag before dequeuing, so expiry does not send a claim.
		buffObj.GetComponent<EventBuffGetAwards>().isTimeEnding = true;
		GUIManager.singleton.DeletePassiveUIInQueue(buffObj);
	}
}
