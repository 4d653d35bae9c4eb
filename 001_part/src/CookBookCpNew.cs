/*
 * Drives a recipe-fragment panel and the tutorial hooks for the cookbook screens. CookBookCpNew
 * builds or reuses five recipe cards for the current restaurant. Each card shows owned versus
 * needed fragments, a star rating and three help slots. Each slot's button either asks friends for
 * help or combines the fragments. Clicks go to the server through GameManager.UploadData. The
 * isUpload flag blocks a second request until a ReturnSuccess or ReturnFail callback arrives, and
 * uploadState tells that callback which request it answers. CookBookGuide re-parents a pointing
 * hand onto a target control and returns 0 when it finds one, 1 when the screen is not ready and 2
 * when no target fits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;

/// <summary>
/// Receives server replies through the ReturnSuccess and ReturnFail overrides; card and slot
/// GameObjects carry their ids in their names, which every handler parses back with
/// Convert.ToInt32.
/// </summary>
public class CookBookCpNew : INetWork 
{
    /// <summary>
    /// Set to true just before each UploadData call and cleared in ReturnSuccess and the
    /// parameterless ReturnFail; while it is true, AssetForFriend and CpCombineUpLoad ignore
    /// clicks.
    /// </summary>
    private bool isUpload = false;
    /// <summary>
    /// Only the first Awake assigns it, so a later instance never replaces the first.
    /// </summary>
    public static CookBookCpNew instance;
    /// <summary>
    /// The help slot whose button was pressed; ReturnSuccess reads the sauce id from the name of
    /// its parent card.
    /// </summary>
    GameObject ClickGameObject = null;
    /// <summary>
    /// Shows how many help requests remain, computed as 5 minus the player's PieceCount.
    /// </summary>
    public UILabel uiLable1 = null;

    /// <summary>
    /// Cleared at the start of each InitCpData.
    /// </summary>
    public Dictionary<int, SauceNetData> cookBookCp = new Dictionary<int, SauceNetData>();
    /// <summary>
    /// A deferred LINQ query over items of ItemType 9, so it is evaluated again each time
    /// InitCpData enumerates it; an item's AttributeId links it to a piece record.
    /// </summary>
    IEnumerable<KeyValuePair<int, ItemData>> itemData;
    float time = 0;

    /// <summary>
    /// Remembers whether the outstanding request is Help or Combine so the callbacks can pick their
    /// message.
    /// </summary>
    UpLoadState uploadState = UpLoadState.Help;
    int nowResturent;
    /// <summary>
    /// Piece records of the current restaurant; InitCpData indexes them 0 to 4, so the list must
    /// hold at least five entries.
    /// </summary>
    List<PieceData> orderPiece;
    void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }

        // Builds the type-9 item filter once; it runs at enumeration, not here.
        itemData = ItemDataManager.GetSinglenton().GetItemData().Where(a => a.Value.ItemType == 9);
    }

    void OnEnable() 
    {
        // For example, a PieceCount of 2 displays "3".
        uiLable1.text = (5 - raltavioGameGlobal.Singleton.Player.PieceCount).ToString();
        nowResturent = raltavioGameGlobal.Singleton.Player.NowReataurantID;
        // Runs only when cards already exist from an earlier opening; the grid and scroll view are
        // reset before InitCpData, which finds existing cards by their local x position.
        if (this.transform.childCount > 0)
        {
            transform.GetComponent<GridLoop>().SortBasedOnScrollMovement();
            transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
        InitCpData(nowResturent);
    }

    /// <summary>
    /// Fills one card: it re-parents the card under this grid and names it after sauceID, so later
    /// handlers can recover the id from the name.
    /// </summary>
    public void CreateCookBookCP(GameObject item, int sauceID)
    {
        Transform kids = item.transform;
        kids.parent = transform;
        kids.localScale = Vector3.one;
        item.name = sauceID.ToString();
        // The sauce item's AttributeId is the piece record id; that record supplies NeedNum and
        // Star.
        int pieceId = ItemDataManager.GetSinglenton().GetData(sauceID).AttributeId;
        int totalPiece = PieceDataManager.GetSinglenton().GetData(pieceId).NeedNum;
        int myPieceCount = 0;
        // With no network record for this sauce, the owned count stays 0.
        if (SystemDataManager.m_PieceNetDataDic.ContainsKey(sauceID))
        {
            myPieceCount = SystemDataManager.m_PieceNetDataDic[sauceID].GetIntInfo(EPiece.num);
        }
        // Together with mycount this reads, for example, "3" and "/ 10".
        kids.Find("cp/count").GetComponent<UILabel>().text = "/ " + totalPiece;
        kids.Find("cp/mycount").GetComponent<UILabel>().text = myPieceCount.ToString();
        kids.Find("cp/cookbook").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(sauceID).Icon;
        kids.Find("cp/name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(sauceID).Name;

        #region 动态显示星星变化
        //根据星级动态显示星星
        Transform star = kids.Find("cp/Grid");

        // Shows the first Star children and hides the rest up to index 4, so Star must be from 0
        // to 5 and the grid needs at least five children.
        int totalStar = PieceDataManager.GetSinglenton().GetData(pieceId).Star;
        for (int i = 0; i < totalStar; i++)
        {
            star.GetChild(i).gameObject.SetActive(true);
        }
        for (int i = totalStar; i < 5; i++)
        {
            star.GetChild(i).gameObject.SetActive(false);
        }
        // Re-packs the grid after toggling so the active stars close the gaps.
        star.GetComponent<UIGrid>().Reposition();
        #endregion

        #region 碎片数据
        // The three help slots are children named "1", "2" and "3", and each gets the same counts.
        UpdataDown(sauceID, kids.Find("1"), pieceId, myPieceCount, totalPiece);
        UpdataDown(sauceID, kids.Find("2"), pieceId, myPieceCount, totalPiece);
        UpdataDown(sauceID, kids.Find("3"), pieceId, myPieceCount, totalPiece);
        #endregion
    }

    /// <summary>
    /// Refreshes the counts and one help slot of an existing card; o_id is the slot name, from 1 to
    /// 3. Icon, name and stars are left unchanged.
    /// </summary>
    public void UpdataCpMessege(Transform cpObj,int o_id)
    {
        if (null == cpObj)
        {
            return;
        }
        // The card name must be the numeric sauce id that CreateCookBookCP gave it.
        int sauceID = System.Convert.ToInt32(cpObj.name);
        int pieceId = ItemDataManager.GetSinglenton().GetData(sauceID).AttributeId;
        int totalPiece = PieceDataManager.GetSinglenton().GetData(pieceId).NeedNum;
        int myPieceCount = 0;
        if (SystemDataManager.m_PieceNetDataDic.ContainsKey(sauceID))
        {
            myPieceCount = SystemDataManager.m_PieceNetDataDic[sauceID].GetIntInfo(EPiece.num);
        }
        cpObj.Find("cp/count").GetComponent<UILabel>().text = "/ " + totalPiece;
        cpObj.Find("cp/mycount").GetComponent<UILabel>().text = myPieceCount.ToString();

        #region 碎片数据
        // If o_id names no slot, Find returns null and UpdataDown returns at once.
        UpdataDown(sauceID, cpObj.Find(o_id.ToString()), pieceId, myPieceCount, totalPiece);
        #endregion
    }

    /// <summary>
    /// Builds five cards on first use and reuses them later. A reused card is matched by local x
    /// equal to i * 180 (0, 180, 360, 540, 720), so for i = 2 it picks the child at x 360. An index
    /// with no matching child is left unchanged.
    /// </summary>
    private void InitCpData(int nowRest)
    {
        cookBookCp.Clear();
        orderPiece = PieceDataManager.GetSinglenton().GetAllListData(nowRest);
        GameObject item=null;
        for (int i = 0; i < 5; i++)
        {
            // The child count is checked on each pass. A grid that starts with three cards is
            // topped up to five at i = 0 and 1, and later indices switch to reuse.
            if (transform.childCount < 5)
            {
                item = Resources.Load("UI/CookBook/CookBookCPNew") as GameObject;
                item = Instantiate(item) as GameObject;
                // Takes the first type-9 item whose AttributeId equals this piece id;
                // FirstOrDefault yields 0 if none matches.
                CreateCookBookCP(item,
                    (itemData.Where(b => b.Value.AttributeId == orderPiece[i].Id)
                    .Select(a => a.Value.ID)
                    .FirstOrDefault())
                    );
            }
            else
            {
                for (int j = 0; j < 5; j++)
                {
                    item = transform.GetChild(j).gameObject;
                    if (item.transform.localPosition.x == i * 180)
                    {
                        CreateCookBookCP(item,
                            (itemData.Where(b => b.Value.AttributeId == orderPiece[i].Id)
                            .Select(a => a.Value.ID)
                            .FirstOrDefault())
                            );
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends a help request for one slot. The server gets pieceId from the parent card name and oId
    /// from the slot name.
    /// </summary>
    public void AssetForFriend(GameObject item)
    {
        if (!isUpload)
        {
            ClickGameObject = item;
            // The message says today's help requests are used up and that giving recipe fragments
            // to friends adds more.
            if ((5 - raltavioGameGlobal.Singleton.Player.PieceCount) <= 0)
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "今日求助次数已用完，向好友赠送菜谱残片可以增加求助次数！");
                return;
            }
            if (raltavioGameGlobal.Singleton.Friends.Count <= 0)
            {
                // The message says the player has no friends and must add some before asking for
                // help.
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "你还没有好友，添加了好友才能求助！");
                return;
            }

            uploadState = UpLoadState.Help;
            JsonObject jsonData = new JsonObject();
            jsonData.Add("pieceId", System.Convert.ToInt32(item.transform.parent.name));
            jsonData.Add("oId",System.Convert.ToInt32(item.transform.name));
            // Set before the upload so repeated clicks are dropped until a callback arrives.
            isUpload = true;
            GameManager.singleton.UploadData("cs.handler.cookpieceOrder", jsonData, this);
        }
    }

    /// <summary>
    /// Performs no count check of its own; UpdataDown wires this handler only when enough fragments
    /// are owned and the recipe is not yet in the restaurant.
    /// </summary>
    public void CpCombineUpLoad(GameObject item)
    {
        if (!isUpload)
        {
            uploadState = UpLoadState.Combine;
            ClickGameObject = item;
            int id = System.Convert.ToInt32(item.transform.parent.name);
            JsonObject jsonData = new JsonObject();
            // pId is the sauce id taken from the clicked slot's parent card.
            jsonData.Add("pId", id);

            isUpload = true;
            GameManager.singleton.UploadData("cs.handler.composeCookbook", jsonData, this);
        }
    }

    public override void ReturnFail(JsonObject data)
    {
        // This overload only logs; unlike the parameterless one, it leaves isUpload set and shows
        // no message.
        Debuger.Log("error");
    }

    /// <summary>
    /// 当前餐厅是否尚未拥有此菜谱
    /// </summary>
    private bool IsContainCp(int attributeID)
    {
        // Maps each cookbook the restaurant owns to its AttributeId through DanTengDeSelect and
        // returns true when attributeID is absent.
        int nowResturent = raltavioGameGlobal.Singleton.Player.NowReataurantID;
        return !raltavioGameGlobal.Singleton.Player.GetRestaurantById(nowResturent)
            .Cookbooks.Select(DanTengDeSelect)
            .Contains(attributeID);
    }

    private int DanTengDeSelect(KeyValuePair<int, raltavioGameObjectCookbook> cookBookNetData)
    {
        // Converts a cookbook entry's item id key into an AttributeId so it can be compared with
        // piece ids.
        return ItemDataManager.GetSinglenton().GetData(cookBookNetData.Key).AttributeId;
    }

    IEnumerator Waitting(Transform cpObj, int time)
    {
        UILabel label = cpObj.Find("helping/time").GetComponent<UILabel>();
        // Decrements before formatting, so a start of 3725 first shows 3724 as 01:02:04 (3724/3600
        // = 1, 124/60 = 2, 124%60 = 4), then ticks once a second until it reaches zero.
        while (time-- > 0)
        {
            label.text = (time / 3600).ToString().PadLeft(2, '0') + ":" + (time % 3600 / 60).ToString().PadLeft(2, '0') + ":" + (time % 3600 % 60).ToString().PadLeft(2, '0');
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Sets one help slot from its state. State 0 offers help or combine. State 1 shows a running
    /// countdown. State 2 shows the friend who helped, then offers help or combine.
    /// </summary>
    void UpdataDown(int p_id, Transform tran, int attributeID, int mycount, int needNum)
    {
        if (null == tran)
        {
            return;
        }
        // The slot name is 1-based; i is the 0-based index into the piece's temporary slot data.
        int i = System.Convert.ToInt32(tran.name) - 1;

        int id = 0;
        // Without a network record the state stays 0, which is why cases 1 and 2 can index the
        // dictionary directly.
        if (SystemDataManager.m_PieceNetDataDic.ContainsKey(p_id))
        {
            id = SystemDataManager.m_PieceNetDataDic[p_id].GetIntTempInfo(i, ETempPiece.state);
        }

        // When the recipe is not yet owned, the needed count is shown; when it is owned, the "my"
        // marker replaces the count.
        if (IsContainCp(attributeID))
        {
            tran.parent.Find("cp/my").gameObject.SetActive(false);
            tran.parent.Find("cp/count").gameObject.SetActive(true);
            tran.parent.Find("cp/mycount").GetComponent<UILabel>().text = mycount.ToString();
        }
        else
        {
            tran.parent.Find("cp/my").gameObject.SetActive(true);
            tran.parent.Find("cp/count").gameObject.SetActive(false);
            tran.parent.Find("cp/mycount").GetComponent<UILabel>().text = mycount.ToString();
        }

        // Any other state value leaves the slot as it is, apart from the labels set above.
        switch (id)
        {
            case 0:
                #region 请求菜谱
                tran.Find("head").gameObject.SetActive(false);
                tran.Find("name").gameObject.SetActive(false);
                tran.Find("bg").gameObject.SetActive(false);
                // With enough fragments for an unowned recipe, only slot 1 (i = 0) stays visible
                // and becomes the combine button; slots 2 and 3 are hidden.
                if (mycount >= needNum && IsContainCp(attributeID))
                {
                    if (i > 0)
                    {
                        tran.gameObject.SetActive(false);
                        return;
                    }
                    tran.Find("down").gameObject.SetActive(true);
                    tran.Find("down/Label").GetComponent<UILabel>().text = "合成";
                    // NGUI calls the method by name with the slot GameObject as its argument, and
                    // that method reads the ids from the slot's names.
                    EventDelegate eventDelegate = new EventDelegate(this, "CpCombineUpLoad");
                    eventDelegate.parameters[0] = new EventDelegate.Parameter(tran.gameObject);
                    // Clearing before adding keeps repeated refreshes from stacking several
                    // handlers on one button.
                    tran.Find("down").GetComponent<UIButton>().onClick.RemoveAll(p => { return true; });
                    tran.Find("down").GetComponent<UIButton>().onClick.Add(eventDelegate);
                }
                else
                {
                    // Re-activates the slot, since an earlier refresh may have hidden it in the
                    // combine case.
                    tran.gameObject.SetActive(true);
                    tran.Find("down").gameObject.SetActive(true);
                    tran.Find("helping").gameObject.SetActive(false);
                    tran.Find("down/Label").GetComponent<UILabel>().text = "求助";
                    EventDelegate eventDelegate = new EventDelegate(this, "AssetForFriend");
                    eventDelegate.parameters[0] = new EventDelegate.Parameter(tran.gameObject);
                    tran.Find("down").GetComponent<UIButton>().onClick.RemoveAll(p => { return true; });
                    tran.Find("down").GetComponent<UIButton>().onClick.Add(eventDelegate);
                }
                #endregion
                break;
            case 1:
                // The remaining seconds are end time minus now; for example, an etime of 1000 and
                // a now of 400 hand 600 seconds to CpTime.
                int lastTime = SystemDataManager.m_PieceNetDataDic[p_id].GetIntTempInfo(i, ETempPiece.etime);
                lastTime -= TimeManager.singlenton.NowRealSeconds();
                tran.Find("down").gameObject.SetActive(false);
                tran.Find("head").gameObject.SetActive(false);
                tran.Find("name").gameObject.SetActive(false);
                tran.Find("bg").gameObject.SetActive(false);
                tran.Find("helping").gameObject.SetActive(true);
                tran.GetComponent<CpTime>().TimeStart(lastTime);
                // Removes the button's handlers while the request is pending.
                tran.Find("down").GetComponent<UIButton>().onClick.RemoveAll((EventDelegate p) => { return true; });
                break;
            case 2:
                tran.Find("head").gameObject.SetActive(true);
                tran.Find("name").gameObject.SetActive(true);
                tran.Find("bg").gameObject.SetActive(true);
                // The friend's role id indexes the player's friend list, so that friend must be
                // present there.
                int roleId = SystemDataManager.m_PieceNetDataDic[p_id].GetIntTempInfo(i, ETempPiece.froleId);
                int head = raltavioGameGlobal.Singleton.Friends[roleId].FHeadID;
                tran.Find("head").GetComponent<UISprite>().spriteName = PlayerHead.GetSlt().GetFHead(head);
                tran.Find("name").GetComponent<UILabel>().text = raltavioGameGlobal.Singleton.Friends[roleId].FRoleName;

                // Same split as state 0, except that the friend portrait is also hidden when the
                // combine button takes over.
                if (mycount >= needNum && IsContainCp(attributeID))
                {
                    if (i > 0)
                    {
                        tran.gameObject.SetActive(false);
                        return;
                    }
                    tran.Find("down").gameObject.SetActive(true);
                    tran.Find("head").gameObject.SetActive(false);
                    tran.Find("name").gameObject.SetActive(false);
                    tran.Find("bg").gameObject.SetActive(false);
                    tran.Find("down/Label").GetComponent<UILabel>().text = "合成";
                    EventDelegate eventDelegate = new EventDelegate(this, "CpCombineUpLoad");
                    eventDelegate.parameters[0] = new EventDelegate.Parameter(tran.gameObject);
                    tran.Find("down").GetComponent<UIButton>().onClick.RemoveAll(p => { return true; });
                    tran.Find("down").GetComponent<UIButton>().onClick.Add(eventDelegate);
                }
                else
                {
                    tran.gameObject.SetActive(true);
                    tran.Find("down").gameObject.SetActive(true);
                    tran.Find("helping").gameObject.SetActive(false);
                    tran.Find("down/Label").GetComponent<UILabel>().text = "求助";
                    EventDelegate eventDelegate = new EventDelegate(this, "AssetForFriend");
                    eventDelegate.parameters[0] = new EventDelegate.Parameter(tran.gameObject);
                    tran.Find("down").GetComponent<UIButton>().onClick.RemoveAll(p => { return true; });
                    tran.Find("down").GetComponent<UIButton>().onClick.Add(eventDelegate);
                }
                break;
        }
    }

    /// <summary>
    /// Clears the busy flag and checks that the clicked card's sauce id still has a network record.
    /// Only a combine request gets a message: the new recipe is ready to view. A successful help
    /// request shows nothing.
    /// </summary>
    public override void ReturnSuccess(JsonObject data)
    {
        isUpload = false;
        #region 更新数据
        int pieceID = System.Convert.ToInt32(ClickGameObject.transform.parent.name);
        if (!SystemDataManager.m_PieceNetDataDic.ContainsKey(pieceID))
        {
            // Returns here without a message, but isUpload has already been cleared.
            Debuger.LogError("SystemDataManager.m_PieceNetDataDic is not contain key" + pieceID);
            return;
        }
        if (uploadState == UpLoadState.Combine)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "新菜谱已经合成好了 快去看看吧");
        }
        #endregion
    }

    /// <summary>
    /// Clears the busy flag and reports "combine failed, unknown reason" or "help request failed",
    /// depending on uploadState.
    /// </summary>
    public override void ReturnFail()
    {
        isUpload = false;
        #region 更新数据
        if (uploadState == UpLoadState.Combine)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "合成失败未知原因");
        }
        else
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "求助失败");
        }
        #endregion
    }
}

/// <summary>
/// Each hook re-parents the hand under a target, zeroes its local position, resets its scale to one
/// and hands it to GUIManager.UISkip.
/// </summary>
public class CookBookGuide : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake assigns it.
    /// </summary>
    public static CookBookGuide instacne;

    /// <summary>
    /// A fixed target used only by CookBookDragGuid.
    /// </summary>
    public Transform achor;
    void Awake()
    {
        if (null == instacne)
        {
            instacne = this;
        }
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// 引导注入点四 
    /// </summary>
    public int BuyCookBookGuide(GameObject hand)
    {
        // Returns 1 until the P2 down grid has been built.
        if (null == CookBookRoot.instance || !CookBookRoot.instance.P2_downCreateComplete)
        {
            return 1;
        }

        int nowResturent = raltavioGameGlobal.Singleton.Player.NowReataurantID;

        Transform table = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P2_Down].transform;
        int i = 0;
        // Finds the first card whose name is not among the restaurant's developable cookbook ids;
        // i counts cards from 1.
        foreach (Transform kids in table)
        {
            i++;
            if (!raltavioGameGlobal.Singleton.Player.GetRestaurantById(nowResturent).CanCookbookDevelop
                .Select(a => a.CookbookID.ToString())
                .Contains(kids.name))
            {
                // The panel moves left by the amount the clip offset moves right, which scrolls
                // the content. For the third card with a cellWidth of 200, temp is 400, the panel
                // goes to x -350 and the clip offset to 400.
                float temp = ((float)(i - 1) * table.GetComponent<UIGrid>().cellWidth);
                table.parent.localPosition = new Vector3(50f - temp, -145f, 0f);
                table.parent.GetComponent<UIPanel>().clipOffset = new Vector2(temp, 0);
                hand.transform.parent = kids.transform.FindChild("down");
                hand.transform.localPosition = Vector3.zero;

                hand.transform.localScale = Vector3.one;
                GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
                return 0;
            }
        }
        // Returns 2 when the grid is empty or every card is already developable.
        return 2;
    }

    /// <summary>
    /// 引导注入点四 
    /// </summary>
    public int CookBookDevelopGuid(GameObject hand)
    {
        // Returns 1 until the P2 down grid has been built.
        if (null == CookBookRoot.instance || !CookBookRoot.instance.P2_downCreateComplete)
        {
            return 1;
        }
        Transform table = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P2_Down].transform;
        // Points at the first card only, after resetting the scroll to its start position.
        foreach (Transform kids in table)
        {
            float temp = table.GetComponent<UIGrid>().cellWidth;
            table.parent.localPosition = new Vector3(50f, -145f, 0f);
            table.parent.GetComponent<UIPanel>().clipOffset = new Vector2(-4, 0);
            hand.transform.parent = kids.transform.FindChild("down");
            hand.transform.localPosition = Vector3.zero;

            hand.transform.localScale = Vector3.one;
            GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
            return 0;
        }
        return 2;
    }

    /// <summary>
    /// 引导注入点五
    /// </summary>
    public int FindKitchnerBtn(GameObject hand)
    {
        // Returns 1 while the development window is missing or inactive, and 2 when its kitchener
        // button is hidden.
        if (null != CookDevelopment.instance)
        {
            if (CookDevelopment.instance.gameObject.activeInHierarchy)
            {
                Transform table = CookDevelopment.instance.uiEvents["kitchenerInfo"].Find("kitchener");
                if (!table.gameObject.activeInHierarchy)
                {
                    return 2;
                }
                hand.transform.parent = table;
                hand.transform.localPosition = Vector3.zero;

                hand.transform.localScale = Vector3.one;
                GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
                return 0;
            }
            else
            {
                return 1;
            }
        }
        return 1;
    }

    /// <summary>
    /// 引导注入点五
    /// </summary>
    public int FindKitchnerBtn2(GameObject hand)
    {
        // Same checks as FindKitchnerBtn, applied to the strengthen window.
        if (null != CookStrengthen.instance)
        {
            if (CookStrengthen.instance.gameObject.activeInHierarchy)
            {
                Transform table = CookStrengthen.instance.uiEvents["kitchenerInfo"].Find("kitchener");
                if (!table.gameObject.activeInHierarchy)
                {
                    return 2;
                }
                hand.transform.parent = table;
                hand.transform.localPosition = Vector3.zero;

                hand.transform.localScale = Vector3.one;
                GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
                return 0;
            }
            else
            {
                return 1;
            }
        }
        return 1;
    }

    /// <summary>
    /// 引导注入点六
    /// </summary>
    public int CookBookKitchenerGuid(GameObject hand)
    {
        // Returns 1 until the P2 down grid has been built.
        if (null == CookBookRoot.instance || !CookBookRoot.instance.P2_downCreateComplete)
        {
            return 1;
        }
        Transform table = null;
        // Uses the d_Kitchener grid when it is active and otherwise falls back to q_Kitchener; the
        // hand goes on the first card's Click child.
        if (CookBookRoot.instance.dicGrids[CookBookRoot.instance.d_Kitchener].gameObject.activeInHierarchy)
        {
            table = CookBookRoot.instance.dicGrids[CookBookRoot.instance.d_Kitchener].transform;
        }
        else
        {
            table = CookBookRoot.instance.dicGrids[CookBookRoot.instance.q_Kitchener].transform;
        }
        foreach (Transform kids in table)
        {
            hand.transform.parent = kids.transform.Find("Click");
            hand.transform.localPosition = Vector3.zero;

            hand.transform.localScale = Vector3.one;
            GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
            return 0;
        }
        return 2;
    }

    /// <summary>
    /// 引导注入点七
    /// </summary>
    public int CookBookQuikCompleteGuid(GameObject hand)
    {
        if (null == CookBookRoot.instance || !CookBookRoot.instance.P2_downCreateComplete)
        {
            return 1;
        }
        // The right event takes precedence when both are active.
        if (CookBookRoot.instance.EventRight.activeSelf)
        {
            hand.transform.parent = CookBookRoot.instance.EventRight.transform.FindChild("SpriteClick");
            hand.transform.localPosition = Vector3.zero;

            hand.transform.localScale = Vector3.one;
            GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
            return 0;
        }
        else if (CookBookRoot.instance.EventLeft.activeSelf)
        {
            hand.transform.parent = CookBookRoot.instance.EventLeft.transform.FindChild("SpriteClick");
            hand.transform.localPosition = Vector3.zero;

            hand.transform.localScale = Vector3.one;
            GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
            return 0;
        }
        return 2;
    }

    /// <summary>
    /// 引导注入点八
    /// </summary>
    public int CookBookStrengthGuid(GameObject hand)
    {
        // Requires both P1 grids to be built.
        if (null == CookBookRoot.instance || !CookBookRoot.instance.P1_topCreateComplete || !CookBookRoot.instance.P1_downCreateComplete)
        {
            return 1;
        }
        Transform table = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P1_Top].transform;
        Transform minTrans = null;
        // Seeking the leftmost card from 100000 means any card at or beyond that x is never
        // chosen.
        float min = 100000f;
        for (int i = 0; i < table.childCount; i++)
        {
            if (table.GetChild(i).localPosition.x < min)
            {
                minTrans = table.GetChild(i);
                min = table.GetChild(i).localPosition.x;
            }
        }
        if (null != minTrans)
        {
            // Scrolls only in two cases. If the leftmost card is at least five cells in (a min of
            // 600 with a cellWidth of 120 gives 5), it jumps to a fixed offset. At x 0 it resets;
            // otherwise the scroll stays as it is.
            if ((min / (float)CookBookRoot.instance.dicGrids[CookBookRoot.instance.P1_Top].cellWidth) >= 5)
            {
                table.parent.localPosition = new Vector3(-76f, 100f, 0f);
                table.parent.GetComponent<UIPanel>().clipOffset = new Vector2(116, 0);
            }
            else if (0 == min)
            {
                table.parent.localPosition = new Vector3(40f, 100f, 0f);
                table.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
            }
            hand.transform.parent = minTrans;
            hand.transform.localPosition = Vector3.zero;


            hand.transform.localScale = Vector3.one;
            GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
            return 0;
        }

        return 2;
    }

    /// <summary>
    /// 引导注入点八
    /// </summary>
    public int CookBookDragGuid(GameObject hand)
    {
        // Requires both P1 grids to be built.
        if (null == CookBookRoot.instance || !CookBookRoot.instance.P1_topCreateComplete || !CookBookRoot.instance.P1_downCreateComplete)
        {
            return 1;
        }
        Transform table = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P1_Down].transform;

        foreach (Transform kids in table)
        {
            Vector3 temp = kids.localPosition;
            // Succeeds only when some card sits at x 0, and then points at the fixed achor rather
            // than at that card.
            if (temp.x == 0)
            {
                hand.transform.parent = achor;
                hand.transform.localPosition = Vector3.zero;

                hand.transform.localScale = Vector3.one;
                GUIManager.singleton.UISkip(hand.gameObject, false, false, false);
                return 0;
            }
        }
        return 2;
    }

}
