using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weather over the restaurants. TimeManager announces a fall of rain or snow for a window of
/// game hours (WillDown: at the window's next start; NowDown: now, until its end). While it falls,
/// guests on the street open their umbrellas (CustomerManager.OnRainOrSnowBegin/End).
/// </summary>
public class WeatherSystem : MonoBehaviour
{
    public static WeatherSystem singleton;

    public WeatherState currentWeather = WeatherState.Sunny;

    private bool pending;
    private DateTime pendingStart;
    private TimeLength pendingLength;
    private Weather pendingWeather;
    private DateTime fallEnd;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Rain or snow will fall from the window's next start hour (today, or tomorrow once today's
    /// start has passed).
    /// </summary>
    public void WillDown(TimeLength InLength, Weather InWeather)
    {
        DateTime now = GameTime();
        DateTime start = now.Date.AddHours(InLength.StartTime);
        if (start <= now)
        {
            start = start.AddDays(1);
        }
        pending = true;
        pendingStart = start;
        pendingLength = InLength;
        pendingWeather = InWeather;
    }

    /// <summary>
    /// Rain or snow (the month's Weather.Type) falls from now until the window's end hour.
    /// </summary>
    public void NowDown(TimeLength InLength, Weather InWeather)
    {
        pending = false;
        DateTime now = GameTime();
        fallEnd = now.Date.AddHours(InLength.EndTime);
        if (fallEnd <= now)
        {
            return;
        }
        bool wasFalling = currentWeather != WeatherState.Sunny;
        currentWeather = InWeather != null && InWeather.Type != WeatherState.Sunny ? InWeather.Type : WeatherState.Rain;
        if (!wasFalling)
        {
            TellRestaurants(true);
        }
    }

    void Update()
    {
        if (TimeManager.singlenton == null)
        {
            return;
        }
        DateTime now = GameTime();
        if (pending && now >= pendingStart)
        {
            NowDown(pendingLength, pendingWeather);
        }
        else if (currentWeather != WeatherState.Sunny && now >= fallEnd)
        {
            currentWeather = WeatherState.Sunny;
            TellRestaurants(false);
        }
    }

    private static DateTime GameTime()
    {
        return TimeManager.singlenton != null ? TimeManager.singlenton.GetTimeData() : TimeConstValue.gameStartTime;
    }

    private static void TellRestaurants(bool InBegin)
    {
        raltavioGameObjectPlayer player = raltavioGameGlobal.Singleton.Player;
        if (player == null)
        {
            return;
        }
        List<raltavioGameObjectRestaurant> restaurants = player.GetRestaurantsList();
        for (int i = 0; i < restaurants.Count; i++)
        {
            CustomerManager manager = restaurants[i].CusManager;
            if (manager == null || manager.curOnLoad == null)
            {
                continue;
            }
            if (InBegin)
            {
                manager.OnRainOrSnowBegin();
            }
            else
            {
                manager.OnRainOrSnowEnd();
            }
        }
    }
}
