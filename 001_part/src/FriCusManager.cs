/*
 * Every 22 seconds, while the player has friends and the current restaurant's host is the player,
 * spawns one friend as a customer there. roleIDList holds the friends already spawned; RemoveRole
 * drops one and ReSetPerson starts a new wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FriCusManager : MonoBehaviour
{
    public static FriCusManager singleton;

    List<int> roleIDList;
    int cdTime;

    void Start () 
    {
        singleton = this;
        roleIDList = new List<int>();
        cdTime = 22;
        StartCoroutine(CreatFriCus());

    }

    public IEnumerator CreatFriCus()
    {
        yield return new WaitForSeconds(cdTime);
        if (raltavioGameGlobal.Singleton.Friends.Count > 0)              //如果该玩家有好友
        {
            if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer==raltavioGameGlobal.Singleton.Player)      //如果不是在拜访好友

            {
                int randomIndex = UnityEngine.Random.Range(0, raltavioGameGlobal.Singleton.Friends.Count);       //随机好友

                // Friends after position randomIndex are tried in order; the first not yet spawned
                // and with FEmployTime at most 0 is spawned, and the loop stops without starting
                // another wait. E.g. with 3 friends and randomIndex 1, the first is skipped and
                // the second and third are tried.
                int i = 1;
                foreach (KeyValuePair<int, raltavioGameObjectFriend> iter in raltavioGameGlobal.Singleton.Friends)
                {
                    if (i > randomIndex)
                    {
                        if (!roleIDList.Contains(iter.Key))
                        {
                            if (iter.Value.FEmployTime <= 0)
                            {
                                roleIDList.Add(iter.Key);
                                raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).CusManager.CreFriCustomer(iter.Value);
                                break;
                            }
                        }
                    }

                    i++;
                    // True after the last friend has been tried without a spawn, which starts a
                    // new wait.
                    if(i>raltavioGameGlobal.Singleton.Friends.Count)
                    {
                        StartCoroutine(CreatFriCus());
                    }
                }

            }
            else        //重新计算时间
            {
                StartCoroutine(CreatFriCus());
            }
        }
        else        //重新计算时间
        {
            StartCoroutine(CreatFriCus());
        }
    }

    //重置生成人物 当好友离开餐厅
    public void ReSetPerson()
    {
        StartCoroutine(CreatFriCus());
    }
    public void RemoveRole(int id)
    {
        if (roleIDList.Contains(id))
        {
            roleIDList.Remove(id);
        }
        else
        {
            Debuger.LogError("要移除的id不在List里！！！！！！");
        }
    }
}
