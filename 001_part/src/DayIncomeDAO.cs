/*
 * Handles the onDayMoney push. UpdateAll turns the "info" array into a DayIncome and stores it in
 * SystemDataManager.m_DayMoney. Only while the "UI" scene is loaded does it also feed the data to
 * ClientMoneyCount, reset TimeManager to the server time and possibly open the offline income
 * view.
 */
using UnityEngine;

using SimpleJson;

/// <summary>
/// 每日本馆收益 onDayMoney state DAY_MONEY_STATE
/// </summary>
public class DayIncomeDAO : SuperDAO
{
	/// <summary>
	/// Request states 请求状态
	/// </summary>
	RequestState states;
	public DayIncomeDAO ()
	{
	}
	
	public RequestState state {
		get {
			return states;
		}
		set {
			states = value;
		}
	}
	
	public void On ()
	{
		if (ServerConfig.pclient != null) {
			ServerConfig.pclient.on ("onDayMoney", (
				data => {
					Debuger.Log ("onDayMoney->" + data);
					UpdateAll (data);
				}
			));
		}
		
	}
	
	public void UpdateAll (JsonObject data)
	{
		object info = null;
		object serverTime = null;
		// Both "info" and "serverTime" must be present; if either is missing, nothing is stored
		// and an error is logged.
		if (data.TryGetValue ("info", out info) 
		    && data.TryGetValue ("serverTime", out serverTime)) {
			JsonArray dataArr = (JsonArray)info;
			DayIncome temp = new DayIncome ();
			// Reads one int per EDayIncome value from customNum up to max, so the incoming array
			// must have at least that many entries.
			for (EDayIncome j = EDayIncome.customNum; j < EDayIncome.max; j++) {
				temp.SetDayIncomeInfo (j, System.Convert.ToInt32 (dataArr [(int)j]));
			}
			temp.SetDayTime (System.Convert.ToInt32 (serverTime));
			SystemDataManager.m_DayMoney = temp;
			if (Application.loadedLevelName.Equals ("UI")) {
				ClientMoneyCount.singleton.Init (temp);
				TimeManager.singlenton.ResetTime (System.Convert.ToInt32 (serverTime));
				// An isOnline value of 1 opens the day income view. If the OffLine object is
				// missing, the method logs and stops, after the data and the time have already
				// been applied.
				if (temp.GetDayIncomeInfo (EDayIncome.isOnline) == 1) {
					GameObject offLine = GameObject.Find ("UI Root/Camera/Panel/UISystem/OffLine");
					if (offLine == null) {
						Debuger.LogError ("UI Root/Camera/Panel/UISystem/OffLine  not found!");
						return;
					}
					offLine.GetComponent<DayAndOff> ().ShowDayIncome ();
				}
			}
		} else {
			Debuger.LogError ("DayIncome data wrong! data = " + data);
		}

	}
	
	public void UpdateOne (JsonObject data)
	{
	}
	
	public int Upload (int id)
	{
		return 0;
	}
	
	public void Upload (JsonObject message)
	{
	}
	
	public void Upload ()
	{
	}
}
