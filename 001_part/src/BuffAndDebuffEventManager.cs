/*
 * Turns a numbered buff or debuff event into a call on the scene handler for that event, and fills
 * and opens the reward panel when an event pays out. Init looks up the static EventBuffData for
 * the event's RealID. It then calls the matching handler: ids 1 to 5 go to the five buff classes,
 * and ids 6 to 8 go to the three debuff classes. ShowReward picks a reward table from the player's
 * highest restaurant level, lays out one to four reward slots through the AwardPos helpers, and
 * then hands the panel to GUIManager. Both methods reach other components only through static
 * singletons, so those singletons must already be set.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffAndDebuffEventManager: MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it holds whichever instance woke most recently.
	/// </summary>
	public static BuffAndDebuffEventManager singleton;
	//BoC数据（增益或减益活动相关静态数据读取结果）
	private EventBuffData data;
	//活动可获取的奖励
	public GameObject eventRewards;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		singleton = this;
	}

	/// <summary>
	/// Start follows the Awake calls of the objects loaded with the scene, so by now the event
	/// handler singletons that set themselves in Awake are available to the replayed events.
	/// </summary>
	void Start()
	{
		// The events that came before the UI scene woke (the server's list, and single ones) are played now.
		foreach (EventNetData eventData in EventNetDAO.eventListDatas)
		{
			EventNetDAO.UpdateOne(eventData);
		}
		// The queue is emptied after the replay so the same events are not replayed a second time.
		EventNetDAO.eventListDatas.Clear();
	}
	/// <summary>
	/// 初始化活动 
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void Init(EventNetData eventData)
	{

		// When the id has no static record, nothing is dispatched and only an error is logged.
		data = EventBuffDataManager.GetSingleton().GetData(eventData.RealID);
		if(data != null)
		{
			// Each case checks the handler's singleton first. A missing handler only logs an
			// error, so the event is dropped instead of throwing.
			switch(eventData.RealID)
			{
				case 1:
				{
					if(EventBuffOne.singleton != null)
					{
						EventBuffOne.singleton.OnBuffEventOne();
					}
					else
					{
						Debuger.LogError("增益事件1中singleton为NULL!");
					}
					break;
				}

				case 2:
				{
					if(EventBuffTwo.singleton != null)
					{
						EventBuffTwo.singleton.OnBuffEventTwo();
					}

					else
					{
						Debuger.LogError("增益事件2中singleton为NULL!");
					}
					break;
				}

				case 3:
				{
					if(EventBuffThree.singleton != null)
					{
						EventBuffThree.singleton.OnBuffEventThree();
					}
					else
					{
						Debuger.LogError("增益事件3中singleton为NULL!");
					}
					break;
				}

				case 4:
				{
					if(EventBuffFour.singleton != null)
					{
						EventBuffFour.singleton.OnBuffEventFour();
					}
					else
					{
						Debuger.LogError("增益事件4中singleton为NULL!");
					}
					break;
				}

				case 5:
				{
					if(EventBuffFive.singleton != null)
					{
						EventBuffFive.singleton.OnBuffEventFive();
					}
					else
					{
						Debuger.LogError("增益事件5中singleton为NULL!");
					}
					break;
				}

				case 6:
				{
					if(EventDebuffOne.singleton != null)
					{
						EventDebuffOne.singleton.OnDebuffOne();
					}
					else
					{
						Debuger.LogError("减益事件1中singleton为NULL!");
					}
					break;
				}

				case 7:
				{
					if(EventDebuffTwo.singleton != null)
					{
						EventDebuffTwo.singleton.OnDebuffTwo();
					}
					else
					{
						Debuger.LogError("减益事件2中singleton为NULL!");
					}
					break;
				}

				case 8:
				{
					if(EventDebuffThree.singleton != null)
					{
						EventDebuffThree.singleton.OnDebuffThree();
					}
					else
					{
						Debuger.LogError("减益事件3中singleton为NULL!");
					}
					break;
				}
				// Ids outside 1 to 8 do nothing, even when a data record exists for them.
				default:
					break;
			}
		}
		else
		{
			Debuger.LogError("EventBuffData为空！请检查");
		}
    }
	/// <summary>
	/// Shows the reward.
	/// </summary>
	/// <param name="eventId">Event identifier.</param>
	/// <param name="realId">Real identifier.</param>
	public void ShowReward(int eventId, int realId)
	{
		Debuger.Log("注意，事件要发奖励了！");
		// Holds the highest level among all the player's restaurants, and stays 0 if the list is
		// empty.
		int maxLevel = 0;
		UISprite background = eventRewards.transform.Find("Bg").gameObject.GetComponent<UISprite>();
		GameObject content = eventRewards.transform.Find("UpContent").gameObject;
		GameObject award3 = eventRewards.transform.Find("DownBg/CookBookChip_1").gameObject;
		GameObject award4 = eventRewards.transform.Find("DownBg/CookBookChip_2").gameObject;

		List<raltavioGameObjectRestaurant> restaurantList = raltavioGameGlobal.Singleton.Player.GetRestaurantsList();
		for(int i = 0; i < restaurantList.Count; i ++)
		{
			if(restaurantList[i].LevelNum > maxLevel)
			{
				maxLevel = restaurantList[i].LevelNum;
			}
		}

		// The reward table is chosen by that level. For example, restaurants at levels 2 and 4
		// give maxLevel 4, which selects ItemList4. Levels 1 to 5 map to ItemList1 to ItemList5,
		// and any other level leaves itemList null.
		data = EventBuffDataManager.GetSingleton().GetData(realId);
		int[,] itemList = null;
		switch(maxLevel)
		{
			case 1:
			{
				itemList = data.ItemList1;
				break;
			}
			case 2:
			{
				itemList = data.ItemList2;
				break;
			}
			case 3:
			{
				itemList = data.ItemList3;
				break;
			}
			case 4:
			{
				itemList = data.ItemList4;
				break;
			}
			case 5:
			{
				itemList = data.ItemList5;
				break;
			}
			default:
			{
				itemList = null;
				break;
			}
		}

		// Each row of itemList is a pair of item id and count, and the number of rows picks the
		// layout. Rows 1 and 2 fill the upper Reward slots, and rows 3 and 4 fill the cookbook
		// chips under DownBg.
		switch(itemList.GetLength(0))
		{
			// One reward: the lower area and the second upper slot are hidden, the background
			// shrinks to height 220, and the content moves down to y -60.
			case 1:
			{
				AwardPosOne(itemList[0,0], itemList[0,1]);
				eventRewards.transform.Find("DownBg").gameObject.SetActive(false);
				background.height = 220;
				content.transform.localPosition = new Vector3(-0, -60, 0);
				eventRewards.transform.Find("UpContent/Reward_2").gameObject.SetActive(false);
				break;
			}
			// Two rewards: Reward_2 is not hidden here because AwardPosTwo turns it back on after
			// a one-reward layout from an earlier call.
			case 2:
			{
				AwardPosOne(itemList[0,0], itemList[0,1]);
				AwardPosTwo(itemList[1,0], itemList[1,1]);
				eventRewards.transform.Find("DownBg").gameObject.SetActive(false);
				background.height = 220;
				content.transform.localPosition = new Vector3(-0, -60, 0);
				break;
			}
			// Three rewards: the background grows to 350, the first cookbook chip is centred at x
			// 0, and the second chip is hidden.
			case 3:
			{
				AwardPosOne(itemList[0,0], itemList[0,1]);
				AwardPosTwo(itemList[1,0], itemList[1,1]);
				AwardPosThree(itemList[2,0], itemList[2,1]);
				background.height = 350;
				content.transform.localPosition = new Vector3(-0, 0, 0);
				award3.transform.localPosition = new Vector3(-0, -15, 0);
				award4.SetActive(false);
				eventRewards.transform.Find("DownBg").gameObject.SetActive(true);
				break;
			}
			// Four rewards: the two chips sit side by side at x -80 and x 80, and the second chip
			// is shown again in case a three-reward call hid it.
			case 4:
			{
				AwardPosOne(itemList[0,0], itemList[0,1]);
				AwardPosTwo(itemList[1,0], itemList[1,1]);
				AwardPosThree(itemList[2,0], itemList[2,1]);
				AwardPosFour(itemList[3,0], itemList[3,1]);
				background.height = 350;
				content.transform.localPosition = new Vector3(-0, 0, 0);
				award3.transform.localPosition = new Vector3(-80, -15, 0);
				award4.transform.localPosition = new Vector3(80, -15, 0);
				award4.SetActive(true);
				eventRewards.transform.Find("DownBg").gameObject.SetActive(true);
				break;
			}
			// Any other row count changes no layout, so the panel keeps whatever the previous call
			// set.
			default:
				break;
		}
		// Called only after every slot and layout value is set. CloseAwardsUI makes the same call.
		GUIManager.singleton.UISkip(eventRewards, true, true, true, null, null);
	}

	/// <summary>
	/// Awards the pos one.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="itemNum">Item number.</param>
	private void AwardPosOne(int itemId, int itemNum)
	{
		// Item ids 8 and 7 each set their own icon and also refresh FundControll or GoldControll
		// respectively. Any other id keeps the previous icon and refreshes neither.
		eventRewards.transform.Find("UpContent/Reward_1/Num").GetComponent<UILabel>().text = itemNum.ToString();
		UISprite awardIcon = eventRewards.transform.Find("UpContent/Reward_1/Icon").GetComponent<UISprite>();
		if(itemId == 8)
		{
			awardIcon.spriteName = "zuijijin";
			FundControll.singleton.FundInit();
		}
		else if(itemId == 7)
		{
			awardIcon.spriteName = "ggzy_00011";
			GoldControll.singleton.GoldInit();
		}
	}
	/// <summary>
	/// Awards the pos two.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="itemNum">Item number.</param>
	private void AwardPosTwo(int itemId, int itemNum)
	{
		// Unlike slot one, this slot refreshes both gold and fund whatever the item id is.
		eventRewards.transform.Find("UpContent/Reward_2/Num").GetComponent<UILabel>().text = itemNum.ToString();
		UISprite awardIcon = eventRewards.transform.Find("UpContent/Reward_2/Icon").GetComponent<UISprite>();
		if(itemId == 8)
		{
			awardIcon.spriteName = "zuijijin";
		}
		else if(itemId == 7)
		{
			awardIcon.spriteName = "ggzy_00011";
		}
		// Turned back on because the one-reward layout in ShowReward hides Reward_2.
		eventRewards.transform.Find("UpContent/Reward_2").gameObject.SetActive(true);

		GoldControll.singleton.GoldInit();
		FundControll.singleton.FundInit();
	}

	/// <summary>
	/// Awards the pos three.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="itemNum">Item number.</param>
	private void AwardPosThree(int itemId, int itemNum)
	{
		// Slots three and four treat the item id as a cookbook. The name comes from ItemData,
		// while the icon and star rating come from the cookbook with that ID in the current
		// restaurant.
		ItemData cookbookData = ItemDataManager.GetSinglenton().GetData(itemId);
		eventRewards.transform.Find("DownBg/CookBookChip_1/Name").GetComponent<UILabel>().text = cookbookData.Name;
		eventRewards.transform.Find("DownBg/CookBookChip_1/Num").GetComponent<UILabel>().text = "X " + itemNum.ToString();
		eventRewards.transform.Find("DownBg/CookBookChip_1/CookBookSprite").GetComponent<UISprite>().spriteName = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Cookbooks[cookbookData.ID].ItemData.Icon;

		int Star = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Cookbooks[cookbookData.ID].Data.Star;
		// Shows the first Star children and hides the rest. For example, with Star 3 and five
		// children, children 0 to 2 are shown and 3 and 4 are hidden. The array has room for five
		// children.
		int i = 0;
		GameObject[] starObject = new GameObject[5];
		foreach(Transform child in eventRewards.transform.Find("DownBg/CookBookChip_1/Star").transform)
		{
			starObject[i] = child.gameObject;
			if(i+1 <= Star)
			{
				starObject[i].SetActive(true);
			}
			else
			{
				starObject[i].SetActive(false);
			}
			i ++;
		}
	}

	/// <summary>
	/// Awards the pos four.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="itemNum">Item number.</param>
	private void AwardPosFour(int itemId, int itemNum)
	{
		// Same steps as AwardPosThree, applied to the second cookbook chip.
		ItemData cookbookData = ItemDataManager.GetSinglenton().GetData(itemId);
		eventRewards.transform.Find("DownBg/CookBookChip_2/Name").GetComponent<UILabel>().text = cookbookData.Name;
		eventRewards.transform.Find("DownBg/CookBookChip_2/Num").GetComponent<UILabel>().text = "X " + itemNum.ToString();
		eventRewards.transform.Find("DownBg/CookBookChip_2/CookBookSprite").GetComponent<UISprite>().spriteName = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Cookbooks[cookbookData.ID].ItemData.Icon;

		int Star = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Cookbooks[cookbookData.ID].Data.Star;
		int i = 0;
		GameObject[] starObject = new GameObject[5];
		foreach(Transform child in eventRewards.transform.Find("DownBg/CookBookChip_2/Star").transform)
		{
			starObject[i] = child.gameObject;
			if(i+1 <= Star)
			{
				starObject[i].SetActive(true);
			}
			else
			{
				starObject[i].SetActive(false);
			}
			i ++;
		}
	}
	/// <summary>
	/// Closes the awards UI.
	/// </summary>
	public void CloseAwardsUI()
	{
		// UISkip is called only while the panel is active, so closing a panel that is already
		// hidden does nothing.
		if(eventRewards.activeInHierarchy)
		{
			GUIManager.singleton.UISkip(eventRewards, true, true, true, null, null);
		}
	}
}
