/*
 * Shows the reward window after a party ends. PrizeWindow merges the currency reward passed in and
 * the party's intimacy reward into one table of reward id to amount. It then starts
 * PopPrizeWindow, which waits until the UI scene and the PrizeWindow object are present, fills the
 * prize slots and opens the window through GUIManager. The static singleton is set in Start, so it
 * stays null until this component has started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//活动结束后进入结束界面，发奖
public class WhenPartyOver : MonoBehaviour
{
    /// <summary>
    /// Sprite names shown beside currency and material rewards, chosen by reward id in
    /// PopPrizeWindow.
    /// </summary>
    private const string moneyGold = "ggzy_00011";
    private const string moneyRMB = "ggzy_00013";
    private const string moneyMeiShiJiJin = "zuijijin";
    private const string moneyStone = "tb_0006";
    private const string moneyWood = "tb_0007";


    public static WhenPartyOver singleton;

    public WhenPartyOver()
    { 
    
    }

    void Start()
    {
        singleton = this;
    }

    /// <summary>
    /// 弹出奖励界面,派隆,牡蛎
    /// </summary>
    public void PrizeWindow(PartyType type, EMoney em, int moneyCount)
    {
        Party party = PartyDataManager.GetSingleton().GetData(type);
        // Keys are reward ids and values are amounts, and an id that appears twice has its amounts
        // added. For example, em 7 with 100 and an intimacy prize of id 7 and count 50 give one
        // entry 7→150, while an intimacy prize of id 20 and count 5 gives {7:100, 20:5}.
        Dictionary<int, int> dic = new Dictionary<int, int>();
        int item1 = (int)em;
        int item1Count = moneyCount;
        if (dic.ContainsKey(item1))
        {
            dic[item1] += item1Count;
        }
        else
        {
            dic.Add(item1, item1Count);
        }
        if (dic.ContainsKey(party.qinMiDuPrize.prizeId))
        {
            dic[party.qinMiDuPrize.prizeId] += party.qinMiDuPrize.prizeCount;
        }
        else
        {
            dic.Add(party.qinMiDuPrize.prizeId, party.qinMiDuPrize.prizeCount);
        }
        // More than four different rewards are only logged, and no window is shown.
        if (dic.Count > 4)
        {
            Debuger.LogError("party prize count is more 4 kind,");
        }
        else
        {
            StartCoroutine(PopPrizeWindow(dic));
        }
    }


    private IEnumerator PopPrizeWindow(Dictionary<int, int> dic)
    {
        bool flag = true;
        // Polls every 1.5 seconds until the UI scene flag is set and the window is found; the wait
        // also runs once more after the window is filled, before the coroutine ends.
        while (flag)
        {
            if (TaskManager.singleton.uiSceneLoaded3)
            {
                Transform prizeWindow = GameObject.Find("PartyInvite").transform.Find("PrizeWindow");
                if (prizeWindow != null)
                {
                    flag = false;
                    int index = 1;
                    Transform tempPrize = prizeWindow.Find("Prize");

                    // Every slot and its icon is hidden first, so slots left from an earlier
                    // reward list do not stay visible.
                    for (int i = 0; i < tempPrize.childCount; i++)
                    {
                        tempPrize.GetChild(i).gameObject.SetActive(false);
                        tempPrize.GetChild(i).Find("Sprite").gameObject.SetActive(false);
                    }

                    // Entries fill slots Prize1, Prize2 and onward in dictionary order; for
                    // {7:100, 20:5}, Prize1 reads 金币100 with the gold icon and Prize2 shows the
                    // intimacy text with no icon.
                    foreach (KeyValuePair<int, int> kvp in dic)
                    {
                        string prizeStr = string.Empty;
                        string spriteName = string.Empty;
                        if (kvp.Key == 7)			//派龙
                        {
                            prizeStr = "金币" + kvp.Value;
                            spriteName = moneyGold;
							// Gold, 舌尖币 and fund rewards also call the Init method of the matching
							// controller.
							GoldControll.singleton.GoldInit();
                        }
                        else if (kvp.Key == 6)			//派龙
                        {
                            prizeStr = "舌尖币" + kvp.Value;
                            spriteName = moneyRMB;
							DiamondControll.singleton.DiamondInit();
                        }
                        else if (kvp.Key == 8)			//派龙
                        {
                            prizeStr = "美食基金" + kvp.Value;
                            spriteName = moneyMeiShiJiJin;
							FundControll.singleton.FundInit();
                        }
                        else if (kvp.Key == 10)			//牡蛎
                        {
                            prizeStr = "石料x" + kvp.Value;
                            spriteName = moneyStone;
                        }
                        else if (kvp.Key == 9)		//牡蛎
                        {
                            prizeStr = "木料x" + kvp.Value;
                            spriteName = moneyWood;
                        }
                        else if (kvp.Key == 20)			//亲密度
                        {
                            prizeStr = "与被邀请好友的亲密度+" + kvp.Value;
                            spriteName = string.Empty;
                        }
                        else if (kvp.Key.ToString().Length > 3)			//道具
                        {
                            prizeStr = ItemDataManager.GetSinglenton().GetData(kvp.Key).Name + "x" + kvp.Value;
                            spriteName = string.Empty;
                        }
                        Transform prize = prizeWindow.Find("Prize/Prize" + index);
                        prize.GetComponent<UILabel>().text = prizeStr;
                        // Slots without a sprite name keep their icon hidden.
                        if (spriteName != string.Empty)
                        {
                            Transform prizeSprite = prize.Find("Sprite");
                            UISprite sprite = prizeSprite.GetComponent<UISprite>();
                            sprite.spriteName = spriteName;
                            prizeSprite.gameObject.SetActive(true);
                        }
                        prize.gameObject.SetActive(true);
                        index++;
                    }
                    // The window is opened only after all slots are filled.
                    GUIManager.singleton.UISkip(
                    prizeWindow.gameObject, true, true, true, null, null
                    );
                }
            }
            yield return new WaitForSeconds(1.5f);
        }
    }
}
