/*
 * Runs the in-game clock and the season and day/night environment tied to it. Start builds four
 * season settings, loads their handlers from config, sets the clock from the player's saved
 * GameTime and applies the current state, then calls AddTime every second. Each tick advances game
 * time, updates the date labels and triggers timed events: weather, the daily prize check, the
 * activity refresh and the bomber. Each tick also fires OnTimeUpdate, whose handler swaps
 * environment settings on day/night changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJson;

public class TimeManager : MonoBehaviour {
	public static TimeManager singlenton;
	/// <summary>
	/// Private and static, written only by Start, ResetTime and AddTime, and read through
	/// GetTimeData.
	/// </summary>
	private static DateTime timeData;                                        // 从导入存档中存的时间。
	int month;
	int day;
	int hour;
	int minite;
	public string currentTime;                                               // 格式(如： hour:minite)
	/// <summary>
	/// nextDay and lastDay remember the game day last handled by the activity refresh and by the
	/// prize check, so each runs at most once per game day.
	/// </summary>
	int nextDay;
	int lastDay;
	public GameObject g_month;
	public GameObject g_day;
	public GameObject g_hour;
	public GameObject g_minite;
	GameObject shopMark;
	private int timeDifference;
	/// <summary>
	/// Blocks a second bomber spawn until SetFeijiFlagFalse runs.
	/// </summary>
	private bool isFeijiWasLoaded;
	private GameObject feiji;
	
	public TimeEnvironmentSettings[] mSettings;                              // 中国应该是四个
	/// <summary>
	/// True while the current settings report day; _OnTimeUpdated acts only when this flips.
	/// </summary>
	bool mDayOrNight;
	TimeEnvironmentSettings mCurrentSettings;
	Color mCurrentColor;
	float mColorChangeTime;

	public delegate void Del_OnTimeUpdate();
	public Del_OnTimeUpdate OnTimeUpdate;
	
	public DateTime GetTimeData()
	{
		return timeData;
	}
	
	public void LoadJsonDataToSetting()
	{
		if(EnvironMentConfigDataManager.singleton.dic.Count<1)
		{
			Debuger.LogError("config file has no content");
			return ;
		}

		// Each row picks a season by its season index, which must fall within the four settings
		// built in Start. Each row rewrites that season's start date, day and night starts and
		// colors, so the last row of a season wins. listIndex picks the list: 0 day enter, 1 night
		// enter, 2 season enter, 3 season leave. Type 1 adds a ChangeColor, type 2 a Visible, and
		// any other value adds nothing.
		foreach(KeyValuePair<int,EnvironMentConfigData> item in EnvironMentConfigDataManager.singleton.dic)
		{
			mSettings[item.Value.season].SeasonMonthStart = item.Value.monthStart;
			mSettings[item.Value.season].SeasonDayStart = item.Value.dayStart;
			mSettings[item.Value.season].DaytimeStart = item.Value.dayTimeStart;
			mSettings[item.Value.season].DayColor = item.Value.dayColor;
			mSettings[item.Value.season].NightStart = item.Value.nightStart;
			mSettings[item.Value.season].NightColor = item.Value.nightColor;

			if(item.Value.listIndex == 0)
			{
				if(item.Value.type == 1)
				{
					ChangeColor doPara = new ChangeColor();
					doPara.SetParama(item.Value.tag,item.Value.dayColor,true);
					mSettings[item.Value.season].EnterDayHandlers.Add(doPara);
				}
				else if(item.Value.type == 2)
				{
					Visible doPara = new Visible();
					doPara.SetParama(item.Value.tag,item.Value.dayColor,item.Value.isVisiable);
					mSettings[item.Value.season].EnterDayHandlers.Add(doPara);
				}
			}
			else if(item.Value.listIndex == 1)
			{
				if(item.Value.type == 1)
				{
					ChangeColor doPara = new ChangeColor();
					// Night-enter handlers get the night color; the other lists get the day color.
					doPara.SetParama(item.Value.tag,item.Value.nightColor,true);
					mSettings[item.Value.season].EnterNightHandlers.Add(doPara);
				}
				else if(item.Value.type == 2)
				{
					Visible doPara = new Visible();
					doPara.SetParama(item.Value.tag,item.Value.nightColor,item.Value.isVisiable);
					mSettings[item.Value.season].EnterNightHandlers.Add(doPara);
				}
			}
			else if(item.Value.listIndex == 2)
			{
				if(item.Value.type == 1)
				{
					ChangeColor doPara = new ChangeColor();
					doPara.SetParama(item.Value.tag,item.Value.dayColor,true);
					mSettings[item.Value.season].EnterSeasonHandlers.Add(doPara);
				}
				else if(item.Value.type == 2)
				{
					Visible doPara = new Visible();
					doPara.SetParama(item.Value.tag,item.Value.dayColor,item.Value.isVisiable);
					mSettings[item.Value.season].EnterSeasonHandlers.Add(doPara);
				}
			}
			else if(item.Value.listIndex == 3)
			{
				if(item.Value.type == 1)
				{
					ChangeColor doPara = new ChangeColor();
					doPara.SetParama(item.Value.tag,item.Value.dayColor,true);
					mSettings[item.Value.season].LeaveSeasonHandlers.Add(doPara);
				}
				else if(item.Value.type == 2)
				{
					Visible doPara = new Visible();
					doPara.SetParama(item.Value.tag,item.Value.dayColor,item.Value.isVisiable);
					mSettings[item.Value.season].LeaveSeasonHandlers.Add(doPara);
				}
			}
		}
	}

	//// <summary>
	/// 计算游戏时间(以游戏开始时刻为起始点)
	/// </summary>
	/// <returns>The game seconds.</returns>
	public int NowGameSeconds()
	{
		int allSeconds = 0;
		// Game seconds since gameStartTime; Convert.ToInt32 rounds the fractional part to the
		// nearest integer.
		allSeconds = Convert.ToInt32((timeData - TimeConstValue.gameStartTime).TotalSeconds);
		return allSeconds;
	}
	
	//// <summary>
	/// 以真实时间为起始点(游戏开始时刻)
	/// </summary>
	/// <returns>The real seconds.</returns>
	public int NowRealSeconds()
	{
		int allSeconds = 0;
		// The local clock is shifted back by timeDifference seconds before measuring from
		// realStartTime.
		DateTime realTime = DateTime.Now.AddSeconds(-SystemDataManager.timeDifference);
		TimeSpan totaTime = realTime - TimeConstValue.realStartTime;
		allSeconds = Convert.ToInt32(totaTime.TotalSeconds);
		return allSeconds;
	}

	//// <summary>
	/// 消耗的cd时间
	/// </summary>
	/// <returns>The CD time.</returns>
	/// <param name="timeSecond">Time second.</param>
	public int CountCDTime(int timeSecond)
	{
		int second = 0;
		// The result equals timeSecond minus NowRealSeconds(). A cooldown ending at real second
		// 1000 when NowRealSeconds is 940 leaves 60; the result goes negative once that time has
		// passed.
		DateTime timeCDOverDate = TimeConstValue.realStartTime.AddSeconds(timeSecond + SystemDataManager.timeDifference);
		second = Convert.ToInt32((timeCDOverDate - DateTime.Now).TotalSeconds);
		return second;
	}

	/// <summary>
	/// 根据现在的时间(始于游戏开始时刻)找到对应的一个TimeEnvironmentSettings对象
	/// </summary>
	/// <returns>The current settings.</returns>
	/// <param name="InTime">In time.</param>
	public TimeEnvironmentSettings GetCurrentSettings(DateTime InTime)
	{
		// Settings are taken as ordered by start date. A date before the first season's start
		// belongs to the last season, which spans the new year. With starts on 3/1, 6/1, 9/1 and
		// 12/1, 15 January returns index 3.
		if (InTime.Month < mSettings[0].SeasonMonthStart || (InTime.Month == mSettings[0].SeasonMonthStart && InTime.Day < mSettings[0].SeasonDayStart))
		{
			return mSettings[mSettings.Length-1];
		}

		// Otherwise the latest season starting on or before the date wins; with the same starts, 4
		// July returns index 1.
		for (int i = mSettings.Length-1; i >=0 ; i-- )
		{
			if (InTime.Month > mSettings[i].SeasonMonthStart || (InTime.Month == mSettings[i].SeasonMonthStart && InTime.Day >= mSettings[i].SeasonDayStart))
			{
				return mSettings[i];
			}
		}

		throw new InvalidOperationException("cannot got valid settings.");
	}

	void Start () 
	{
		// Replaces any array set in the inspector with four empty settings, which
		// LoadJsonDataToSetting then fills.
		mSettings = new TimeEnvironmentSettings[4];
		for (int i = 0; i < mSettings.Length; i++)
		{
			mSettings[i] = new TimeEnvironmentSettings();
		}

		// GameTime is the player's saved count of game seconds since gameStartTime.
		timeData = TimeConstValue.gameStartTime.AddSeconds(raltavioGameGlobal.Singleton.Player.GameTime);
		month = timeData.Month;
		day = timeData.Day;
		hour = timeData.Hour;
		minite = timeData.Minute;
		nextDay = day;
		lastDay = day;
		
		g_month.GetComponent<UILabel>().text = month.ToString();
		g_day.GetComponent<UILabel>().text = day.ToString();
		// The labels pad hours and minutes to two digits, while currentTime pads only minutes,
		// giving 9:05.
		g_hour.GetComponent<UILabel>().text = hour > 9 ? hour.ToString() : "0" + hour.ToString();
		g_minite.GetComponent<UILabel>().text = minite > 9 ? minite.ToString() : "0" + minite.ToString();
		InvokeRepeating("AddTime", 1f, 1f);                                                                              // 每1秒执行一次
		
		currentTime = string.Empty;
		// The static reference is set here in Start, so it stays null for other scripts until this
		// Start has run.
		singlenton = this;
		if (minite >= 10) 
		{
			currentTime = hour.ToString() + ":" + minite.ToString();
		} 
		else 
		{
			currentTime = hour.ToString() + ":0" + minite.ToString();
		}
		
		// The order matters. The settings must be filled before FlushEnvironment applies them.
		// FlushEnvironment must set mCurrentSettings before _OnTimeUpdated is subscribed, because
		// that handler calls DoSeasonLeave on it.
		LoadJsonDataToSetting();       // 加载config下的tag数据。
		FlushEnvironment();
		OnTimeUpdate += _OnTimeUpdated;
		_TriggerTimeUpdated();
	}

	/// <summary>
	/// 重设时间
	/// </summary>
	/// <param name="second">开始时间到重设时间经过的秒数</param>
	public void ResetTime(int second)
	{
		CancelInvoke("AddTime");
		timeData = TimeConstValue.gameStartTime.AddSeconds(second);
		// Restarts the repeat with no initial delay so the labels catch up at once. The first tick
		// still adds realTimeToGame to the new time.
		InvokeRepeating("AddTime", 0f, 1f);
		_TriggerTimeUpdated();
	}
	
	/// <summary>
	///  执行即加指定时间
	/// </summary>
	void AddTime()
	{
		// Each real second moves game time forward by realTimeToGame seconds.
		timeData = timeData.AddSeconds(SystemDataManager.realTimeToGame);
		
		month = timeData.Month;
		day = timeData.Day;
		hour = timeData.Hour;
		minite = timeData.Minute;
		g_month.GetComponent<UILabel>().text = month.ToString();
		g_day.GetComponent<UILabel>().text = day.ToString();
		g_hour.GetComponent<UILabel>().text = hour > 9 ? hour.ToString() : "0" + hour.ToString();
		g_minite.GetComponent<UILabel>().text = minite > 9 ? minite.ToString() : "0" + minite.ToString();
		if (minite >= 10) 
		{
			currentTime = hour.ToString() + ":" + minite.ToString();
		} 
		else 
		{
			currentTime = hour.ToString() + ":0" + minite.ToString();
		}
		GossipManager.singleton.ShowGossip();
		
		//时间总长
		if (hour == 23 && minite >= 60-SystemDataManager.realTimeToGame/60-1)
		{
			// Random.Range with ints excludes the maximum, so num is 0 to 99 and uuid is 1 to
			// Count. A Probability of 30 passes for 31 of the 100 values.
			int num = UnityEngine.Random.Range(0, 100);
			int uuid = UnityEngine.Random.Range(1,TimeLengthDataManager.GetSingleton().TimeLengthDir.Count+1);
			TimeLength timelength = TimeLengthDataManager.GetSingleton().GetData (uuid);
			Weather weather =  WeatherDataManager.GetSingleton().GetData(month);
			if (num <= weather.Probability)
			{
				WeatherSystem.singleton.WillDown(timelength, weather);
			}
		}

		if (timeData.Year > 2015)
		{
			if (shopMark == null)
			{
				shopMark = GameObject.Find ("ShopMark");
			}
			
			int prizeTime = raltavioGameGlobal.Singleton.Player.PrizeTime;
			TimeSpan t = DateTime.Now - DateTime.Parse("1970-1-1 00:00:00");
			// Whole real days since 1970, from the local clock shifted by timeDifference. The
			// prize refresh runs when this exceeds the player's PrizeTime and the game day differs
			// from the one last handled.
			int nowDay = Convert.ToInt32((t.TotalSeconds - SystemDataManager.timeDifference)) / 86400;
			if (nowDay > prizeTime && this.day != lastDay)
			{
				lastDay = this.day;
				shopMark.GetComponent<ShopMark>().isStart = true;
				shopMark.GetComponent<ShopMark>().GetRank();
			}
		}
		
		//每天刷新活动界面
		if (nextDay != day)
		{
			nextDay = day;
			if (null != AcitvityAward.instance)
			{
				AcitvityAward.instance.InintData();
			}
		}
		
		_TriggerTimeUpdated();
		
		//每月5，15，25号早上10点钟会有V轰炸机掉落炸弹
		if (day == 5 || day == 15 || day == 25)
		{
			if (hour == 10)
			{
				if (isFeijiWasLoaded)
				{
					return;
				}
				
				feiji = Instantiate(Resources.Load("Event/FeiJi/Feiji"), Vector3.zero, Quaternion.identity) as GameObject;
				isFeijiWasLoaded = true;
				Invoke("SetFeijiFlagFalse" , 20.0f);
			}
		}
	}

	void SetFeijiFlagFalse()
	{
		feiji = null;
		isFeijiWasLoaded = false;
	}

	private void _TriggerTimeUpdated()
	{
		if (null != OnTimeUpdate)
			OnTimeUpdate();
	}

	private void _OnTimeUpdated()
	{
		// Acts only on a day/night flip. A season change is picked up at the first flip after it;
		// the old season's leave handlers run before the new season's enter handlers.
		TimeEnvironmentSettings newSettings = GetCurrentSettings(GetTimeData());
		bool LastDayStatus = newSettings.IsDay(GetTimeData());
		if (mDayOrNight != LastDayStatus)
		{
			// different season.
			if (mCurrentSettings != newSettings)
			{
				mCurrentSettings.DoSeasonLeave(0);
				newSettings.DoSeasonEnter(0);
				mCurrentSettings = newSettings;
			}
			
			if (LastDayStatus)
			{
				mCurrentSettings.DoDayEnter(0);
			}
			else
			{
				mCurrentSettings.DoNightEnter(0);
			}
			
			mDayOrNight = LastDayStatus;
		}
	}
	
	public void FlushEnvironment()
	{
		mCurrentSettings = GetCurrentSettings(GetTimeData());
		mDayOrNight = mCurrentSettings.IsDay(GetTimeData());
		// Sets the starting state directly, without leave handlers, passing 1 where _OnTimeUpdated
		// passes 0.
		mCurrentSettings.DoSeasonEnter(1);
		
		if (mDayOrNight)
		{
			mCurrentSettings.DoDayEnter(1);
		}
		else
		{
			mCurrentSettings.DoNightEnter(1);
		}
		
		// Rolls weather for the current time from a random TimeLength entry (keys 1 to Count) and
		// the month's rain chance. The current hour then decides whether rain is still coming or
		// already falling; if it is over, only a log line is written.
		int num = UnityEngine.Random.Range(0, 100);
		int uuid = UnityEngine.Random.Range(1,TimeLengthDataManager.GetSingleton().TimeLengthDir.Count+1); 
		TimeLength timelength = TimeLengthDataManager.GetSingleton().TimeLengthDir[uuid];
		
		int startTime = TimeLengthDataManager.GetSingleton().TimeLengthDir[uuid].StartTime;
		int endTime = TimeLengthDataManager.GetSingleton().TimeLengthDir[uuid].EndTime;
		
		// Uses the month field, which Start sets before calling this.
		Weather weather =  WeatherDataManager.GetSingleton().GetData(month);
		if (num <= weather.Probability)
		{
			if (timeData.Hour < startTime)
			{
				Debuger.Log("将要下雨");
				WeatherSystem.singleton.WillDown(timelength, weather);
			}
			
			else if (timeData.Hour >= startTime && timeData.Hour < endTime)
			{
				Debuger.Log("正在下雨");
				WeatherSystem.singleton.NowDown(timelength, weather);
			}
			
			else if (timeData.Hour >= endTime)
			{
				
				Debuger.Log("下完了");
			}
		}
	}
}
