using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The random event table, read once from Resources/Data/EventBuff.json on first use and keyed by
/// ID. The reward lists are written in the file as arrays of [item ID, count] pairs and kept as
/// two-dimensional arrays, which JsonMapper can't fill by itself.
/// </summary>
public class EventBuffDataManager
{
    private static EventBuffDataManager m_singleton;

    private Dictionary<int, EventBuffData> m_EventDic;

    public EventBuffDataManager()
    {
        m_EventDic = new Dictionary<int, EventBuffData>();
        TextAsset text = (TextAsset)Resources.Load("Data/EventBuff");
        JsonData rows = JsonMapper.ToObject(text.text);
        for (int i = 0; i < rows.Count; i++)
        {
            JsonData row = rows[i];
            EventBuffData data = new EventBuffData();
            data.ID = (int)row["ID"];
            data.Content = (string)row["Content"];
            data.ItemList1 = ToPairs(row["ItemList1"]);
            data.ItemList2 = ToPairs(row["ItemList2"]);
            data.ItemList3 = ToPairs(row["ItemList3"]);
            data.ItemList4 = ToPairs(row["ItemList4"]);
            data.ItemList5 = ToPairs(row["ItemList5"]);
            m_EventDic[data.ID] = data;
        }
    }

    private static int[,] ToPairs(JsonData list)
    {
        int[,] pairs = new int[list.Count, 2];
        for (int i = 0; i < list.Count; i++)
        {
            pairs[i, 0] = (int)list[i][0];
            pairs[i, 1] = (int)list[i][1];
        }
        return pairs;
    }

    public static EventBuffDataManager GetSingleton()
    {
        if (m_singleton == null)
        {
            m_singleton = new EventBuffDataManager();
        }
        return m_singleton;
    }

    /// <summary>
    /// Null for an ID the table lacks.
    /// </summary>
    public EventBuffData GetData(int id)
    {
        EventBuffData data;
        m_EventDic.TryGetValue(id, out data);
        return data;
    }
}
