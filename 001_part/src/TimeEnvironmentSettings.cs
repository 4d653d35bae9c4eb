using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One season's look of the scene, filled by TimeManager from the environment table: when the
/// season starts (month, day), when day and night start (hours) and their colours, and the scene
/// changes (ChangeColor, Visible) to run on entering day, night or the season and on leaving it.
/// </summary>
public class TimeEnvironmentSettings
{
    /// <summary>
    /// A scene change run by a season's lists on the object tagged tag, with its children; InFlag 1
    /// applies it at once (first showing of the scene), 0 as a live change of time, both alike.
    /// </summary>
    public abstract class EnvironmentHandler
    {
        public string tag;

        public void Do(int InFlag)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return;
            }
            GameObject go = GameObject.FindGameObjectWithTag(tag);
            if (go == null)
            {
                return;
            }
            Apply(go);
        }

        /// <summary>
        /// Changes the tagged object found.
        /// </summary>
        protected abstract void Apply(GameObject InObject);
    }

    public int SeasonMonthStart;
    public int SeasonDayStart;
    public int DaytimeStart;
    public int NightStart;
    public Color DayColor;
    public Color NightColor;

    public List<EnvironmentHandler> EnterDayHandlers = new List<EnvironmentHandler>();
    public List<EnvironmentHandler> EnterNightHandlers = new List<EnvironmentHandler>();
    public List<EnvironmentHandler> EnterSeasonHandlers = new List<EnvironmentHandler>();
    public List<EnvironmentHandler> LeaveSeasonHandlers = new List<EnvironmentHandler>();

    /// <summary>
    /// Day runs from DaytimeStart up to NightStart (hours of the game clock).
    /// </summary>
    public bool IsDay(DateTime InTime)
    {
        return InTime.Hour >= DaytimeStart && InTime.Hour < NightStart;
    }

    public void DoDayEnter(int InFlag)
    {
        Run(EnterDayHandlers, InFlag);
    }

    public void DoNightEnter(int InFlag)
    {
        Run(EnterNightHandlers, InFlag);
    }

    public void DoSeasonEnter(int InFlag)
    {
        Run(EnterSeasonHandlers, InFlag);
    }

    public void DoSeasonLeave(int InFlag)
    {
        Run(LeaveSeasonHandlers, InFlag);
    }

    private static void Run(List<EnvironmentHandler> InHandlers, int InFlag)
    {
        for (int i = 0; i < InHandlers.Count; i++)
        {
            InHandlers[i].Do(InFlag);
        }
    }
}
