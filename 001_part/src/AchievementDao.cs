/*
 * Keeps the achievement table in AchievementManager.taskDir in step with messages pushed by the
 * server. On registers two handlers on ServerConfig.pclient: a full list goes to UpdateAll and a
 * single record goes to UpdateOne. Each record is a JSON array read by position, with the task id
 * at index 1, the state at index 4 and the progress count at index 5. A task already in taskDir is
 * updated in place, and an unknown one is cloned from the AchievementTaskManager template and
 * added.
 */
using SimpleJson;
using UnityEngine;
/// <summary>
/// 成就数据库存储管理器
/// </summary>
public class AchievementDao : SuperDAO
{
    private RequestState states;

    public RequestState state
    {
        get
        {
            return states;
        }
        set
        {
            states = value;
        }
    }

    public void On()
    {
        // Handlers are registered only when the client already exists, so On has to be called
        // after the client is created.
        if (ServerConfig.pclient != null)
        {
            ServerConfig.pclient.on("onAchieveList", delegate(JsonObject data)
            {
                UpdateAll(data);
            });
            ServerConfig.pclient.on("onAchieveOne", delegate(JsonObject data)
            {
                UpdateOne(data);
            });
        }
    }

    public void UpdateAll(JsonObject data)
    {
        object value = null;
        data.TryGetValue("list", out value);

        JsonArray list = (JsonArray)value;
        for (int i = 0; i < list.Count; i++)
        {
            JsonArray info = (JsonArray)list[i];
            int taskId = System.Convert.ToInt32(info[1]);
            int currentNum = System.Convert.ToInt32(info[5]);
            int currentState = System.Convert.ToInt32(info[4]);
            if (AchievementManager.taskDir.ContainsKey(taskId))
            {
                AchievementManager.taskDir[taskId].SetCurrentNum(currentNum, false);
                AchievementManager.taskDir[taskId].state = currentState;
            }
            else
            {
                AchievementTask ac = AchievementTaskManager.GetSingleton().GetData(taskId);
                // Cloning keeps the progress and state written below off the shared template entry
                // returned by GetData.
                ac = ac.Clone();
                ac.SetCurrentNum(currentNum, false);
                ac.state = currentState;
                // The new entry is stored under the clone's own id.
                AchievementManager.taskDir.Add(ac.id, ac);
            }
        }
    }

    public void UpdateOne(JsonObject data)
    {
        object value;
        data.TryGetValue("info", out value);

        // A message without an "info" entry is ignored.
        if (value == null)
        {
            return;
        }

        JsonArray info = (JsonArray)value;
        int taskId = System.Convert.ToInt32(info[1]);
        int currentNum = System.Convert.ToInt32(info[5]);
        int currentState = System.Convert.ToInt32(info[4]);
        if (AchievementManager.taskDir.ContainsKey(taskId))
        {
            AchievementManager.taskDir[taskId].SetCurrentNum(currentNum, false);
            AchievementManager.taskDir[taskId].state = currentState;
        }
        else
        {
            AchievementTask ac = AchievementTaskManager.GetSingleton().GetData(taskId);
            ac = ac.Clone();
            ac.SetCurrentNum(currentNum, false);
            ac.state = currentState;
            AchievementManager.taskDir.Add(ac.id, ac);
            // Only newly added tasks are passed to UpdateAchieveList, and only when an
            // AchievementManager instance exists; updates to known tasks only change the stored
            // values.
            if (AchievementManager.singleton != null)
            {
                AchievementManager.singleton.UpdateAchieveList(ac, null);
            }
        }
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

}
