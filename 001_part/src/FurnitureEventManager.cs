/// <summary>
/// Random event 5: the player gets an item (with the server's depot push).
/// </summary>
public class FurnitureEventManager : EventNoticeManager
{
	public static FurnitureEventManager singleton;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// 物品获得
	/// </summary>
	protected override string EventName
	{
		get { return "物品获得"; }
	}

	protected override string NoticeText
	{
		get { return "恭喜你获得了新物品，快去仓库里看看吧！"; }
	}
}
