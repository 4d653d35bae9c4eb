using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Claims a random event's reward ("cs.handler.eventPrize"). eventId is 10000 for a buff event and
/// 20000 for a debuff event, realId the event itself (1 to 8). When the server grants it, the
/// rewards panel shows what was won; the money itself arrives with the server's pushes.
/// </summary>
public class GetEventRewardsServerNet : INetWork
{
	public static GetEventRewardsServerNet singleton;

	/// <summary>
	/// Claims sent and not yet answered, oldest first; replies come back in sending order.
	/// </summary>
	private Queue<int[]> pending = new Queue<int[]>();

	void Awake()
	{
		singleton = this;
	}

	public void GetAwardsFromServer(int eventId, int realId)
	{
		JsonObject jo = new JsonObject();
		jo.Add("eventID", eventId);
		jo.Add("realID", realId);
		pending.Enqueue(new int[] { eventId, realId });
		GameManager.singleton.UploadData(RequestRoute.EVENTPRIZE, jo, this);
	}

	public override void ReturnSuccess(JsonObject data)
	{
		if (pending.Count == 0)
		{
			return;
		}
		int[] claim = pending.Dequeue();
		Debuger.Log("事件奖励领取成功:" + claim[0] + "_" + claim[1]);
		if (BuffAndDebuffEventManager.singleton != null)
		{
			BuffAndDebuffEventManager.singleton.ShowReward(claim[0], claim[1]);
		}
	}

	public override void ReturnFail(JsonObject data)
	{
		if (pending.Count == 0)
		{
			return;
		}
		int[] claim = pending.Dequeue();
		Debuger.LogError("事件奖励领取失败:" + claim[0] + "_" + claim[1] + " " + data);
	}
}
