/// <summary>
/// Random event 4: a new employee joins (with the server's employee push).
/// </summary>
public class EmployeeEventManager : EventNoticeManager
{
	public static EmployeeEventManager singleton;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// 人员获得
	/// </summary>
	protected override string EventName
	{
		get { return "人员获得"; }
	}

	protected override string NoticeText
	{
		get { return "有新员工加入了，快去员工休息室看看吧！"; }
	}
}
