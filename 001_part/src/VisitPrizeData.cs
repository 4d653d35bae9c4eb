/*
 * Holds one row of the visit prize table: an ID and four text fields parsed from a JsonObject in
 * the constructor and read-only afterwards. VisitPrizeManager builds one per row.
 */
using System;
using UnityEngine;
using SimpleJson;

public class VisitPrizeData
{
    public VisitPrizeData(JsonObject data)
    {
        object id, pro1, pro2, msgName, msgInfo;
        // All five keys must be present; if any is missing nothing is assigned, so ID stays 0 and
        // every string stays null, and only an error is logged.
        if (data.TryGetValue("Id", out id) &&
            data.TryGetValue("Production_1", out pro1) &&
            data.TryGetValue("Production_2", out pro2) &&
            data.TryGetValue("MailName", out msgName) &&
            data.TryGetValue("MailInfo", out msgInfo))
        {
            ID = Convert.ToInt32(id);
            Production_1 = Convert.ToString(pro1);
            Production_2 = Convert.ToString(pro2);
            MailName = Convert.ToString(msgName);
            MailInfo = Convert.ToString(msgInfo);
        }
        else
        {
            Debuger.LogError("VisitPrizeData wrong!!!!!!!!!");
        }
    }

    public int ID { get; private set; }

    public string Production_1 { get; private set; }

    public string Production_2 { get; private set; }

    public string MailName { get; private set; }

    public string MailInfo { get; private set; }
}
