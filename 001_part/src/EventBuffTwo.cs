using UnityEngine;

/// <summary>
/// Event buff two.
/// </summary>
public class EventBuffTwo: MonoBehaviour 
{
	public static EventBuffTwo singleton;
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
	/// Ons the buff event two.
	/// </summary>
	public void OnBuffEventTwo()
	{
		Debuger.Log("请注意,增益事件2发生");
		data = EventBuffDataManager.GetSingleton().GetData(2);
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
		// The flag must be set before closing, so the hide caused here is treated as expiry and
		// not as a claim.
		buffObj.GetComponent<EventBuffGetAwards>().isTimeEnding = true;
		//此处用于处理点击时间图标奖励界面还存在的情况
		if(buffObj.activeInHierarchy)
		{
			// If the panel is already showing, it must be closed. If it is still queued, it only
			// needs removing from the queue.
			GUIManager.singleton.UISkip(buffObj,true,true,true,null, null);
		}
		else
		{
			GUIManager.singleton.DeletePassiveUIInQueue(buffObj);
		}
	}
}
