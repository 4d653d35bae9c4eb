/*
 * Handles "onFindFood" pushes, which show or hide the find-food NPC. It reads the "begin" value,
 * finds the current restaurant's scene object by its name and takes the first child under its
 * RoleManager as the NPC. A begin of 1 opens the "FindFood" panel under the "Event" root, and any
 * other value hides the NPC's marker. Nothing happens in decorate mode or when any of these scene
 * objects is missing. Each object is looked up with GameObject.Find at every use.
 */
using SimpleJson;
using System;
using UnityEngine;

public class FindFoodDao : SuperDAO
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
            ServerConfig.pclient.on("onFindFood", delegate(JsonObject data)
            {
                UpdateOne(data);
            });
        }
    }

    /// <summary>
    /// 接收到来自服务器的数据 
    /// 来自服务器 NPC显示或是消失 显示要触发事件
    /// </summary>
    /// <param name="data"></param>
    public void UpdateOne(JsonObject data)
    {
        object sValue = null;
        JsonObject _jo = data;
        _jo.TryGetValue("begin", out sValue);
        // A missing "begin" is only logged; Convert.ToInt32 turns null into 0, so the push then
        // acts like a close.
        if (sValue == null)
        {
            Debuger.LogError("FindFoodDao UpdateOne data is null");
        }
        Debuger.Log("npc =" + sValue);
        int roleId = raltavioGameGlobal.Singleton.Player.NowReataurantID;
        string roleName = raltavioGameGlobal.Singleton.Player.GetRestaurantById(roleId).RestaurantGoName;
        // Needs the restaurant object, the "Event" root, and decorate mode off; otherwise the push
        // is dropped.
        if (null != GameObject.Find(roleName) && null != GameObject.Find("Event") && ConstValue.isDecorateMode == false)
        {
            if (GameObject.Find(roleName) == null)
                return;
            if (GameObject.Find(roleName).transform.Find("RoleManager") == null)
                return;
            // With no child under RoleManager there is no NPC to act on.
            if (GameObject.Find(roleName).transform.Find("RoleManager").transform.childCount == 0)
                return;
            Role npcRole = GameObject.Find(roleName).transform.Find("RoleManager").transform.GetChild(0).GetComponent<Role>();
            Transform roleManagerObj = GameObject.Find("Event").transform.Find("FindFood");
            if (null != npcRole && null != roleManagerObj)
            {
                if (Convert.ToInt32(sValue) == 1) // 当开启时
                {
                    // An already active panel is left alone, so a repeated begin of 1 does not
                    // reopen it.
                    if (!roleManagerObj.gameObject.activeInHierarchy)
                    {
                        // Unity's bool test on the instance skips SetFlag when no manager exists
                        // or it has been destroyed.
                        if (FindFoodManager.instance)
                        {
                            FindFoodManager.instance.SetFlag(1);
                        }
                        // 触发UI弹出
                        GUIManager.singleton.UISkip(roleManagerObj.gameObject);
                        // The panel is expected to have a "SayWords" child; without one this line
                        // throws.
                        roleManagerObj.Find("SayWords").gameObject.SetActive(true);
                        TranslateTo2D.GetSinglenton().LoadSelfRole(roleManagerObj.gameObject);
                    }
                }
                else // 当关闭时
                {
                    npcRole.UnActiveGanTanhHao();
                }
            }
            else
            {
                Debuger.LogError("roleManagerObj is null or findFoodManager is null");
            }
        }
        else
        {
            return;
        }
        return;
    }
}
