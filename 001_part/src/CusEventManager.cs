using UnityEngine;

/// <summary>
/// Ends the random events when the server reports them over (state 1). Events 1 to 5 are the
/// money, recipe, employee and item events; 10000 and 20000 are the buff and debuff events, told
/// apart by their real id (1 to 5 buffs, 6 banana peel, 7 debuff two, 8 the neighbour's visit).
/// Its npcTransformParent is where the events' own people and props are put in the scene.
/// </summary>
public class CusEventManager : MonoBehaviour
{
	public static CusEventManager singleton;

	/// <summary>
	/// The scene's parent for event props and people (the banana peel, the old farmer). When it is
	/// not set, the shown restaurant's NPC holder is used, so they hide with its NPCs.
	/// </summary>
	public GameObject npcTransformParent
	{
		get
		{
			if (npcParent != null)
			{
				return npcParent;
			}
			if (raltavioDrawGameObject.Singleton != null && raltavioDrawGameObject.Singleton.CurrentRestaurant != null
				&& raltavioDrawGameObject.Singleton.CurrentRestaurant.EveNpcManager != null)
			{
				return raltavioDrawGameObject.Singleton.CurrentRestaurant.EveNpcManager.gameObject;
			}
			return null;
		}
		set { npcParent = value; }
	}
	[SerializeField]
	private GameObject npcParent;

	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// 事件结束
	/// </summary>
	public void EventOver(int eventId, int realId)
	{
		Debuger.Log("事件结束:" + eventId + "_" + realId);
		switch (eventId)
		{
			case 1:
			case 2:
				Over(GoldEventManager.singleton);
				break;
			case 3:
				Over(CookbookEventManager.singleton);
				break;
			case 4:
				Over(EmployeeEventManager.singleton);
				break;
			case 5:
				Over(FurnitureEventManager.singleton);
				break;
			case 10000:
				BuffOver(realId);
				break;
			case 20000:
				DebuffOver(realId);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Ends the event, when its manager is in the scene.
	/// </summary>
	private static void Over(BaseEvent InEvent)
	{
		if (InEvent != null)
		{
			InEvent.EventOver();
		}
	}

	/// <summary>
	/// A buff's time is up: its panel goes without a reward claim.
	/// </summary>
	private void BuffOver(int realId)
	{
		switch (realId)
		{
			case 1:
				if (EventBuffOne.singleton != null) EventBuffOne.singleton.EventTimeOver();
				break;
			case 2:
				if (EventBuffTwo.singleton != null) EventBuffTwo.singleton.EventTimeOver();
				break;
			case 3:
				if (EventBuffThree.singleton != null) EventBuffThree.singleton.EventTimeOver();
				break;
			case 4:
				if (EventBuffFour.singleton != null) EventBuffFour.singleton.EventTimeOver();
				break;
			case 5:
				if (EventBuffFive.singleton != null) EventBuffFive.singleton.EventTimeOver();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// A debuff's time is up: its panel goes, the banana peel is cleared away and the neighbour
	/// walks out.
	/// </summary>
	private void DebuffOver(int realId)
	{
		switch (realId)
		{
			case 6:
			{
				if (EventDebuffOne.singleton != null && EventDebuffOne.singleton.deBuffObj != null)
				{
					GUIManager.singleton.DeletePassiveUIInQueue(EventDebuffOne.singleton.deBuffObj);
				}
				GameObject peel = GameObject.FindGameObjectWithTag("Banana");
				if (peel != null)
				{
					EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.banana);
					Destroy(peel);
				}
				break;
			}
			case 7:
				if (EventDebuffTwo.singleton != null) EventDebuffTwo.singleton.EventTimeOver();
				break;
			case 8:
			{
				if (EventDebuffThree.singleton != null && EventDebuffThree.singleton.deBuffObj != null)
				{
					GUIManager.singleton.DeletePassiveUIInQueue(EventDebuffThree.singleton.deBuffObj);
				}
				GameObject npc = GameObject.FindGameObjectWithTag("ChenSK");
				if (npc != null && npc.GetComponent<ChenSKController>() != null)
				{
					npc.GetComponent<ChenSKController>().Leave();
				}
				break;
			}
			default:
				break;
		}
	}
}
