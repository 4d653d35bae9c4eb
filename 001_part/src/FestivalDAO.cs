/*
 * Listens for "onHoliday" pushes and copies the holiday id and begin flag into
 * SystemDataManager.m_festival. When the "UI" scene is loaded, it then asks the FestivalActive
 * component on the operation panel to reload. FestivalData holds the two values, with an empty id
 * and a flag of 0 as defaults. UpdateOne and the Upload overloads do nothing.
 */
using System;
using SimpleJson;
using UnityEngine;

public class FestivalDAO : SuperDAO
{
    #region 成员变量
    private RequestState states;
    private static Action<JsonObject> ju;
    #endregion

    #region 成员方实现
    /// <summary>
    /// 请求的状态
    /// </summary>
    public RequestState state
    {
        get { return states; }
        set { states = value; }
    }

    public void On()
    {
        if (ServerConfig.pclient != null)
        {
            ServerConfig.pclient.on("onHoliday", delegate(JsonObject data)
            {
                UpdateAll(data);
            });
        }

    }

    /// <summary>
    /// 接受所有人的数据
    /// </summary>
    /// <param name="data">推拉转入过来的JsonObject数据</param>
    public void UpdateAll(JsonObject data)
    {
        object karaoke = null;
        object islight = null;

        // Both keys must be present; if either is missing, nothing is stored and only an error is
        // logged.
        if (data.TryGetValue("holidayId", out karaoke) && data.TryGetValue("begin", out islight))
        {
      
            // The id is kept as a string and the flag as an int, so a numeric 1 or a JSON true
            // both become IsBegin 1.
            SystemDataManager.m_festival.HolidayID = Convert.ToString(karaoke);
            SystemDataManager.m_festival.IsBegin = Convert.ToInt32(islight);
            if (UnityEngine.Application.loadedLevelName.Equals("UI"))
            {
                // Each link of this path must exist and carry FestivalActive; any missing object
                // makes the chain throw.
                GameObject.Find("UISystem").transform.Find("Operation").Find("Content 4").GetComponent<FestivalActive>().FestivalDataGet();
            }
            return;
        }
        else
        {
            Debuger.LogError("onHoliday data wrong! data = " + data);
        }
    }

    /// <summary>
    /// 接受某个人的数据
    /// </summary>
    /// <param name="data">推送转入过来的data数据</param>
    public void UpdateOne(JsonObject data)
    {

    }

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

    #endregion
}
public class FestivalData
{
    public FestivalData()
    {
        HolidayID = string.Empty;
        IsBegin = 0;
    }
    public string HolidayID
    {
        get;
        set;
    }
    public int IsBegin
    {
        get;
        set;
    }
}
