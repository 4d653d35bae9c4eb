using UnityEngine;

/// <summary>
/// Random event 4: a new employee joins. The employee arrives with the server's employee
/// push; this shows the event's notice as a passive panel, which waits its turn behind other
/// passive panels.
/// </summary>
public class EmployeeEventManager : BaseEvent
{
	public static EmployeeEventManager singleton;
	public GameObject eventObj;
	public UILabel eventContent;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// 人员获得
	/// </summary>
	public override void EventOn()
	{
		Debuger.Log("请注意,人员获得事件发生");
		if (eventObj == null)
		{
			return;
		}
		if (eventContent != null)
		{
			eventContent.text = "有新员工加入了，快去员工休息室看看吧！";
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
