/*
 * Asks the server for an event reward whenever its panel is hidden, unless the panel was hidden
 * because the event expired.
 */
using System;
using UnityEngine;

public class EventBuffGetAwards: MonoBehaviour 
{
	//标志事件的到期时间结束
	public bool isTimeEnding;
	/// <summary>
	/// 当面板被关掉的时候（界面关掉的时候是隐藏，请注意）向服务器发送领取奖励事件
	/// </summary>
	void OnDisable()
	{
		string objId = gameObject.name;
		// The id is the text after the first underscore in the object name, so a name such as
		// Buff_3 gives 3.
		int idInt = Convert.ToInt32(objId.Split('_')[1]);
		if(GetEventRewardsServerNet.singleton != null)
		{
			//只做判断用
			if(isTimeEnding)
			{
				Debuger.LogError("事件时间到期-----" + idInt);
				// Cleared so that only the hide caused by expiry skips the request.
				isTimeEnding = false;
				return;
			}
			GetEventRewardsServerNet.singleton.GetAwardsFromServer(10000, idInt);
		}
		else
		{
			Debuger.LogError("GetEventRewardsServerNet.singleton为空, Fixed By Dev!");
		}
	}
}
