/*
 * Receives depot pushes and merges them into SystemDataManager.m_TableList, keyed by the first
 * integer of each row. The full list from onDepotList is merged row by row and then cached raw in
 * GameManager. A single row from onDepotOne is merged and also passed to the player object through
 * SC_SyncDepot.
 */
using UnityEngine;

using SimpleJson;

/// <summary>
/// 引擎 onDepotList state DEPOT_LIST_STATE
/// </summary>
public class DepotNetDataDAO : SuperDAO
{
	/// <summary>
	/// Request states 请求状态
	/// </summary>
	RequestState states;
	public DepotNetDataDAO ()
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
			ServerConfig.pclient.on ("onDepotList", (
				data => {
					Debuger.Log ("onDepotList->" + data);
					UpdateAll (data);
				}
			));

			ServerConfig.pclient.on ("onDepotOne", (
				data => {
					UpdateOne (data);
				}
			));
		}
		
	}
	
	public void UpdateAll (JsonObject data)
	{
		object colData = null;
		// A full list only adds or overwrites entries, so rows the server no longer sends stay in
		// m_TableList.
		if (data.TryGetValue ("depotList", out colData)) {			
			JsonArray tempArray = (JsonArray)colData;
			JsonArray singale;
			int tempKey = 0;
			for (int i = 0; i < tempArray.Count; i++) {
				Debuger.Log ("count ========= " + i);
				singale = (JsonArray)tempArray [i];
				DepotNetData tempDepotData = new DepotNetData ();
				for (ETable j = ETable.m_ItemID; j < ETable.max; j++) {
					tempDepotData.SetIntInfo (j, System.Convert.ToInt32 (singale [(int)j]));
					// Comparing with 0 picks out the field at index 0, whose value becomes the
					// dictionary key; a repeated key keeps the last row.
					if (j == 0) {
						tempKey = System.Convert.ToInt32 (singale [(int)j]);
					}
				}
				
				if (SystemDataManager.m_TableList.ContainsKey (tempKey)) {
					SystemDataManager.m_TableList [tempKey] = tempDepotData;
				} else {
					SystemDataManager.m_TableList.Add (tempKey, tempDepotData);
				}				
			}			
			Debuger.Log ("TableDataDao->UpdateAll Success!!!" + data);
			// The raw array, not the parsed objects, is cached under the onDepotList order code.
			GameManager.singleton.AddCache (EJsonOrder.onDepotList.GetHashCode (), tempArray);
		} else {
			Debuger.LogError ("TableDataDao->UpdateAll Fail!!!" + data);
		}
	}
	
	public void UpdateOne (JsonObject data)
	{
		object colData = null;
		if (data.TryGetValue ("info", out colData)) {
			JsonArray tempArray = (JsonArray)colData;
			DepotNetData tempDepotData = new DepotNetData ();
			int tempKey = 0;
			for (ETable j = ETable.m_ItemID; j < ETable.max; j++) {
				tempDepotData.SetIntInfo (j, System.Convert.ToInt32 (tempArray [(int)j]));
				if (j == 0) {
					tempKey = System.Convert.ToInt32 (tempArray [(int)j]);
				}
			}
			
			if (SystemDataManager.m_TableList.ContainsKey (tempKey)) {
				SystemDataManager.m_TableList [tempKey] = tempDepotData;
			} else {
				SystemDataManager.m_TableList.Add (tempKey, tempDepotData);
			}
			
			Debuger.Log ("DepotOne->UpdateOne Success!!!" + data);
			// The key and the unparsed row are forwarded so the player object can apply its own
			// depot sync.
			raltavioGameGlobal.Singleton.Player.SC_SyncDepot (tempKey, tempArray);
		} else {
			// A missing "info" key is logged only at normal level, and nothing is changed.
			Debuger.Log ("TableDataDao->UpdateOne Wrong!!!" + data);
		}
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
