using System.Collections.Generic;
using System.Text;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Sits on the decorate screen's Finish button and sends the edited layout of the restaurant on
/// show ("cs.handler.changeStr"): its tables and decorations as "templateId|x|y|direction" entries
/// joined by '@' (the restaurant's MapList form) and its kitchen, counter, floor, wall and other
/// fittings as template ids joined by '@' (its FacilitiesList form). The server charges what was
/// bought and pushes the restaurant's new lists; on success decorate mode ends. A bill above what the
/// player holds opens the money-not-enough window instead.
/// </summary>
public class DecorateToServer : INetWork
{
    /// <summary>
    /// True from sending until the reply, so a second press sends nothing.
    /// </summary>
    private bool isSending;

    /// <summary>
    /// Sends the layout. obj is the confirm window the press came from (null when nothing had to be
    /// paid); it is closed first.
    /// </summary>
    public void ToServer(GameObject obj)
    {
        if (isSending)
        {
            return;
        }
        if (obj != null && obj.activeSelf)
        {
            GUIManager.singleton.UISkip(obj);
        }
        DecorateFillGrid dfg = DecorateFillGrid.singleton;
        if (dfg == null || dfg.Item == null)
        {
            Debuger.LogError("装修界面没有初始化");
            return;
        }
        if (dfg.ms.countGold > dfg.Player.RoleGold || dfg.ms.countRMB > dfg.Player.RoleRMB)
        {
            GUIManager.singleton.UISkip(dfg.transform.parent.Find("MoneyNotEnough").gameObject);
            return;
        }
        JsonObject jo = new JsonObject();
        jo.Add("restID", dfg.Item.HostRestaurant.RestaurantID);
        jo.Add("mapList", MapListString(dfg.tempItemData));
        jo.Add("facilitiesList", FacilitiesListString(dfg.Item.FacilitiesListRawData, dfg.tempOtherItemData));
        isSending = true;
        GameManager.singleton.UploadData(RequestRoute.CHANGE_STR, jo, this);
    }

    /// <summary>
    /// "templateId|x|y|direction" per placed piece, joined by '@'; empty when nothing is placed.
    /// </summary>
    public static string MapListString(Dictionary<int, bgoFurnishingsData> InPieces)
    {
        StringBuilder sb = new StringBuilder();
        if (InPieces == null)
        {
            return string.Empty;
        }
        foreach (KeyValuePair<int, bgoFurnishingsData> kvp in InPieces)
        {
            if (sb.Length > 0)
            {
                sb.Append("@");
            }
            sb.Append(kvp.Value.TempID).Append("|").Append(kvp.Value.x).Append("|").Append(kvp.Value.y).Append("|").Append((int)kvp.Value.Direction);
        }
        return sb.ToString();
    }

    /// <summary>
    /// The restaurant's fittings in their old order, each replaced by the one now chosen for its
    /// type (the edited fittings are keyed by type); fittings of a type the old list lacked follow.
    /// </summary>
    public static string FacilitiesListString(int[] InOldList, Dictionary<int, bgoOtherData> InFittings)
    {
        List<int> ids = new List<int>();
        List<int> typesDone = new List<int>();
        if (InOldList != null)
        {
            foreach (int oldId in InOldList)
            {
                int type = FittingType(oldId);
                if (type != 0 && InFittings != null && InFittings.ContainsKey(type))
                {
                    ids.Add(InFittings[type].TempID);
                    if (!typesDone.Contains(type))
                    {
                        typesDone.Add(type);
                    }
                }
                else
                {
                    ids.Add(oldId);
                }
            }
        }
        if (InFittings != null)
        {
            foreach (KeyValuePair<int, bgoOtherData> kvp in InFittings)
            {
                if (!typesDone.Contains(kvp.Key))
                {
                    ids.Add(kvp.Value.TempID);
                }
            }
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < ids.Count; i++)
        {
            if (i > 0)
            {
                sb.Append("@");
            }
            sb.Append(ids[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// A fitting's type from its item's attribute row; 0 for an empty entry or an unknown item.
    /// </summary>
    private static int FittingType(int InTempId)
    {
        if (InTempId == 0)
        {
            return 0;
        }
        ItemData item = ItemDataManager.GetSinglenton().GetData(InTempId);
        if (item == null)
        {
            return 0;
        }
        TableData table = TableDataManager.GetSinglenton().GetData(item.AttributeId);
        return table == null ? 0 : table.TypeId;
    }

    public override void ReturnSuccess()
    {
        isSending = false;
        Debuger.Log("装修数据上传成功");
        if (DecorateFillGrid.singleton != null)
        {
            DecorateFillGrid.singleton.Finish();
        }
    }

    public override void ReturnFail()
    {
        isSending = false;
        MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "装修保存失败，请稍后再试！");
    }
}
