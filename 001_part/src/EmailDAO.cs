/*
 * Parses mail pushes into EmailNetData objects stored in SystemDataManager.m_EmailDic. Each row is
 * read field by field in EEmail order: RoleName and Message as strings, Gift as a nested array
 * handed to SetGiftInfo, and every other field as an int, with the int at index 0 used as the key.
 * onMailOne merges one mail and may show a tip, while onMailList replaces the whole dictionary.
 */
using UnityEngine;
using SimpleJson;
using System.Collections.Generic;

/// <summary>
/// onMailOne state - MAIL_ONTE_STATE
/// </summary>
public class EmailDAO : SuperDAO
{
	/// <summary>
	/// Request states 请求状态
	/// </summary>
	RequestState states;


	public EmailDAO()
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
	public void On()
	{
		if (ServerConfig.pclient != null) {
			ServerConfig.pclient.on ("onMailOne", 
				(   data => {
				Debuger.Log ("Email信息更新:" + data);
				UpdateOne (data);
			}));
			ServerConfig.pclient.on ("onMailList", 
			                         (   data => {
				Debuger.Log ("onEmailList所有信息收到:" + data);
				UpdateAll (data);
			}));
		}
	}

	public void UpdateOne(JsonObject data)
	{
		object info = null;
		if(data.TryGetValue("mail", out info))
		{
			JsonArray infoArr = (JsonArray)info;
			EmailNetData tempEmail = new EmailNetData();
			int tempKey = 0;
			for(EEmail j = EEmail.MailID; j < EEmail.max; j++)
			{
				// The field decides how a cell is read, because ToInt32 would throw on a string or
				// array cell, so these checks must match the server's row layout.
				if (j == EEmail.RoleName || j == EEmail.Message) {
					tempEmail.SetStrInfo (j, System.Convert.ToString (infoArr [(int)j]));
				} else if (j == EEmail.Gift) {
					// SetGiftInfo keeps at most two gifts, each needing both "id" and "num"; a
					// null cell zeroes all four gift slots.
					tempEmail.SetGiftInfo ((JsonArray)infoArr[(int)j]);
				} else {
				tempEmail.SetIntInfo(j, System.Convert.ToInt32(infoArr[(int)j]));
					if ((int)j == 0) {
						tempKey = System.Convert.ToInt32(infoArr[(int)j]);
					}
				}
			}
			
			if(SystemDataManager.m_EmailDic.ContainsKey(tempKey)){
				SystemDataManager.m_EmailDic[tempKey] = tempEmail;
			}else{
				SystemDataManager.m_EmailDic.Add(tempKey, tempEmail);
			}

			// The email tip is shown only while the "UI" scene is loaded; in any other scene the
			// mail is stored without notice.
			if (Application.loadedLevelName.Equals ("UI")) {
				GUIManager.singleton.ShowEmailTip ();
			}
		} else {
			Debuger.LogError("onMailOne data wrong! data = " + data);
		}
	}

	public void UpdateAll(JsonObject data)
	{
		object info = null;
		if(data.TryGetValue("mail", out info))
		{
			// A new dictionary is filled and assigned only at the end. Mails absent from this list
			// therefore disappear, and an exception partway through leaves the old dictionary in
			// place.
			Dictionary<int, EmailNetData> tempDic = new Dictionary<int, EmailNetData>();
			JsonArray mailList = (JsonArray)info;
			int tempKey = 0;
			for(int i = 0; i < mailList.Count; i++)
			{
				EmailNetData tempEmail = new EmailNetData();
				JsonArray infoArr = (JsonArray)mailList[i];
				for(EEmail j = EEmail.MailID; j < EEmail.max; j++)
				{
					if (j == EEmail.RoleName || j == EEmail.Message) {
						tempEmail.SetStrInfo (j, System.Convert.ToString (infoArr [(int)j]));
					} else if (j == EEmail.Gift) {
						tempEmail.SetGiftInfo ((JsonArray)infoArr[(int)j]);
					} else {
						tempEmail.SetIntInfo(j, System.Convert.ToInt32(infoArr[(int)j]));
						if ((int)j == 0) {
							tempKey = System.Convert.ToInt32(infoArr[(int)j]);
						}
					}
				}
				
				// Duplicate mail keys within one list keep the last row.
				if(tempDic.ContainsKey(tempKey)){
					tempDic[tempKey] = tempEmail;
				}else{
					tempDic.Add(tempKey, tempEmail);
				}
				
			}
			
			SystemDataManager.m_EmailDic = tempDic;
		} else {
			Debuger.LogError("onMailList data wrong! data = " + data);
		}
	}

	public int Upload (int id)
	{
		return -1;
	}

	public void Upload (JsonObject message)
	{
	}
	
	public void Upload ()
	{
	}
}
