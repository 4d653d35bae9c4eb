/*
 * Keeps the gift and sauce entries pushed by the server, keyed by friend role id in
 * SystemDataManager.m_GiftCPNetDataDic. Each entry is a positional array. Its EPieceGift fields
 * sit at their enum values, with froleName as a string and the rest as ints, and index 4 holds a
 * nested list of item rows read by ETempPieceGift. "onGiftList" inserts or overwrites every entry
 * without clearing the dictionary first, then caches the raw array under the onSauceList order.
 * "onGiftOne" handles a single entry and then passes it to CpGift if that view exists.
 */
using SimpleJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取礼品和酱料信息
/// </summary>
public class GiftCPNetDao : SuperDAO
{
    /// <summary>
    /// 状态
    /// </summary>
    private RequestState states;

    /// <summary>
    /// 请求的状态
    /// </summary>
    public RequestState state
    {
        get { return states; }
        set { states = value; }
    }

    /// <summary>
    /// 开始监听服务器向客户端推送数据
    /// </summary>
    public void On()
    {
        if (ServerConfig.pclient != null)
        {
            ServerConfig.pclient.on("onGiftList", delegate(JsonObject data)
            {
                UpdateAll(data);
            });
            ServerConfig.pclient.on("onGiftOne", delegate(JsonObject data)
            {
                UpdateOne(data);
            });
        }
    }

    public void UpdateAll(JsonObject data)
    {
        object info = null;
        if (data.TryGetValue("info", out info))
        {
            JsonArray ja = (JsonArray)info;
            for (int i = 0; i < ja.Count; i++)
            {
                JsonArray subJa = (JsonArray)ja[i];
                GiftCPNetData giftCPNetData = new GiftCPNetData();
                int friendId = 0;
                for (EPieceGift etype = EPieceGift.roleId; etype < EPieceGift.max; etype += 1)
                {
                    // froleName is stored as a string and every other field as a boxed int, so
                    // callers must cast the object from GetIntInfo to the right type.
                    if (etype == EPieceGift.froleName)
                    {
                        giftCPNetData.SetIntInfo(etype, Convert.ToString(subJa[etype.GetHashCode()]));
                    }
                    else
                    {
                        giftCPNetData.SetIntInfo(etype, Convert.ToInt32(subJa[etype.GetHashCode()]));
                    }
                    // The key is the froleId slot, not the roleId slot.
                    if (etype == EPieceGift.froleId)
                    {
                        friendId = Convert.ToInt32(subJa[etype.GetHashCode()]);
                    }
                }
                // InitTempInfo must come before the fill; two rows give a grid of 2 by
                // ETempPieceGift.max.
                JsonArray propTemp = (JsonArray)subJa[4];
                giftCPNetData.InitTempInfo(propTemp.Count);
                for (int j = 0; j < propTemp.Count; j++)
                {
                    for (ETempPieceGift etype2 = ETempPieceGift.id; etype2 < ETempPieceGift.max; etype2 += 1)
                    {
                        // Each row keeps its fields at their ETempPieceGift enum values.
                        JsonArray subTempJson = (JsonArray)propTemp[j];
                        giftCPNetData.SetIntTempInfo(j, etype2, Convert.ToInt32(subTempJson[etype2.GetHashCode()]));
                    }
                }
                // Nothing is removed here, so a friend missing from a later list keeps the old
                // entry.
                if (SystemDataManager.m_GiftCPNetDataDic.ContainsKey(friendId))
                {
                    SystemDataManager.m_GiftCPNetDataDic[friendId] = giftCPNetData;
                }
                else
                {
                    SystemDataManager.m_GiftCPNetDataDic.Add(friendId, giftCPNetData);
                }
            }
            // The whole raw array is cached for this order id.
            GameManager.singleton.AddCache(EJsonOrder.onSauceList.GetHashCode(), ja);
        }
        Debuger.Log("onSauceList->UpdateAll Success!!!" + data);
    }

