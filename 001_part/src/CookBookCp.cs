/*
 * Drives the recipe-fragment panel: it reads every sauce entry whose item type is 9, keeps those
 * whose star rating falls in a chosen tier, sorts them by star and spawns one card prefab per
 * entry into this object's grid. Picking a tier clears the panel and fills up to four single
 * fragment units into the top slots keng_1 to keng_4, leaving any overflow in the grid. The start
 * button uploads the filled slots as a createCookbook request, and each card's down button uploads
 * a joinCookbook request for that card. ClearCp must run before FilterData, since FilterData
 * counts down from the sum and slot dictionary that ClearCp resets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Text;
using SimpleJson;
/// <summary>
/// 食谱残谱
/// </summary>
public class CookBookCp : INetWork
{
    /// <summary>
    /// Values 1 to 3 pick a star range through GetNeedLevel; All skips the star check. The numeric
    /// value is sent as createID.
    /// </summary>
    public enum CpType
    {
        Primary = 1,    //初级残谱
        Middle = 2,    //中级残谱
        High = 3,    //高级残谱
        All = 4     //完整食谱
    }
    public static CookBookCp instance;
    /// <summary>
    /// 食谱残谱
    /// </summary>
    public Dictionary<int, SauceNetData> cookBookCp = new Dictionary<int, SauceNetData>();
    /// <summary>
    /// 残谱分级排序
    /// </summary>
    IEnumerable<KeyValuePair<int, SauceNetData>> orderCookBookCp;
    /// <summary>
    /// 工作台道具容器
    /// </summary>
    public Transform top;
    /// <summary>
    /// 自动添加按钮
    /// </summary>
    public Transform add;
    /// <summary>
    /// 残谱筛选器
    /// </summary>
    public Transform select;
    /// <summary>
    /// 开始按钮
    /// </summary>
    public Transform StartTran;
    /// <summary>
    /// Current tier; its int value is uploaded as createID by CpCustomUpLoad.
    /// </summary>
    public CpType cpLevel;
    /// <summary>
    /// 合成需求之篮子类型
    /// </summary>
    int sauceType = 9;
    /// <summary>
    /// 临时食谱道具字典
    /// </summary>
    public Dictionary<int, int> tempSauceNetData = new Dictionary<int, int>();
    /// <summary>
    /// 4
    /// </summary>
    int allCp = 4;
    /// <summary>
    /// 当前可以制作残谱数 
    /// </summary>
    int sum = 4;
    /// <summary>
    /// 定制合成残谱
    /// </summary>
    public int createCpID;
    // Use this for initialization
    void Awake()
    {
        // Only the first Awake claims instance; CpCustomUpLoad reads the tier and slots through
        // it.
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        // Shows every fragment with its card collider off. OnEnable runs before Start, so on the
        // first enable ClearUpCp finds orderCookBookCp still null and stops after clearing; this
        // is where the list is first built.
        cpLevel = CpType.All;
        FilterCp(cpLevel);
        if (orderCookBookCp == null)
        {
            return;
        }
        foreach (var item in orderCookBookCp)
        {
            CreateCookBookCP(item.Value.GetIntInfo(ESauce.sauceID), item.Value.GetIntInfo(ESauce.sauceNum), this.transform, false);
        }
    }
    /// <summary>
    /// 创建残谱道具
    /// </summary>
    /// <param name="sauceID">残谱ID</param>
    /// <param name="mycount">残谱数量</param>
    /// <param name="parent">残谱道具位置</param>
    /// <param name="show">是否显示筹码框</param>
    public void CreateCookBookCP(int sauceID, int mycount, Transform parent, bool show)
    {
        // The lookup comes before the count check, so sauceID must be a key of m_SauceDic even
        // when mycount is zero; cards with no units are not spawned.
        SauceNetData sauceData = SystemDataManager.m_SauceDic[sauceID];
        if (mycount <= 0)
        {
            return;
        }
        GameObject cookBookCp = Resources.Load("UI/CookBook/CookBookCP") as GameObject;
        cookBookCp = Instantiate(cookBookCp) as GameObject;
        cookBookCp.transform.parent = parent;
        cookBookCp.transform.localScale = Vector3.one;
        cookBookCp.transform.localPosition = Vector3.zero;
        // CpCombineUpLoad parses this name back to an int, and Waitting compares it with the
        // reply's pieceID.
        cookBookCp.name = sauceData.GetIntInfo(ESauce.sauceID).ToString();

        // Children 1 and 2 carry two copies of the same labels; only child 2's collider follows
        // show.
        Transform sprBg = cookBookCp.transform.GetChild(1);
        Transform boxBg = cookBookCp.transform.GetChild(2);

        if (show)
        {
            boxBg.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            boxBg.GetComponent<BoxCollider>().enabled = false;
        }
        sprBg.Find("mycount").GetComponent<UILabel>().text = mycount.ToString();
        boxBg.Find("mycount").GetComponent<UILabel>().text = mycount.ToString();

        ItemData item = ItemDataManager.GetSinglenton().GetData(sauceData.GetIntInfo(ESauce.sauceID));
        int pieceid = item.AttributeId;
        // NeedNum is how many units the fragment's piece requires; owning at least that many can
        // offer the down button.
        int needSauceNum = PieceDataManager.GetSinglenton().GetData(pieceid).NeedNum;
        if (mycount >= needSauceNum)
        {
            // DanTengDeSelect maps every cookbook entry to its item's AttributeId, so the button
            // appears only when this pieceid is not among them. With NeedNum 5 and mycount 6 the
            // button shows unless some cookbook key's item already has this pieceid.
            if (!CookBookNetDataManager.GetSinglenton().GetAllData().Select(DanTengDeSelect).Contains(pieceid))
            {
                Transform down = cookBookCp.transform.Find("down");
                down.gameObject.SetActive(true);
                // The card object itself is the parameter, so the click hands CpCombineUpLoad the
                // card whose name holds the sauce id.
                EventDelegate evdelegate = new EventDelegate(this, "CpCombineUpLoad");
                evdelegate.parameters[0] = new EventDelegate.Parameter(cookBookCp);
                down.GetComponent<UIButton>().onClick.Add(evdelegate);
            }
        }

        int star = PieceDataManager.GetSinglenton().GetData(pieceid).Star;
        sprBg.Find("count").GetComponent<UILabel>().text = needSauceNum.ToString();
        boxBg.Find("count").GetComponent<UILabel>().text = needSauceNum.ToString();
        sprBg.Find("name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(sauceData.GetIntInfo(ESauce.sauceID)).Name.ToString();
        boxBg.Find("name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(sauceData.GetIntInfo(ESauce.sauceID)).Name.ToString();
        // Star sprites are named xj_ plus the star number, e.g. xj_3 for three stars.
        sprBg.Find("starcount").GetComponent<UISprite>().spriteName = "xj_" + star;
        boxBg.Find("starcount").GetComponent<UISprite>().spriteName = "xj_" + star;
    }
    /// <summary>
    /// 开始合成残谱道具
    /// </summary>
    public void Start_CookBookCp()
    {
        // Does nothing when fewer than four units are slotted; see CpCustomUpLoad.
        CpCustomUpLoad();
    }
    #region 残谱自动合成相关
    /// <summary>
    /// 清空定制残谱合成区所有道具
    /// </summary>
    void ClearCp()
    {
        // Resets the state FilterData depends on: the empty slot dictionary here and sum back to
        // allCp below.
        tempSauceNetData.Clear();
        // Destroy is deferred to the end of the frame, so these cards stay in the hierarchy until
        // then.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        // Each slot holds at most the one card FilterData placed there, so only child 0 is
        // removed.
        foreach (Transform item in top)
        {
            if (item.childCount > 0)
            {
                Destroy(item.GetChild(0).gameObject);
            }
        }
        transform.parent.GetComponent<UIScrollView>().ResetPosition();
        transform.GetComponent<UIGrid>().repositionNow = true;

        sum = allCp;
        add.Find("Label").GetComponent<UISprite>().spriteName = "ctcd_zidongtianjia";
    }
    /// <summary>
    /// 就按钮按下 筛选一级残谱
    /// </summary>
    public void CookBookCP_Primary()
    {
        // orderCookBookCp stays null only until the first FilterCp call.
        if (orderCookBookCp == null)
        {
            Debuger.LogError("orderCookBookCp is null");
            return;
        }
        // ClearCp must run before FilterData so the count-down starts at allCp with no slots
        // filled; ClearCp leaves cpLevel alone, so setting it first makes no difference.
        cpLevel = CpType.Primary;
        ClearCp();
        FilterCp(cpLevel);
        FilterData();
        select.gameObject.SetActive(false);
        transform.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// 就按钮按下 筛选二级残谱
    /// </summary>
    public void CookBookCP_Middle()
    {
        if (orderCookBookCp == null)
        {
            Debuger.LogError("orderCookBookCp is null");
            return;
        }
        ClearCp();
        cpLevel = CpType.Middle;
        FilterCp(cpLevel);
        FilterData();
        select.gameObject.SetActive(false);
        transform.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// 就按钮按下 筛选三级残谱
    /// </summary>
    public void CookBookCP_High()
    {
        if (orderCookBookCp == null)
        {
            Debuger.LogError("orderCookBookCp is null");
            return;
        }
        ClearCp();
        cpLevel = CpType.High;
        FilterCp(cpLevel);
        FilterData();
        select.gameObject.SetActive(false);
        transform.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// 筛选需求之篮子类型
    /// </summary>
    /// <param name="type"></param>
    public void FilterCp(CpType type)
    {
        // Rebuilds cookBookCp from scratch on each call; keys stay those of m_SauceDic.
        cookBookCp.Clear();
        orderCookBookCp = null;
        foreach (var item in SystemDataManager.m_SauceDic)
        {
            int k = item.Value.GetIntInfo(ESauce.sauceID);
            if (ItemDataManager.GetSinglenton().GetData(k).ItemType == sauceType)
            {
                if (type == CpType.All)
                {
                    cookBookCp.Add(item.Key, item.Value);
                }
                else
                {
                    int star = PieceDataManager.GetSinglenton().GetData(ItemDataManager.GetSinglenton().GetData(k).AttributeId).Star;
                    // need is the inclusive star range for the tier, need[0] the minimum and
                    // need[1] the maximum. With a range of 1 to 3, a two-star fragment is kept and
                    // a four-star one dropped.
                    int[] need = PieceRandomDataManager.GetSinglenton().GetNeedLevel(type);
                    if (type == CpType.Primary)
                    {
                        if (star >= need[0] && star <= need[1])
                        {
                            cookBookCp.Add(item.Key, item.Value);
                        }
                    }
                    else if (type == CpType.Middle)
                    {
                        if (star >= need[0] && star <= need[1])
                        {
                            cookBookCp.Add(item.Key, item.Value);
                        }
                    }
                    else if (star >= need[0] && star <= need[1])
                    {
                        cookBookCp.Add(item.Key, item.Value);
                    }
                }
            }
        }
        // OrderBy is deferred: each foreach over orderCookBookCp sorts the current contents of
        // cookBookCp again, ascending by star, with equal stars keeping dictionary order.
        orderCookBookCp = cookBookCp.OrderBy(OrderBy);
    }
    /// <summary>
    /// 星级排序
    /// </summary>
    /// <param name="sauceNetData"></param>
    /// <returns></returns>
    int OrderBy(KeyValuePair<int, SauceNetData> sauceNetData)
    {
        // Star is reached by the chain sauce id, item, item AttributeId, piece, piece Star, the
        // same chain FilterCp and CreateCookBookCP use.
        int sauceID = sauceNetData.Value.GetIntInfo(ESauce.sauceID);
        int pieceid = ItemDataManager.GetSinglenton().GetData(sauceID).AttributeId;
        int star = PieceDataManager.GetSinglenton().GetData(pieceid).Star;
        return star;
    }
    /// <summary>
    /// 得到已制作配方
    /// </summary>
    int DanTengDeSelect(KeyValuePair<int, CookBookNetData> cookBookNetData)
    {
        // Treats the cookbook key as an item id and returns its AttributeId, so results compare
        // with pieceid in CreateCookBookCP.
        return ItemDataManager.GetSinglenton().GetData(cookBookNetData.Key).AttributeId;
    }
    void OnEnable()
    {
        // Rebuilds the full list on each enable, dropping any earlier slot selection.
        ClearUpCp();
    }
    void FilterData()
    {
        // sum counts down free slots from allCp. While it stays at or above zero a fragment goes
        // wholly into the slots with no grid card; the first overflowing fragment is split and
        // every later one stays in the grid. With counts 3, 2, 5: sum becomes 1, so A:3 is
        // slotted; then -1, so B shows 1 in the grid and 1 is slotted; then -6, so C's 5 stay in
        // the grid.
        foreach (var item in orderCookBookCp)
        {
            sum -= item.Value.GetIntInfo(ESauce.sauceNum);
            if (sum >= 0)//总食谱个数充足
            {
                if (GetTempSauceCount() < allCp)
                {
                    tempSauceNetData.Add(item.Key, item.Value.GetIntInfo(ESauce.sauceNum));
                }
            }
            else
            {
                if (GetTempSauceCount() < allCp)
                {
                    CreateCookBookCP(item.Key, Mathf.Abs(sum), transform, true);
                    tempSauceNetData.Add(item.Key, item.Value.GetIntInfo(ESauce.sauceNum) + sum);
                }
                else
                {
                    CreateCookBookCP(item.Key, item.Value.GetIntInfo(ESauce.sauceNum), transform, true);
                }
                continue;
            }
        }
        // Each slotted unit becomes its own count-1 card in keng_1, keng_2 and so on; starting
        // from the state ClearCp leaves, the slot total never exceeds four.
        int i = 1;
        foreach (var item in tempSauceNetData)
        {
            Debuger.Log("tempSauceNetData.Count = " + item.Value);
            for (int j = 0; j < item.Value; j++)
            {
                CreateCookBookCP(item.Key, 1, top.Find("keng_" + i), true);
                i++;
            }
        }
        Debuger.Log("GetTempSauceCount = " + GetTempSauceCount());
        // Four slotted units switch the start button art on; fewer leave it blank. CpCustomUpLoad
        // uses the same threshold.
        if (GetTempSauceCount() >= 4)
        {
            OpenStartBoxCollider();
        }
        else
        {
            CloseBoxCollider();
        }
    }
    /// <summary>
    /// 获得自动筛选后残谱总数
    /// </summary>
    public int GetTempSauceCount()
    {
        // Sums unit counts, not entries: {A:3, B:1} gives 4.
        int sum = 0;
        foreach (var item in tempSauceNetData)
        {
            sum += item.Value;
        }
        return sum;
    }

    public void OpenSelectObj()
    {
        select.gameObject.SetActive(!select.gameObject.activeSelf);
    }
    #endregion
    /// <summary>
    /// 重置静态数据
    /// </summary>
    public void ClearUpCp()
    {
        // Returns after clearing when no list exists yet; otherwise resets to tier All and
        // respawns every card without colliders.
        ClearCp();
        if (orderCookBookCp == null)
        {
            return;
        }
        tempSauceNetData.Clear();
        CloseBoxCollider();
        cpLevel = CpType.All;
        FilterCp(cpLevel);
        foreach (var item in orderCookBookCp)
        {
            CreateCookBookCP(item.Key, item.Value.GetIntInfo(ESauce.sauceNum), this.transform, false);
        }
        transform.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// 开始合成残谱 点击开始按钮
    /// </summary>
    public void StartGroup()
    {
        if (GetTempSauceCount() < 4)
        {
            return;
        }

    }
    /// <summary>
    /// 改变按钮图片
    /// </summary>
    public void OpenStartBoxCollider()
    {
        // Only sprite names change here; no collider is touched.
        StartTran.Find("Sprite1").GetComponent<UISprite>().spriteName = "an_0001";
        StartTran.Find("Sprite2").GetComponent<UISprite>().spriteName = "ctcd_kaishi";
    }
    /// <summary>
    /// 改变按钮图片
    /// </summary>
    public void CloseBoxCollider()
    {
        StartTran.Find("Sprite1").GetComponent<UISprite>().spriteName = "an_0001";
        // An empty sprite name leaves Sprite2 showing nothing.
        StartTran.Find("Sprite2").GetComponent<UISprite>().spriteName = string.Empty;
    }
    #region 定制合成残谱
    /// <summary>
    /// 残谱合成上传
    /// </summary>
    void CpCustomUpLoad()
    {
        // The four-unit minimum also keeps sb non-empty when its leading separator is removed
        // below.
        if (GetTempSauceCount() < 4)
        {
            return;
        }
        JsonObject _jsonNode = new JsonObject();
        _jsonNode.Add("createID", (int)instance.cpLevel);

        // Each slotted unit adds one id: {101:3, 205:1} builds |101|101|101|205, which becomes
        // 101|101|101|205 once the first character is dropped.
        StringBuilder sb = new StringBuilder();
        foreach (var item in instance.tempSauceNetData)
        {
            for (int j = 0; j < item.Value; j++)
            {
                sb.Append("|");
                sb.Append(item.Key.ToString());
            }
            Debuger.Log("item = " + item.Key);
        }
        sb.Remove(0, 1);
        _jsonNode.Add("cList", sb.ToString());
        Debuger.Log("createID = " + (int)instance.cpLevel + "cpList = " + sb.ToString());
        GameManager.singleton.UploadData("cs.handler.createCookbook", _jsonNode, this);
    }
    /// <summary>
    /// 残谱组合上传
    /// </summary>
    /// <param name="item"></param>
    public void CpCombineUpLoad(GameObject item)
    {
        // The name is the sauce id set in CreateCookBookCP; a non-integer name throws here.
        int sauceid = System.Convert.ToInt32(item.name);
        JsonObject _jsonNode = new JsonObject();
        _jsonNode.Add("sauceID", sauceid);
        GameManager.singleton.UploadData("cs.handler.joinCookbook", _jsonNode, this);
    }

    public override void ReturnSuccess(JsonObject data)
    {
        StartCoroutine(Waitting(data));
    }

    public override void ReturnFail(JsonObject data)
    {
        // On failure only the slots and grid are cleared; the card list is not rebuilt.
        ClearCp();
        Debuger.Log("error");
    }
    IEnumerator Waitting(JsonObject data)
    {
        // ClearUpCp destroys and respawns the cards; yielding a plain value resumes next frame,
        // after the destroyed cards have left the hierarchy.
        ClearUpCp();
        yield return 2;
        object priceIObj = null;
        data.TryGetValue("pieceID", out priceIObj);
        // Moves the card named by pieceID to the front: every card shifts one cell right, cards
        // after the match shift back, and the match goes to zero. With A, B, C at 0, w, 2w and B
        // matching, B ends at 0, A at w and C at 2w.
        if (priceIObj != null)
        {
            string cpID = System.Convert.ToString(priceIObj);
            Transform customCp = null;
            float width = GetComponent<UIGrid>().cellWidth;
            Debuger.Log("我竟来了");
            foreach (Transform item in transform)
            {
                item.localPosition += new Vector3(width, 0, 0);
                if (item.name == cpID.ToString())
                {
                    customCp = item;
                }
                if (customCp != null)
                {
                    if (item.localPosition.x > customCp.localPosition.x)
                    {
                        item.localPosition -= new Vector3(width, 0, 0);
                    }
                }
            }
            if (customCp != null)
            {
                customCp.localPosition = Vector3.zero;
            }

        }
        else
        {
            int sauceid = System.Convert.ToInt32(priceIObj);
            // Without pieceID, cards in CookBookRoot's P2_Down grid whose cookbook entry has State
            // 0 lose their down button; those card names must parse as integers.
            foreach (Transform item in CookBookRoot.instance.dicGrids[CookBookRoot.instance.P2_Down].transform)
            {
                Debuger.Log("item.name =" + System.Convert.ToInt32(item.name));
                CookBookNetData cbData = CookBookNetDataManager.GetSinglenton().GetDataByKey(System.Convert.ToInt32(item.name));
                if (cbData != null)
                {
                    if (cbData.GetIntInfo(ECookBook.State) == 0)
                    {
                        item.Find("down").gameObject.SetActive(false);
                    }
                }
            }
            Debuger.LogError("data or result is null!");
        }
    }
    #endregion
}
