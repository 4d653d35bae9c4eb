using UnityEngine;

/// <summary>
/// Random event 5: the player gets an item. The item arrives with the server's depot
/// push; this shows the event's notice as a passive panel, which waits its turn behind other
/// passive panels.
/// </summary>
public class FurnitureEventManager : BaseEvent
{
	public static FurnitureEventManager singleton;
	public GameObject eventObj;
	public UILabel eventContent;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// 物品获得
	/// </summary>
	public override void EventOn()
	{
		Debuger.Log("请注意,物品获得事件发生");
		if (eventObj == null)
		{
			return;
		}
		if (eventContent != null)
		{
			eventContent.text = "恭喜你获得了新物品，快去仓库里看看吧！";
		}
		GUIManager.singleton.UISkip(eventObj, 0, true, true, true, false, null, null);
	}

	/// <summary>
	/// Takes the notice down, or out of the queue if it has not shown yet.
	/// </summary>
	public override void EventOver()
	{
		if (eventObj != null)
		{
			GUIManager.singleton.DeletePassiveUIInQueue(eventObj);
		}
	}

	/// <summary>
	/// Ons the label click.
	/// </summary>
	public void OnLabelClick()
	{
		if (eventObj != null && eventObj.activeInHierarchy)
		{
			GUIManager.singleton.UISkip(eventObj, true, true, true, null, null);
		}
	}
}
