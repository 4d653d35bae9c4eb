/*
 * Shows the player's friends as a tickable list for deletion, ordered by closeness and then level,
 * and sends the ticked role IDs to the server. Each enable rebuilds the list from the global
 * friends dictionary. DeleteFriend records the chosen IDs in roleID before the upload, and
 * ReturnSuccess reads them to remove those friends from the dictionary and their items from the
 * grid. ReturnSuccess then sets isDeleted, so the LoadFriend pass it starts only repositions the
 * grid instead of rebuilding it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class DelFriend : INetWork
{
    public GameObject grid;
    List<int> roleID;
    /// <summary>
    /// True only between ReturnSuccess and the LoadFriend pass it starts; LoadFriend resets it.
    /// </summary>
    bool isDeleted = false;             //是否刚刚删除好友

    //使用List对好友操作排序
    List<raltavioGameObjectFriend> sortedList = new List<raltavioGameObjectFriend>();

    void Start()
    {
        // roleID exists only after Start, so DeleteFriend relies on Start having run.
        roleID = new List<int>();
    }
    void OnEnable()
    {
        StartCoroutine(LoadFriend());

    }


    /*
     * 加载好友界面
     */
    IEnumerator LoadFriend()
    {
        if (isDeleted == false)
        {
            //排序
            SortFriend();
            foreach (Transform t in grid.transform)
            {
                Destroy(t.gameObject);
            }

            if (sortedList.Count > 0)
            {
                GameObject friend = null;
                UnityEngine.Object friendItem = Resources.Load("Friend/delFriendItem");
                for (int i = 0; i < sortedList.Count; ++i)
                {
                    friend = Instantiate(friendItem) as GameObject;
                    friend.transform.parent = grid.transform;
                    friend.transform.localPosition = Vector3.zero;
                    friend.transform.localScale = Vector3.one;

                    // The item name is the role ID; DeleteFriend reads it back and ReturnSuccess
                    // finds items by it.
                    friend.name = sortedList[i].FRoleID.ToString();
                    friend.transform.FindChild("Name").GetComponent<UILabel>().text = sortedList[i].FRoleName;
                    friend.transform.FindChild("RestName").GetComponent<UILabel>().text = sortedList[i].FRestaurantName;
                    friend.transform.FindChild("CloseNum").GetComponent<UILabel>().text = sortedList[i].FCloseNum.ToString();
                    friend.transform.FindChild("Head").GetComponent<UISprite>().spriteName = PlayerHead.GetSlt().GetFHead(sortedList[i].FHeadID);

                    int star = sortedList[i].FLevelNum;
                    // Stars 1 to 5 are shown up to the level: level 3 shows stars 1–3 and hides
                    // 4–5, and a level above 5 shows all five.
                    for (int j = 1; j <= 5; ++j)
                    {
                        if (j <= star)
                        {
                            friend.transform.FindChild("Star").FindChild(j.ToString()).gameObject.SetActive(true);
                        }
                        else
                        {
                            friend.transform.FindChild("Star").FindChild(j.ToString()).gameObject.SetActive(false);
                        }
                    }
                }
                friendItem = null;
            }


        }
        isDeleted = false;
        // Destroy takes effect at the end of the frame, so waiting one frame lets the grid
        // reposition without the removed items.
        yield return null;
        grid.GetComponent<UIGrid>().repositionNow = true;
        grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }



    /// <summary>
    /// 删除好友
    /// </summary>
    /// <param name="view"></param>
    public void DeleteFriend(GameObject view)
    {
        StringBuilder idString = new StringBuilder();
        Transform tempTrans = view.transform;
        roleID.Clear();
        foreach (Transform t in tempTrans)
        {
            // Each child of view is a friend item; ticked ones add their name to both the comma
            // list and roleID.
            if (t.GetComponentInChildren<UIToggle>().value)
            {
                idString.Append(t.name + ",");
                roleID.Add(Convert.ToInt32(t.name));
            }
        }
        // With nothing ticked, no request is sent and roleID stays empty.
        if (idString.Length > 0)
        {
            SimpleJson.JsonObject friendID = new SimpleJson.JsonObject();
            // The trailing comma is dropped: "12,35," becomes "12,35".
            friendID.Add("fRoleList", idString.ToString().Remove(idString.Length - 1));
            GameManager.singleton.UploadData("fs.handler.deleteFriend", friendID, this);
            return;
        }
    }


    public override void ReturnSuccess()
    {
        for (int i = 0; i < roleID.Count; ++i)
        {
            raltavioGameGlobal.Singleton.Friends.Remove(roleID[i]);
            Destroy(grid.transform.FindChild(roleID[i].ToString()).gameObject);
        }
        isDeleted = true;

        StartCoroutine(LoadFriend());
    }

    public override void ReturnFail()
    {
        // The same message is shown for any failure, and the list is left as it was.
        MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "角色正在雇佣,不可以删除。");
    }

    //好友排序方法
    void SortFriend()
    {
        // Bubble sort, descending by FCloseNum with ties descending by FLevelNum; e.g. (close 5,
        // level 2), (5, 4), (7, 1) ends as (7, 1), (5, 4), (5, 2). Friends equal on both keys keep
        // dictionary order.
        sortedList.Clear();
        foreach (KeyValuePair<int, raltavioGameObjectFriend> item in raltavioGameGlobal.Singleton.Friends)
        {
            sortedList.Add(item.Value);
        }
        for (int i = 0; i < sortedList.Count; ++i)
        {
            for (int j = 0; j < sortedList.Count - 1 - i; ++j)
            {

                if (sortedList[j].FCloseNum < sortedList[j + 1].FCloseNum)
                {
                    raltavioGameObjectFriend temp = sortedList[j + 1];
                    sortedList[j + 1] = sortedList[j];
                    sortedList[j] = temp;
                }
                else if (sortedList[j].FCloseNum == sortedList[j + 1].FCloseNum)
                {
                    if (sortedList[j].FLevelNum < sortedList[j + 1].FLevelNum)
                    {
                        raltavioGameObjectFriend temp = sortedList[j + 1];
                        sortedList[j + 1] = sortedList[j];
                        sortedList[j] = temp;
                    }

                }
            }
        }
    }
}
