/*
 * Keeps a table of CustomEvent delegates keyed by name, so one object can attach handlers under a
 * name and another can call every handler under it, passing an EventArg with a Transform and any
 * extra values.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventArg
{
    public object[] obj;
    public Transform param;
    public EventArg(Transform param, params object[] obj)
    {
        this.obj = obj;
        this.param = param;
    }
}

/// <summary>
///自定义的观察者模式，用来解决GameObject之间的通信问题
///这是观察者模式的接收者
/// </summary>
public abstract class INotificationCenter
{
    public Dictionary<string, CustomEvent> eventDic;
    public INotificationCenter()
    {
        eventDic = new Dictionary<string, CustomEvent>();
    }

    public void AddEvent(string eventName, CustomEvent customEvent)
    {
        eventDic[eventName] += customEvent;
    }

    public void RemoveEvent(string eventName, CustomEvent customEvent)
    {
        eventDic[eventName] -= customEvent;
    }

    public void NotificationEvent(string eventName, object sender, EventArg eventArg)
    {
        // Removing the last handler leaves a null delegate under the name, and calling that would
        // throw.
        if (eventDic[eventName] != null)
        {
            eventDic[eventName](sender, eventArg);
        }
    }
}
