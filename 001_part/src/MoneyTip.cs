/*
 * Shows and hides the explanation tips for three currencies and opens the recharge screen. Start
 * finds the TipWord objects under Gold, Diamond and Fund, and makes a click or a drag start on
 * each one hide it. ShowTip picks the text by the tip's parent name and shows the tip.
 * OpenRecharge sets locked, so repeat calls do nothing until CloseRecharge clears it.
 */
using System;
using UnityEngine;

public class MoneyTip : MonoBehaviour {
	GameObject goodWord;
	GameObject rmbWord;
	GameObject fundWord;
	String goldTip;
	String diamondTip;
	String fundTip;
	GameObject lastShowTip;

	bool locked; //充值按钮锁定标志

    public MoneyTip() {}
	void Start () {
		goldTip = "游戏通用货币，用于购买菜谱，招聘员工，发布广告等。可通过每天经营店铺获得。";
		diamondTip = "一种昂贵的货币，用于快速完成某种功能，招聘高级店员，购买高级店铺装饰等。可通过充值、签到等系统获得。";
		fundTip = "游戏特有货币，用于升级店铺和开启分店以及购买部分神秘物品。可通过广告，美食大赛，举办宴会等方式获得。";
		goodWord = transform.Find("Gold").Find("TipWord").gameObject;
		UIEventListener.Get(goodWord).onClick = CloseTip;
		UIEventListener.Get(goodWord).onDragStart = CloseTip;
		rmbWord = transform.Find("Diamond").Find("TipWord").gameObject;
		UIEventListener.Get(rmbWord).onClick = CloseTip;
		UIEventListener.Get(rmbWord).onDragStart = CloseTip;
		fundWord = transform.Find("Fund").Find("TipWord").gameObject;
		UIEventListener.Get(fundWord).onClick = CloseTip;
		UIEventListener.Get(fundWord).onDragStart = CloseTip;
	}
	
	public void ShowTip(GameObject gobj) {
		lastShowTip = gobj;
		if (gobj.transform.parent.name.Equals("Gold")) {
			lastShowTip.GetComponent<UILabel>().text = goldTip;
		} else if (gobj.transform.parent.name.Equals("Diamond")) {
			lastShowTip.GetComponent<UILabel>().text = diamondTip;
		} else {
			lastShowTip.GetComponent<UILabel>().text = fundTip;
		}
		lastShowTip.SetActive(true);
	}	

	void CloseTip(GameObject gobj) {
		gobj.SetActive(false);
    }

    /// <summary>
    /// 打开充值界面
    /// </summary>
    public void OpenRecharge()
    {
        if (!locked)
        {
				// The lock is set before the screen opens. Only CloseRecharge releases it.
				locked = true;
				GameObject rechargeAndVip = GameObject.Find("UISystem").transform.Find("RechargeAndVip").gameObject;
				if (rechargeAndVip == null) { 
					 Debuger.LogError("GameObject.Find(UISystem).transform.Find(RechargeAndVip).gameObject 不存在");
				}
				GUIManager.singleton.UISkip(rechargeAndVip, true, true, true, null, null);
        }
    }

    /// <summary>
    /// 关闭充值界面
    /// </summary>
    public void CloseRecharge()
    {
            locked = false;	  
    }

}
