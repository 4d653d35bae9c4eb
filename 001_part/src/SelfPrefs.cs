/*
 * Stores settings in Unity PlayerPrefs and mirrors each Set call into a static dictionary keyed
 * "Int/", "Float/" or "String/" plus the key. Save writes that dictionary to a text file in
 * persistentDataPath as alternating key and value lines, then empties it. ResetPlayerPrefs replays
 * such a file into PlayerPrefs, and DeleteKey rewrites the file without the deleted key. The
 * dictionary is created only by the instance constructor, so a SelfPrefs must be constructed
 * before any Set, Save or DeleteKey call.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
public class SelfPrefs {

	/// <summary>
	/// Holds writes pending since the last Save as boxed int, float or string values; during
	/// DeleteKey it also holds file values.
	/// </summary>
	static Dictionary<string, object> playerPref;

    /// <summary>
    /// Each construction replaces the shared dictionary, so any unsaved entries are discarded.
    /// </summary>
    public SelfPrefs()
    {
        playerPref = new Dictionary<string, object>();
    }
	//设置用户数据名称

	static string m_FileName = string.Empty;
	/// <summary>
	/// Stores the name exactly as given; Save and ResetPlayerPrefs instead append ".data".
	/// </summary>
	public static void FileName(string name)
	{
		m_FileName = name;
	}

	/*====================删除键======================*/
	public static void DeleteKey(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.DeleteKey(key);

            // Pending entries are merged with the file, with file values winning on equal keys.
            // All three typed forms of the key are then dropped, and the file is rebuilt from
            // scratch.
            if (File.Exists(Application.persistentDataPath + "//" + m_FileName))
            {
                ReadDataFromSDCard();
                playerPref.Remove("Int/" + key);
                playerPref.Remove("Float/" + key);
                playerPref.Remove("String/" + key);

                File.Delete(Application.persistentDataPath + "//" + m_FileName);
                WriteDataToSDCard();
                // Clearing leaves nothing pending, so the next Save appends only new writes.
                playerPref.Clear();
            }
		}
	}




	/*====================整型======================*/
	public static void SetInt(string key,int value)
	{
		PlayerPrefs.SetInt(key,value);
		
		// The type prefix keeps "Int/a" and "String/a" as separate entries, and a repeated Set
		// keeps only the last value.
		WriteData("Int",key,value);
	}
	
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	
	public static int GetInt(string key, int defaultValue)
	{	
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetInt(key);
		}
		else
		{
			return defaultValue;
		}
	}
	


	/*====================浮点型======================*/
	public static void SetFloat(string key,float value)
	{
		PlayerPrefs.SetFloat(key,value);
		
		WriteData("Float",key,value);
	}
	
	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}
	
	public static float GetFloat(string key, float defaultValue)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetFloat(key);
		}
		else
		{
			return defaultValue;
		}
	}

	
	
	/*====================字符串======================*/
	public static void SetString(string key,string value)
	{
		PlayerPrefs.SetString(key,value);
		
		WriteData("String",key,value);
	}
	
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}
	
	public static string GetString(string key, string defaultValue)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key);
		}
		else
		{
			return defaultValue;
		}
	}
	
	/*====================判断键是否存在======================*/
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

    /*====================保存======================*/
    public static void Save(string name)
	{
		// Also sets the file name that DeleteKey later uses.
		m_FileName = name + ".data";
		
		PlayerPrefs.Save();
		
        {
			// An existing file is appended to, so it grows with each save; on reload, later pairs
			// overwrite earlier ones.
			WriteDataToSDCard();
			
			playerPref.Clear();
		}
    }

    /*===============重置用户==============*/
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }


    /*===============判断有没有用户数据==============*/
    public static bool HasUserData(string name)
    {
        return File.Exists(Application.persistentDataPath + "//" + name + ".data");
    }


    /*===============根据SD卡文件的本地数据重置用户==============*/
    public static void ResetPlayerPrefs(string name)
	{
		m_FileName = name + ".data";
		
		if (!File.Exists(Application.persistentDataPath + "//" + m_FileName))
			return;
		
		StreamReader streamReader = File.OpenText(Application.persistentDataPath + "//" + m_FileName);
		int index = 0;
		string readLine;
		string keyString = string.Empty;
		
		// Even lines hold keys and odd lines hold values. For example, "Int/coins" followed by "5"
		// becomes PlayerPrefs.SetInt("coins", 5).
		while( (readLine = streamReader.ReadLine()) != null)
		{
			if(index % 2 == 0)
			{
				keyString = readLine;
			}
			else
			{
				string[] _keyStr = keyString.Split('/');
				
				// A pair with an unrecognised prefix is skipped and has no effect.
				switch(_keyStr[0])
				{
				case "Int":
					PlayerPrefs.SetInt(_keyStr[1],int.Parse(readLine));
					break;
				case "Float":
					PlayerPrefs.SetFloat(_keyStr[1],float.Parse(readLine));
					break;
				case "String":
					PlayerPrefs.SetString(_keyStr[1],readLine);
					break;
				}
			}
			index ++;
		}
		
		streamReader.Close();
		streamReader.Dispose();
	}




	private static void WriteData(string type,string key,object value)
	{
		string dicKey = type + "/" + key;
		
		if(playerPref.ContainsKey(dicKey))
		{
			playerPref[dicKey] = value;
		}
		else
		{
			playerPref.Add(dicKey,value);
		}
	}
	
	/// <summary>
	/// Loads every pair as a string, whatever its prefix, replacing pending entries with the same
	/// key. If the file cannot be opened, the dictionary is left unchanged.
	/// </summary>
	private static void ReadDataFromSDCard()
	{
		if (!File.Exists(Application.persistentDataPath + "//" + m_FileName))
			return;
		
		StreamReader streamReader = null;

		try
		{
			streamReader = File.OpenText(Application.persistentDataPath + "//" + m_FileName);
		}
		catch(Exception e)
		{
			Debug.LogError(e.ToString());
			
			return;
		}
		
		int index = 0;
		string readLine;
		string keyString = string.Empty;
		
		while( (readLine = streamReader.ReadLine()) != null)
		{
			if(index % 2 == 0)
			{
				keyString = readLine;
			}
			else
			{
				if(playerPref.ContainsKey(keyString))
				{
					playerPref[keyString] = readLine;
				}
				else
				{
					playerPref.Add(keyString,readLine);
				}
			}
			index ++;
		}
		
		streamReader.Close();
		streamReader.Dispose();
	}
	
	private static void WriteDataToSDCard()
	{
		StreamWriter streamWriter;
		
		FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "//" + m_FileName);
		
		if(!fileInfo.Exists)
		{
			streamWriter = fileInfo.CreateText();
		}
		else
		{
			streamWriter = fileInfo.AppendText();
		}

		
		// Each value is written through its ToString, so ints and floats are stored as text.
		foreach(KeyValuePair<string, object> kvp in playerPref)
		{
			streamWriter.WriteLine(kvp.Key);
			streamWriter.WriteLine(kvp.Value);
		}

        streamWriter.Close();
        streamWriter.Dispose();
    }
}
