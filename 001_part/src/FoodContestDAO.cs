/*
 * Handles "onRoleMatch" pushes. The "info" array fills a FoodContestData, in which each ERoleMatch
 * field sits at its own enum value, and the result replaces SystemDataManager.m_foodMatch. The
 * code then checks whether every open match slot has a nonzero time, and shows or removes the
 * contest building tip to match. Last, when intensifyNum reaches 4 in the "UI" scene, it shows a
 * one-time contest tip and records that in SelfPrefs.
 */
using SimpleJson;
using System;
using UnityEngine;


public class FoodContestDAO : SuperDAO
{
    private RequestState states;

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
            ServerConfig.pclient.on("onRoleMatch", delegate(JsonObject data)
            {
                Debuger.Log("onRoleMatch所有信息收到:" + data);
                UpdateAll(data);
            });
        }
    }

    /// <summary>
    /// 单一个数据更新
    /// </summary>
    /// <param name="data"></param>
    public void UpdateOne(JsonObject data)
    {
    }

    public void UpdateAll(JsonObject data)
    {
        object info = null;
        if (data.TryGetValue("info", out info))
        {
            JsonArray ja = (JsonArray)info;
            FoodContestData pMatchData = new FoodContestData();
            for (int i = 0; i < ja.Count; i++)
            {
                for (ERoleMatch etype = ERoleMatch.roleID; etype < ERoleMatch.max; etype += 1)
                {
                    // An enum's GetHashCode returns its underlying value, so field k is read from
                    // ja[k]; ja needs at least ERoleMatch.max entries or this throws.
                    pMatchData.SetData(etype, Convert.ToInt32(ja[etype.GetHashCode()]));
                }
            }
            // A new object replaces the old one, so no field from an earlier push carries over.
            SystemDataManager.m_foodMatch = pMatchData;
            bool isArrange =true;
            int overTime = 1;
            // Walks matchTime_1 onward, which relies on those enum values being consecutive, for
            // openNum slots at most and never past matchTime_7. With openNum 3 and times [t1, t2,
            // 0], the third slot is 0, so isArrange becomes false. With openNum 0 the loop never
            // runs and isArrange stays true.
            for (ERoleMatch etype = ERoleMatch.matchTime_1; etype <= ERoleMatch.matchTime_7 &&
                overTime <= pMatchData.GetData(ERoleMatch.openNum); etype += 1, overTime += 1)
            {
                if (pMatchData.GetData(etype) ==0)
                {
                    isArrange =false;
                    break;
                }
            }
            // All open slots scheduled removes the tip; any empty slot shows it.
            if (isArrange)
            {
                if (null != BuildingIconTips.singleton)
                {
                    BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.foodcontest);
                }
            }

            else
            {
                if (null != BuildingIconTips.singleton)
                {
                    BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.foodcontest);
                }
            }
            // The stored 4 is written before the tip shows, so later pushes skip it while the
            // saved value stays at 4.
            int countIndex = SelfPrefs.GetInt("foodcontest", 0);
            if (pMatchData.GetData(ERoleMatch.intensifyNum) == 4 && countIndex < 4
            && Application.loadedLevelName.Equals("UI"))
            {
                SelfPrefs.SetInt("foodcontest", 4);
                GameObject go = GameObject.Find("UISystem/FoodContestTip");
                if (go != null)
                {
                    // The object casts compare references, so the full tip with a return to the
                    // main UI plays only outside decorate mode in the player's own restaurant.
                    if (!ConstValue.isDecorateMode
                        && (object)raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer == (object)raltavioGameGlobal.Singleton.Player)
                    {
                        GUIManager.singleton.GoBackToMainUI();
                        go.GetComponent<FoodContestDir>().StartTip(true);
                    }
                    else
                    {
                        go.GetComponent<FoodContestDir>().StartTip(false);
                    }
                  
                }
                else
                {
                    Debuger.LogError("UISystem/FoodContestTip  没找到");
                }
            }
        }
        else
        {
            Debuger.LogError("onRoleMatch data wrong!");
        }
    }

    public int Upload(int id)
    {
        return -1;
    }

    public void Upload(JsonObject message)
     {
         
     }

    public void Upload()
    {
        
    }
}
public class FoodContestData
{
    /// <summary>
    /// One int per ERoleMatch field, indexed by enum value; a key at or past max throws in SetData
    /// or GetData.
    /// </summary>
    private int[] m_foodMatch = new int[ERoleMatch.max.GetHashCode()];

    public FoodContestData()
    {
        for (int i = 0; i < ERoleMatch.max.GetHashCode(); i++)
        {
            m_foodMatch[i] = 0;
        }
    }

    public void SetData(ERoleMatch key, int value)
    {
        m_foodMatch[key.GetHashCode()] = value;
    }

    public int GetData(ERoleMatch key)
    {
        return m_foodMatch[key.GetHashCode()];
    }
}
