using UnityEngine;

/// <summary>
/// 增益事件1，总是出现
/// 新菜品定价
/// </summary>
public class EventBuffOne: MonoBehaviour
{
	public static EventBuffOne singleton;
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
	/// 加载面板展示活动数据
	/// </summary>
	public void OnBuffEventOne()
	{
		Debuger.Log("请注意,增益事件1发生");
		data = EventBuffDataManager.GetSingleton().GetData(1);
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
