/*
 * Registers a handler for the "onRoleAdvert" server push, and does nothing if ServerConfig.pclient
 * does not exist yet. Each push runs UpdateAll. It copies the first seven entries of the "info"
 * array, in order, into a new AdvertNetData in SystemDataManager.adData. It asks
 * AdvertisementManager to reload if that singleton exists, and caches the raw array in
 * GameManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJson;

public class AdvertNetDao : SuperDAO {


	private RequestState states;

	public RequestState state {
		set {
						states = value;
				}
				get {
						return states;
				}
	}

	public void On()
	{
		if (ServerConfig.pclient == null) {
			return;
		}
		ServerConfig.pclient.on("onRoleAdvert", (JsonObject data) => {
			Debuger.Log("新广告onRoleAdvert---------->" + data);
			UpdateAll(data);
		});
	}

	public void UpdateAll(JsonObject data)
	{
		Debuger.Log ("广告下发了！");
		object obj;
		data.TryGetValue ("info", out obj);
		// The cast expects "info" to be present and to be a JsonArray. A missing key leaves obj
		// null, and the indexing below then throws.
		JsonArray json = (JsonArray)obj;

		SystemDataManager.adData = new AdvertNetData
		{
			RoleID = Convert.ToInt32(((List<object>)json)[0]),
			AdvertID = Convert.ToInt32(((List<object>)json)[1]),
			AdvertTime = Convert.ToInt32(((List<object>)json)[2]),
			AdvertFirst_0 = Convert.ToInt32(((List<object>)json)[3]),
			AdvertFirst_1 = Convert.ToInt32(((List<object>)json)[4]),
			AdvertFirst_2 = Convert.ToInt32(((List<object>)json)[5]),
			AdvertFirst_3 = Convert.ToInt32(((List<object>)json)[6]),
		};
		
		if (AdvertisementManager.singleton) {
			AdvertisementManager.singleton.InitAdData ();
		}
		
		// The cache key is the enum value's hash code, which for an int-based enum equals its
		// underlying integer.
		GameManager.singleton.AddCache (EJsonOrder.onRoleAdvert.GetHashCode (), json);
	}
	public void UpdateOne(JsonObject date)
	{
	}
	public int Upload(int id)
	{
		return 0;
	}

	public void Upload(JsonObject message)
	{
	}

	public void Upload()
	{
	}
}