    /// <summary>
    /// 单一个数据更新
    /// </summary>
    /// <param name="data"></param>
    public void UpdateOne(JsonObject data)
    {
        object info;
        if (data.TryGetValue("info", out info))
        {
            JsonArray ja = (JsonArray)info;
            GiftCPNetData giftCPNetData = new GiftCPNetData();
            int roleID = 0;
            for (EPieceGift etype = EPieceGift.roleId; etype < EPieceGift.max; etype += 1)
            {
                if (etype == EPieceGift.froleName)
                {
                    giftCPNetData.SetIntInfo(etype, Convert.ToString(ja[etype.GetHashCode()]));
                }
                else
                {
                    giftCPNetData.SetIntInfo(etype, Convert.ToInt32(ja[etype.GetHashCode()]));
                }

                if (etype == EPieceGift.froleId)
                {
                    roleID = Convert.ToInt32(ja[etype.GetHashCode()]);
                }
            }

            JsonArray propList= (JsonArray)ja[4];
            giftCPNetData.InitTempInfo(propList.Count);
            for (int j = 0; j < propList.Count; j++)
            {
                for (ETempPieceGift etype2 = ETempPieceGift.id; etype2 < ETempPieceGift.max; etype2 += 1)
                {
                    JsonArray subJson = (JsonArray)propList[j];
                    giftCPNetData.SetIntTempInfo(j, etype2, Convert.ToInt32(subJson[etype2.GetHashCode()]));
                }
            }
            // A new id is added even with an empty item list; only an existing entry can be
            // removed.
            if (SystemDataManager.m_GiftCPNetDataDic.ContainsKey(roleID))
            {

                // An empty item list removes the entry and no item is created for it.
                if (giftCPNetData.temp_giftCP.GetLength(0) <= 0)
                {
                    SystemDataManager.m_GiftCPNetDataDic.Remove(roleID);
                }
                else
                {
                    SystemDataManager.m_GiftCPNetDataDic[roleID] = giftCPNetData;
                }
            }
            else
            {
                SystemDataManager.m_GiftCPNetDataDic.Add(roleID, giftCPNetData);
            }
            // The item is built from the entry just read; an empty one takes the friend's card away.
            if (null != CpGift.instance)
                CpGift.instance.CreateItem(giftCPNetData);
        }
        else
        {
            Debuger.Log("onSauceList->UpdateOne Wrong!!!" + data);
        }
    }
}

/// <summary>
/// 礼品和酱料
/// </summary>
public class GiftCPNetData
{
    /// <summary>
    /// One boxed value per EPieceGift field, indexed by enum value.
    /// </summary>
    public object[] m_giftCP;
    /// <summary>
    /// This stays null until InitTempInfo runs, so getTempInfoCount and the row accessors throw
    /// before that.
    /// </summary>
    public int[,] temp_giftCP;

    public GiftCPNetData()
    {
        m_giftCP = new object[EPieceGift.max.GetHashCode()];
    }

    public object GetIntInfo(EPieceGift eInfo)
    {
        return m_giftCP[eInfo.GetHashCode()];
    }

    public void SetIntInfo(EPieceGift eInfo, object value)
    {
        m_giftCP[eInfo.GetHashCode()] = value;
    }

    /// <summary>
    /// Any earlier rows are replaced by a new zeroed grid.
    /// </summary>
    public void InitTempInfo(int count)
    {
        temp_giftCP = new int[count, ETempPieceGift.max.GetHashCode()];
    }

    public int getTempInfoCount()
    {
        return temp_giftCP.GetLength(0);
    }

    public int GetIntTempInfo(int index, ETempPieceGift eInfo)
    {
        return temp_giftCP[index, eInfo.GetHashCode()];
    }

    public void SetIntTempInfo(int index, ETempPieceGift eInfo, int value)
    {
        temp_giftCP[index, eInfo.GetHashCode()] = value;
    }
}
