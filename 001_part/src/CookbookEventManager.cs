/// <summary>
/// Random event 3: the player gets a recipe (with the server's recipe push).
/// </summary>
public class CookbookEventManager : EventNoticeManager
{
	public static CookbookEventManager singleton;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// 菜谱获得
	/// </summary>
	protected override string EventName
	{
		get { return "菜谱获得"; }
	}

	protected override string NoticeText
	{
		get { return "恭喜你获得了新菜谱，快去菜谱里看看吧！"; }
	}
}
