/*
 * Keeps the player's party catalogue and invite letters, decides when the party building shows an
 * icon tip, and pops one-time unlock messages. Start copies every party from PartyDataManager into
 * partyDir and marks each one Limited, and AddTipInScene and TriggleTip later read those states.
 * AddTipInScene stores its decision in addTipsInScene so that OnLevelWasLoaded can add the icon
 * again when the UI scene reloads. TriggleTip counts unlocked parties and starts OpenTips, which
 * polls for the invite window until it can show the message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using System;



public class PartyDataFromServer : MonoBehaviour
{

	/// <summary>
	/// Assigned in Start, so it is null until this component has started.
	/// </summary>
	public static PartyDataFromServer singleton;

	public Dictionary<PartyType, Party> partyDir;
	public Dictionary<int, InviteLetter> partyLetterDir;

	public FriendInfo friendInfo;

	public static string[] partyTip = new string[] {

		"    您的好友列表已达到三个，可以开始举办宴会了，请为您的好友们准备一顿丰盛的宴会吧！",
		"    您的店铺星级到达2星，可以举办龙凤双席宴会了，请为您的好友准备丰盛的宴会吧！",
		"    您的店铺星级到达3星，可以举办八方来聚宴会了，请为您的好友准备丰盛的宴会吧！",
		"    您的店铺星级到达3星，可以举办宫廷盛宴宴会了，请为您的好友准备丰盛的宴会吧！",
		"    您的店铺星级到达3星，可以举办满汉全席宴会了，请为您的好友准备丰盛的宴会吧！"
	};

	/// <summary>
	/// Static and shared by every instance; CalculateLetterIndex increments before returning, so
	/// the first call returns 0.
	/// </summary>
	public static int letterIndex = -1;

	bool addTipsInScene = false;
	
	void OnLevelWasLoaded(int level)
	{
		// The scene enum is compared through GetHashCode, which for an enum gives its underlying
		// value.
		if (addTipsInScene && level == ScenesLevel.UI.GetHashCode())
		{
			BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.party);
		}
	}
	
	void Start ()
	{
		singleton = this;
		partyDir = new Dictionary<PartyType, Party> ();
		partyLetterDir = new Dictionary<int, InviteLetter> ();

		var therePartyDir=PartyDataManager.GetSingleton ().GetAllData ();
		if (therePartyDir == null)
		{
			Debuger.LogError("have a look PartyDataManager init PartyDir error");
			return;
		}
		// With fewer than five parties, partyDir stays empty and no states are set.
		if (therePartyDir.Count < 5)
		{
			Debuger.LogError("PartyDir count is " + therePartyDir.Count);
			return;
		}
		// Every party starts Limited whatever state it had; an existing key is updated instead of
		// being added again.
		foreach (var item in therePartyDir)
		{
			if (!partyDir.ContainsKey(item.Key))
			{
				item.Value.state = PartyState.Limited;
				partyDir.Add(item.Key, item.Value);
			}
			else
			{
				partyDir[item.Key].state = PartyState.Limited;
			}
		}
    }
	
	public static int CalculateLetterIndex (){
		
		letterIndex ++;
		return letterIndex;
	}
	
	public void AddTipInScene (){

		bool isHavePartyOpen = false;
		bool isHavePartyToOpen = false;
		// The icon tip is shown only when no party is Openning and at least one is not Limited,
		// e.g. all Limited except one Ready party.
		foreach (var item in partyDir)
		{
			if (item.Value.state == PartyState.Openning)
			{
				isHavePartyOpen = true;
				
			}
			
			if (item.Value.state != PartyState.Limited)
			{
				isHavePartyToOpen = true;
				
			}
		}
		if (!isHavePartyOpen && isHavePartyToOpen)
		{
			addTipsInScene = true;
			if(BuildingIconTips.singleton)
			{
				BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.party);
			}
		}
		else
		{
			addTipsInScene = false;
			if(BuildingIconTips.singleton)
			{
				BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.party);
			}
		}
		
	}

	/// <summary>
	/// 判断是否弹出fist you can 。。。提示框
	/// </summary>
	public void TriggleTip()
	{
		#region
		// The number of non-Limited parties picks the message, so two unlocked parties gives
		// partyTip[1].
		int count = 0;
		foreach (var item in partyDir)
		{
			if (item.Value.state != PartyState.Limited)
			{
				count += 1;
			}
		}

		int roleID;
		if (raltavioGameGlobal.Singleton.Player != null)
		{
			roleID = raltavioGameGlobal.Singleton.Player.RoleID;
		}
		else
		{
			return;
		}

		// The pref key includes the role ID, so each message appears at most once per role;
		// tipWindowCanPop is cleared before the coroutine starts, so only one message window is
		// queued at a time.
		if (count == 1 && !SelfPrefs.HasKey("PartyTips1" + roleID))
		{
			if (PartyManager.tipWindowCanPop)
			{
				Debuger.LogError("roleid=" + roleID);
				Debuger.Log("count == 1");
				SelfPrefs.SetInt("PartyTips1" + roleID, 1);
				
				PartyManager.tipWindowCanPop = false;
				StartCoroutine(OpenTips(0));
			}
		}
		else if (count == 2 && !SelfPrefs.HasKey("PartyTips2" + roleID))
		{
			if (PartyManager.tipWindowCanPop)
			{
				PartyManager.tipWindowCanPop = false;
				Debuger.LogError("count == 2");
				SelfPrefs.SetInt("PartyTips2" + roleID, 1);
				StartCoroutine(OpenTips(1));
			}
		}
		else if (count == 3 && !SelfPrefs.HasKey("PartyTips3" + roleID))
		{
			if (PartyManager.tipWindowCanPop)
			{
				PartyManager.tipWindowCanPop = false;
				Debuger.LogError("count == 3");
				SelfPrefs.SetInt("PartyTips3" + roleID, 1);
				StartCoroutine(OpenTips(2));
			}
		}
		else if (count == 4 && !SelfPrefs.HasKey("PartyTips4" + roleID))
		{
			if (PartyManager.tipWindowCanPop)
			{
				PartyManager.tipWindowCanPop = false;
				Debuger.LogError("count == 4");
				SelfPrefs.SetInt("PartyTips4" + roleID, 1);
				StartCoroutine(OpenTips(3));
			}
		}
		else if (count == 5 && !SelfPrefs.HasKey("PartyTips5" + roleID))
		{
			if (PartyManager.tipWindowCanPop)
			{
				PartyManager.tipWindowCanPop = false;
				Debuger.LogError("count == 5");
				SelfPrefs.SetInt("PartyTips5" + roleID, 1);
				StartCoroutine(OpenTips(4));
			}
		}
		#endregion
	}

	IEnumerator OpenTips(int index)
	{
		bool b = true;
		// Keeps polling while PartyInvite or its label is missing, so the message waits until that
		// UI exists.
		while (b)
		{
			GameObject PartyInviteObj = GameObject.Find("PartyInvite");
			if (PartyInviteObj != null)
			{
				GameObject partyTipObj = PartyInviteObj.transform.Find("PartyTriggle").gameObject;
				
				Transform t = partyTipObj.transform.Find("Label");
				if(t != null)
				{
					UILabel label = t.GetComponent<UILabel>();
					if (label != null)
					{
						// An already active window keeps its text, but polling still stops.
						if (!partyTipObj.activeInHierarchy)
						{
							string output = partyTip[index];
							label.text = output;
							Debug.LogError("打开第" + (index + 1) +"个宴会触发界面！");
							GUIManager.singleton.UISkip(partyTipObj, 0, true, true, true, false, null, null);
						}
						b = false;
					}
				}
			}
			// This wait also runs after b becomes false, so the coroutine ends 1.5 seconds after
			// the last check.
			yield return new WaitForSeconds(1.5f);
		}
	}



}
