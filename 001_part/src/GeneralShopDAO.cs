/*
 * Tracks the general shop's visitors from server pushes. "onShopBegin" reads "shopList" into a
 * GeneralShopData, with one int per EGeneralShop slot, and stores it as
 * SystemDataManager.m_generalShop. In the "UI" scene it then asks the GeneralShop view to load the
 * shop owner. "onShopLeave" either tells that view the owner left or, outside the UI scene, clears
 * the ID1 slot of the stored data.
 */
using SimpleJson;
using System;
using UnityEngine;

/// <summary>
/// 杂货商店数据解析基类
/// </summary>
public class GeneralShopData
{
    /// <summary>
    /// One int per EGeneralShop slot, indexed by enum value.
    /// </summary>
    private int[] m_shopData = new int[EGeneralShop.Max.GetHashCode()];

    public GeneralShopData()
    {
        for (int i = 0; i < EGeneralShop.Max.GetHashCode(); i++)
        {
            m_shopData[i] = 0;
        }
    }

    public int GetIntInfo(EGeneralShop eInfo)
    {
        return m_shopData[eInfo.GetHashCode()];
    }

    public void SetIntInfo(EGeneralShop eInfo, int value)
    {
        m_shopData[eInfo.GetHashCode()] = value;
    }
}

/// <summary>
/// 获取杂货商店信息
/// </summary>
public class GeneralShopDAO : SuperDAO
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
            ServerConfig.pclient.on("onShopBegin", delegate(JsonObject data)
            {
                Debuger.Log("onShopBegin->" + data);
                UpdateAll(data);
            });

            ServerConfig.pclient.on("onShopLeave", delegate(JsonObject data)
            {
                Debuger.Log("onShopLeave->" + data);
                UpdateOne(data);
            });
        }
    }

    public void UpdateAll(JsonObject data)
    {
        object info = null;
        if (data.TryGetValue("shopList", out info))
        {
            JsonArray ja = (JsonArray)info;
            GeneralShopData generalShopList = new GeneralShopData();
            for (EGeneralShop etype = EGeneralShop.ID1; etype < EGeneralShop.Max; etype += 1)
            {
                // Short arrays are padded: if shopList holds two values, every slot from index 2
                // up is set to 0, and extra values past Max are ignored.
                if (etype.GetHashCode() < ja.Count)
                {
                    generalShopList.SetIntInfo(etype, Convert.ToInt32(ja[etype.GetHashCode()]));
                }
                else
                {
                    generalShopList.SetIntInfo(etype, 0);
                }
            }
            SystemDataManager.m_generalShop = generalShopList;
            if (Application.loadedLevelName.Equals("UI"))
            {
                // In the UI scene, GeneralShop.m_singleton must already be set, or this throws.
                GeneralShop.m_singleton.LoadShopOwner();
            }
        }
        else
        {
            Debuger.LogError("数据解析错误！ data = " + data);
        }
    }

    public void UpdateOne(JsonObject data)
    {
        // In the UI scene only the view is told; the stored ID1 is not cleared on this path.
        if (Application.loadedLevelName.Equals("UI"))
        {
            GeneralShop.m_singleton.ShopOwnerLeave();
        } 
        else
        {
            SystemDataManager.m_generalShop.SetIntInfo(EGeneralShop.ID1, 0);
        }
    }

    /// <summary>
    /// The Upload overloads send nothing; this one returns 0.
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
