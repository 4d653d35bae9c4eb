using UnityEngine;

/// <summary>
/// A random event that only brings a notice (recipe, employee or item got): what the event gives
/// arrives with the server's own push; this shows the notice as a passive panel, which waits its
/// turn behind other passive panels.
/// </summary>
public abstract class EventNoticeManager : BaseEvent
{
	public GameObject eventObj;
	public UILabel eventContent;

	/// <summary>
	/// The event's name in the log (菜谱获得 ...).
	/// </summary>
	protected abstract string EventName { get; }

	/// <summary>
	/// The notice's text.
	/// </summary>
	protected abstract string NoticeText { get; }

	public override void EventOn()
	{
		Debuger.Log("请注意," + EventName + "事件发生");
		if (eventObj == null)
		{
			return;
		}
		if (eventContent != null)
		{
			eventContent.text = NoticeText;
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
