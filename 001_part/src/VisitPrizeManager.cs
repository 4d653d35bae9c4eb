/*
 * Loads the visit prize table once and serves its rows by integer key. GetSingleton creates the
 * instance and reads Data/VisitPrize on the first call; later calls return that same instance.
 * WorkOfClean reads Production_1 and Production_2 through GetDataByKey.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using SimpleJson;

public class VisitPrizeManager {
    private static VisitPrizeManager m_singleton;

    private Dictionary<int, VisitPrizeData> m_PrizeData;

    public VisitPrizeManager()
    {
        m_PrizeData = new Dictionary<int, VisitPrizeData>();
    }

    public static VisitPrizeManager GetSingleton()
    {
        if (null == m_singleton)
        {
            m_singleton = new VisitPrizeManager();
            m_singleton.InitData("Data/VisitPrize");
        }
        return m_singleton;
    }

    public Dictionary<int, VisitPrizeData> GetAllData()
    {
        return m_PrizeData;
    }

    public VisitPrizeData GetDataByKey(int key)
    {
        // A missing key logs an error and returns null instead of throwing.
        if (m_PrizeData.ContainsKey(key))
        {
            return m_PrizeData[key];
        }
        else
        {
            Debuger.LogError(" Key Not Found In VisitData! key = " + key);
            return null;
        }
    }

    public void InitData(string fileName)
    {
        // Keys come from the outer JSON key strings, not from each row's Id field; a non-numeric
        // key makes Convert.ToInt32 throw. For a duplicate key the first row is kept and the later
        // one is dropped.
        KeyValuePair<string, object>[] keyValues = Utility.readJson.GetSingleton().ReadJson(fileName);
        foreach (KeyValuePair<string, object> keyValue in keyValues)
        {
            VisitPrizeData data = new VisitPrizeData((JsonObject)keyValue.Value);
            if (!m_PrizeData.ContainsKey(Convert.ToInt32(keyValue.Key)))
            {
                m_PrizeData.Add(Convert.ToInt32(keyValue.Key), data);
            }
        }
    }
}
