using System;
using SimpleJson;
using UnityEngine;

/// <summary>
/// The player's recipe pieces (ConstDaoValue.PieceDao), kept in SystemDataManager.m_PieceNetDataDic by pId (the
/// piece's item id, the friends page's card name):
/// "onPieceList" {"info": [[roleId, pId, cookId, num, star, reqNum, [[state, etime, froleId], ...]], ...]} (EPiece
/// order, then the help slots 1-3 in ETempPiece order) is every piece record, "onPieceOne" {"info": [...]} one of
/// them anew (a help asked or answered, pieces combined). The friends page, when open, shows them again.
/// </summary>
public class PieceDao : SuperDAO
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
            ServerConfig.pclient.on("onPieceList", delegate(JsonObject data)
            {
                Debuger.Log("onPieceList:" + data);
                UpdateAll(data);
            });
            ServerConfig.pclient.on("onPieceOne", delegate(JsonObject data)
            {
                Debuger.Log("onPieceOne:" + data);
                UpdateOne(data);
            });
        }
    }

    public void UpdateAll(JsonObject data)
    {
        object info;
        JsonArray ja = data.TryGetValue("info", out info) ? info as JsonArray : null;
        if (ja == null)
        {
            Debuger.LogError("onPieceList data wrong! data = " + data);
            return;
        }
        SystemDataManager.m_PieceNetDataDic.Clear();
        for (int i = 0; i < ja.Count; i++)
        {
            Keep(ja[i] as JsonArray);
        }
        if (Page() != null)
        {
            foreach (Transform card in Page().transform)
            {
                Refresh(card);
            }
        }
    }

    public void UpdateOne(JsonObject data)
    {
        object info;
        JsonArray row = data.TryGetValue("info", out info) ? info as JsonArray : null;
        if (!Keep(row))
        {
            Debuger.LogError("onPieceOne data wrong! data = " + data);
            return;
        }
        if (Page() != null)
        {
            Refresh(Page().transform.Find(Convert.ToString(row[(int)EPiece.pId])));
        }
    }

    static bool Keep(JsonArray row)
    {
        if (row == null || row.Count <= (int)EPiece.max)
        {
            return false;
        }
        SystemDataManager.m_PieceNetDataDic[Convert.ToInt32(row[(int)EPiece.pId])] = new PieceNetData(row, row[(int)EPiece.max] as JsonArray);
        return true;
    }

    static CookBookCpNew Page()
    {
        CookBookCpNew page = CookBookCpNew.instance;
        return page != null && page.gameObject.activeInHierarchy ? page : null;
    }

    /// <summary>A card's counts and its three help slots.</summary>
    static void Refresh(Transform card)
    {
        for (int slot = 1; slot <= 3; slot++)
        {
            CookBookCpNew.instance.UpdataCpMessege(card, slot);
        }
    }
}
