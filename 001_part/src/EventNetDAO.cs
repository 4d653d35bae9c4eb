/*
 * Registers handlers on the shared client for the "onEventList" and "onEventOne" pushes and turns
 * their positional JSON arrays into EventNetData records. List pushes append every record to the
 * static eventListDatas list. Single pushes go through the static UpdateOne. Outside the "UI"
 * scene it only queues the record; inside that scene it hands the record straight to the matching
 * event manager. On must run after ServerConfig.pclient exists. The constructor replaces the
 * static list, so a second instance drops any records already queued.
 */
using SimpleJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventNetDAO : SuperDAO
{
    private RequestState states;
    public static List<EventNetData> eventListDatas;
    private static EventNetDAO singleton;

    public EventNetDAO()
    {
        // The list is static but is rebuilt here, so every new DAO starts from an empty queue.
        eventListDatas = new List<EventNetData>();
    }

    public RequestState state
    {
        get { return states; }
        set { states = value; }
    }

    public void On()
    {
        // With no client yet, On returns without registering anything, and no pushes reach this
        // DAO.
        if (ServerConfig.pclient != null)
        {
            ServerConfig.pclient.on("onEventList", delegate(JsonObject data)
            {
                Debuger.Log("onEventList---------->" + data);

                UpdateAll(data);
            });

            ServerConfig.pclient.on("onEventOne", delegate(JsonObject data)
            {
                Debuger.Log("onEventOne---------->" + data);

                UpdateOne(data);
            });
        }
    }

    public void UpdateAll(JsonObject data)
    {
        object eventList;
        // The found flag is ignored; a missing key leaves eventList null, and ja.Count then
        // throws.
        data.TryGetValue("eventList", out eventList);


        JsonArray ja = (JsonArray) eventList;
        for (int i = 0; i < ja.Count; i++)
        {
            // Each item is a five-slot array: role id, event id, state, end time, real id, in that
            // order.
            JsonArray itemList = (JsonArray) ja[i];
            EventNetData eventSingleData = new EventNetData();

            eventSingleData.RoleID = Convert.ToInt32(itemList[0]);
            eventSingleData.EventId = Convert.ToInt32(itemList[1]);
            eventSingleData.State = Convert.ToInt32(itemList[2]);
            eventSingleData.EndTime = Convert.ToInt32(itemList[3]);
            eventSingleData.RealID = Convert.ToInt32(itemList[4]);

            // Records are appended with no scene check and no dedup, so a repeated list push adds
            // the same events again.
            eventListDatas.Add(eventSingleData);
        }
    }

    public void UpdateOne(JsonObject data)
    {
        object info;
        data.TryGetValue("info", out info);

        JsonArray ja = (JsonArray) info;
        EventNetData eventData = new EventNetData();
        eventData.RoleID = Convert.ToInt32(ja[0]);
        eventData.EventId = Convert.ToInt32(ja[1]);
        eventData.State = Convert.ToInt32(ja[2]);
        eventData.EndTime = Convert.ToInt32(ja[3]);
        eventData.RealID = Convert.ToInt32(ja[4]);
        UpdateOne(eventData);
    }

    /// <summary>
    /// Starts or ends one event; BuffAndDebuffEventManager plays the queued ones this way when the UI scene wakes.
    /// </summary>
    public static void UpdateOne(EventNetData eventData)
    {
        // In any scene other than "UI" the record is only queued in eventListDatas.
        if (Application.loadedLevelName != "UI")
        {
            eventListDatas.Add(eventData);
        }
        else
        {
            // State 1 ends an event: ids 1 and 2 also switch the gold manager on, then every id
            // goes to CusEventManager.EventOver with its real id.
            if (eventData.State == 1) //恢复事件
            {
                if (eventData.EventId == 1 || eventData.EventId == 2)
                {
                    GoldEventManager.singleton.EventOn(eventData.EventId);
                }
                CusEventManager.singleton.EventOver(eventData.EventId, eventData.RealID);
            }
            else //触发事件
            {
                //添加特定判断，如果是菜品贬值的事件，需要从BuffAndDebuffEventManager中单开一个入口出来。
                if (eventData.EventId == 10000 || eventData.EventId == 20000)
                {
                    BuffAndDebuffEventManager.singleton.Init(eventData);
                    return;
                }

                // Ids 1 and 2 do nothing on this path, and any id outside 1 to 5 is ignored. For
                // example, State 0 with EventId 4 calls EmployeeEventManager.EventOn.
                switch (eventData.EventId)
                {
                    case 1:
                    case 2:
                        break;
                    case 3:
                        Debuger.Log("菜谱获得");
                        CookbookEventManager.singleton.EventOn();
                        break;
                    case 4:
                        Debuger.Log("人员获得");
                        EmployeeEventManager.singleton.EventOn();
                        break;
                    case 5:
                        Debuger.Log("物品获得");
                        FurnitureEventManager.singleton.EventOn();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The Upload overloads send nothing; this one always returns 0.
    /// </summary>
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
