/*
 * Listens for server cookbook pushes and keeps the player's own cookbook dictionary in
 * CookBookNetDataManager in sync. On registers two handlers on ServerConfig.pclient. The full list
 * goes to UpdateAll, which rebuilds the whole dictionary and caches the raw array in GameManager.
 * Single entries go to UpdateOne, which replaces one entry and then reacts in the UI to the change
 * between the stored State and the new one. On does its work only when pclient already exists;
 * otherwise no handler is registered.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;

public class CookBookDao :SuperDAO
{
	/// <summary>
	/// Request states 请求状态
	/// </summary>
	RequestState states;

	public CookBookDao ()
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


	public enum CookType
	{		
		get=0,//获取菜谱
		develop, //研发
		intensify,//强化
		stabilize//稳定
	}

	public void On ()
	{
		if (ServerConfig.pclient != null) {
			ServerConfig.pclient.on ("onCookbookList", (
				data => {
					Debuger.Log ("onCookbookList->" + data);
					UpdateAll (data);
				}
			));

			ServerConfig.pclient.on ("onCookbookOne", (
				data => {
					UpdateOne (data);
				}
			));
		}

	}

	public void UpdateAll (JsonObject data)
	{
		object cookBookList = null;
		data.TryGetValue ("cookbookList", out cookBookList);
		JsonArray cookbookArray = (JsonArray)cookBookList;
		// Each inner array holds one cookbook's ints in ECookBook order, and its CookbookID
		// becomes the key, so a repeated id keeps only the last row in the list.
		Dictionary<int, CookBookNetData> cookBookTemp = new Dictionary<int, CookBookNetData> ();
		for (int i = 0; i < cookbookArray.Count; i++) {
			JsonArray tempArray = (JsonArray)cookbookArray [i];
			CookBookNetData tempdata = new CookBookNetData ();
			int tempKey = 0;
			for (ECookBook j = ECookBook.RoleID; j < ECookBook.max; j++) {
				tempdata.SetIntInfo (j, System.Convert.ToInt32 (tempArray [(int)j]));
				if (j == ECookBook.CookbookID) {
					tempKey = System.Convert.ToInt32 (tempArray [(int)j]);
				}
			}
			if (cookBookTemp.ContainsKey (tempKey)) {
				cookBookTemp [tempKey] = tempdata;
			} else {
				cookBookTemp.Add (tempKey, tempdata);
			}
		}
		// SetAllData is called without isFriend, so this replaces the player's own dictionary, not
		// the friend one, and any cookbook missing from this list is dropped.
		CookBookNetDataManager.GetSinglenton ().SetAllData (cookBookTemp);
		Debuger.Log ("cookbookList->UpdateAll Success!!!" + data);
		GameManager.singleton.AddCache (EJsonOrder.onCookbookList.GetHashCode (), cookbookArray);
	}

	public void UpdateOne (JsonObject data)
	{
		object cookBookInfo;
		data.TryGetValue ("info", out cookBookInfo);
		JsonArray tempArray = (JsonArray)cookBookInfo;
		CookBookNetData tempdata = new CookBookNetData ();
		int tempKey = 0;
		for (ECookBook k = ECookBook.RoleID; k < ECookBook.max; k++) {
			tempdata.SetIntInfo (k, System.Convert.ToInt32 (tempArray [(int)k]));
			if (k == ECookBook.CookbookID) {
				tempKey = System.Convert.ToInt32 (tempArray [(int)k]);
			}
		}

		CookBookNetData tempOldData = null;

		// The previous entry must be read before SetOneData overwrites it, because the State
		// comparison below needs the old value; a null result means the cookbook is new to the
		// client.
		tempOldData = CookBookNetDataManager.GetSinglenton ().GetDataByKey (tempKey);
		
		CookBookNetDataManager.GetSinglenton ().SetOneData (tempKey, tempdata);

		int tempId = tempdata.GetIntInfo(ECookBook.CookbookID);
		// Wraps the single row in an outer array, giving the player object the same list-of-rows
		// shape that a full list has.
		raltavioGameGlobal.Singleton.Player.SC_CreateCookbook (new JsonArray { tempArray });


		if (tempOldData != null) {
			// A new State of 3 after an old State of 1 is handled as finished development, and
			// after an old State of 2 as finished strengthening; any other old State does nothing
			// here.
			if (tempdata.GetIntInfo (ECookBook.State) == 3) {//3 手动稳定
				if (tempOldData.GetIntInfo (ECookBook.State) == 1) {//返回研发成功
					Debuger.Log("UpdateOne研发成功");
					SelfPrefs.SetInt(tempdata.GetIntInfo(ECookBook.CookbookID).ToString(),tempdata.GetIntInfo(ECookBook.CookbookID));

					if (CookBookRoot.instance != null) {
						UIEventManager.instance.YfReturnSuccess(tempdata.GetIntInfo(ECookBook.CookbookID));
						}

					// When the cookbook UI exists but its main menu is hidden, the "News/New1"
					// marker is switched on and pref "1" is set.
					if (null != CookBookRoot.instance && !CookBookRoot.instance.MainMenu.activeInHierarchy) {
						SelfPrefs.SetInt("1", 1); 
	                    CookBookRoot.instance.Common.Find("News/New1").gameObject.SetActive(true);

						}

					if (null != CookBookRoot.instance && !TutorialManager.isInTutorialMode) {
						CookBookPrompt.instance.Dev_ShowData (tempOldData,tempdata);
					}
				} else if (tempOldData.GetIntInfo (ECookBook.State) == 2) {//返回强化成功
					Debuger.Log("UpdateOne强化成功");
					if (CookBookRoot.instance != null) {
						UIEventManager.instance.QhReturnSuccess(tempId);
					}

					if (null != CookBookRoot.instance && !TutorialManager.isInTutorialMode) {
						CookBookPrompt.instance.Str_ShowData (tempOldData,tempdata);
					}
				} 
			} else if (tempdata.GetIntInfo (ECookBook.State) == 2) {
				// A State of 2 or 1 restarts the strengthening or development display for this
				// cookbook, but this is skipped while "Operation/Content 2" under UISystem is
				// active.
				if (!GameObject.Find ("UISystem").transform.Find ("Operation/Content 2").gameObject.activeSelf) {
					CookStrengthen.instance.Strengthing (tempdata.GetIntInfo (ECookBook.CookbookID));            			
				}
			} else if (tempdata.GetIntInfo (ECookBook.State) == 1) {
				if (!GameObject.Find ("UISystem").transform.Find ("Operation/Content 2").gameObject.activeSelf) {
					CookDevelopment.instance.DeveLoping (tempdata.GetIntInfo (ECookBook.CookbookID));
				}
			}
		} else {	
			// On the first sighting of a cookbook with the cookbook UI closed, the "New" badge on
			// the left menu is shown. With the UI open, the list is refreshed instead, and the
			// method returns early while the develop menu shows, so the prefs below are not
			// written.
			if (null==CookBookRoot.instance) {
				GameObject.Find("GoLeft").transform.Find("tween/Menu/New").gameObject.SetActive(true);
			}

			if (null!=CookBookRoot.instance) {
				CookBookRoot.instance.UpdataNew(tempId);
				if(CookBookRoot.instance.DevelopMenu.activeInHierarchy) return ;
			}
			SelfPrefs.SetInt("2", 2);
			SelfPrefs.SetInt(tempdata.GetIntInfo(ECookBook.CookbookID).ToString(),tempdata.GetIntInfo(ECookBook.CookbookID));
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
