using UnityEngine;

/// <summary>
/// Random event 3: the player gets a recipe. The recipe itself arrives with the server's recipe
/// push; this shows the event's notice as a passive panel, which waits its turn behind other
/// passive panels.
/// </summary>
public class CookbookEventManager : BaseEvent
{
	public static CookbookEventManager singleton;
	public GameObject eventObj;
	public UILabel eventContent;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// 菜谱获得
	/// </summary>
	public override void EventOn()
	{
		Debuger.Log("请注意,菜谱获得事件发生");
		if (eventObj == null)
		{
			return;
		}
		if (eventContent != null)
		{
			eventContent.text = "恭喜你获得了新菜谱，快去菜谱里看看吧！";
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
