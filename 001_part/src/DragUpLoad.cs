using System.Collections.Generic;
using System.Text;
using SimpleJson;
using UnityEngine;

/// <summary>
/// 菜谱界面关闭时，向服务器上传拖动改变了的菜谱位置.
/// On the cookbook screen the recipes on the menu sit in the P1_Top grid, one cell per menu slot
/// (slot Direct at x = (Direct - 1) * cellWidth), and those off the menu in the P1_Down grid
/// (Direct 0). Dragging moves the cards; on close the slots the cards now show are compared with
/// the recipes' Direct, and only the changed ones are sent ("cs.handler.changeCookbookState") as
/// "cookbookID@direct" entries joined by '|'.
/// </summary>
public class DragUpLoad : INetWork
{
    /// <summary>
    /// The recipes sent and the slots they had before, so a refusal can put them back.
    /// </summary>
    private Dictionary<raltavioGameObjectCookbook, int> sentOld = new Dictionary<raltavioGameObjectCookbook, int>();

    public void UpLoadData()
    {
        CookBookRoot root = CookBookRoot.instance;
        if (root == null || root.dicGrids == null)
        {
            return;
        }
        raltavioGameObjectRestaurant restaurant = raltavioGameGlobal.Singleton.Player.GetRestaurantById(root.currentRestaurantID);
        if (restaurant == null)
        {
            return;
        }

        Dictionary<int, int> shown = new Dictionary<int, int>();
        UIGrid top = root.dicGrids.ContainsKey(root.P1_Top) ? root.dicGrids[root.P1_Top] : null;
        UIGrid down = root.dicGrids.ContainsKey(root.P1_Down) ? root.dicGrids[root.P1_Down] : null;
        if (top != null)
        {
            foreach (Transform card in top.transform)
            {
                int id;
                if (int.TryParse(card.name, out id))
                {
                    shown[id] = top.cellWidth > 0 ? Mathf.RoundToInt(card.localPosition.x / top.cellWidth) + 1 : 1;
                }
            }
        }
        if (down != null)
        {
            foreach (Transform card in down.transform)
            {
                int id;
                if (int.TryParse(card.name, out id))
                {
                    shown[id] = 0;
                }
            }
        }

        StringBuilder sb = new StringBuilder();
        sentOld.Clear();
        foreach (KeyValuePair<int, int> kvp in shown)
        {
            raltavioGameObjectCookbook cookbook;
            if (!restaurant.Cookbooks.TryGetValue(kvp.Key, out cookbook) || cookbook.Direct == kvp.Value)
            {
                continue;
            }
            if (sb.Length > 0)
            {
                sb.Append("|");
            }
            sb.Append(kvp.Key).Append("@").Append(kvp.Value);
            sentOld[cookbook] = cookbook.Direct;
            cookbook.SetDirect(kvp.Value);
        }
        if (sb.Length == 0)
        {
            return;
        }
        JsonObject jo = new JsonObject();
        jo.Add("restID", restaurant.RestaurantID);
        jo.Add("cookbookList", sb.ToString());
        GameManager.singleton.UploadData(RequestRoute.CHANGECOOKBOOKSTATE, jo, this);
    }

    public override void ReturnSuccess()
    {
        Debuger.Log("菜谱位置上传成功");
        sentOld.Clear();
    }

    public override void ReturnFail()
    {
        Debuger.LogError("菜谱位置上传失败");
        // The recipes go back to the slots they had, as the server still has them.
        foreach (KeyValuePair<raltavioGameObjectCookbook, int> kvp in sentOld)
        {
            kvp.Key.SetDirect(kvp.Value);
        }
        sentOld.Clear();
    }
}
