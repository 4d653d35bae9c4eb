/*
 * Base MonoBehaviour for events. Its virtual start and end hooks only log a message, and
 * subclasses override EventOn and EventOver to react.
 */
using UnityEngine;
/// <summary>
/// 事件基类
/// </summary>
public class BaseEvent : MonoBehaviour
{
    public BaseEvent()
    {
    }

    /// <summary>
    /// 事件发生
    /// </summary>
    public virtual void EventOn()
    {
        Debuger.Log("BaseEvent---事件发生了");
    }
    public virtual void EventOn(int eventId)
    {
        Debuger.Log("BaseEvent---事件发生了");
    }
    /// <summary>
    /// 事件结束
    /// </summary>
    public virtual void EventOver()
    {
        Debuger.Log("BaseEvent---事件结束了");
    }
}
