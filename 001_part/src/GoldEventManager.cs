using UnityEngine;

/// <summary>
/// Random events 1 and 2 pay out money when they end: event 1 pays gold and event 2 food fund
/// (items 7 and 8, as the event rewards count them). The amount arrives with the server's role
/// push; this plays the coins flying to the matching counter on the main UI.
/// </summary>
public class GoldEventManager : BaseEvent
{
	public static GoldEventManager singleton;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// Plays the pay-out of event eventId; other ids are ignored.
	/// </summary>
	public override void EventOn(int eventId)
	{
		Debuger.Log("请注意,金钱事件" + eventId + "发放奖励");
		if (eventId == 1)
		{
			if (GoldControll.singleton != null)
			{
				GoldControll.singleton.GoldInit();
			}
		}
		else if (eventId == 2)
		{
			if (FundControll.singleton != null)
			{
				FundControll.singleton.FundInit();
			}
		}
	}
}
