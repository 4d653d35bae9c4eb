/*
 * Drives the restaurant decoration panel. When the panel is enabled, it clones the player's
 * furnishings, depot, other-item data and map grid into working copies, selects the ZhuoYi tab and
 * fills the goods grid. Tab buttons call Click, which moves the camera through ct, shifts the
 * scene highlight and rebuilds the grid for shop type 1 to 8 through
 * FillDecorateGoodsDataByShopType. Goods buttons call ClickGoods to fill the info card.
 * PaintDecorate swaps a scene model or the floor texture for a chosen item and updates lightmaps.
 * Out, Finish, AllIn and ConfimFinsh leave, complete, reset or confirm the session, sharing
 * currentTable, currentHight, depot and ms as state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The component sits two levels below the decorate root. transform.parent holds Scroll View, Info,
/// ConfimFinsh and other dialogs. transform.parent.parent holds MakeSure, TipWord, TipMoney, AllIn,
/// Out, Finish and DoYouWantOut. OnEnable, UIDown and ExceptionDo reach these objects by those
/// relative paths.
/// </summary>
public class DecorateFillGrid : MonoBehaviour
{
    #region data

    /// <summary>
    /// Reassigned in OnEnable from the sibling Scroll View/Grid. Its children are the goods buttons
    /// built by FillDecorateGoodsDataByShopType, each named with its item id.
    /// </summary>
    public UIGrid m_grid;
    /// <summary>
    /// Taken from the sibling Scroll View in OnEnable. ResetPosition is called on it after each
    /// goods button is added to the grid.
    /// </summary>
    UIScrollView m_scrollView;

    /// <summary>
    /// The Goods prefab, used for shop types 1 and 2. It is loaded from Resources on the first
    /// enable and kept in this field afterwards.
    /// </summary>
    GameObject m_ItemUnderGrid;
    /// <summary>
    /// The OtherGoods prefab, used when currentTableNum is 3 or more. Its buttons are set up
    /// through a DragPicture instead of an ExampleDragDropItem2.
    /// </summary>
    GameObject m_ItemUnderGrid2;

    /// <summary>
    /// Working copy of the restaurant map grid for the current session. OnEnable fills it from
    /// CopyMapData and AllIn replaces it with CopyOriginalMapData.
    /// </summary>
    public int[,] mapData;

    /// <summary>
    /// The tab button that is currently selected. Click reads its BackgroundPressed and FlagSprite
    /// children, so this field must hold a transform before any Click runs.
    /// </summary>
    public Transform currentTable;

    /// <summary>
    /// Scene object that carries the HightLightObject component added by Click or PaintDecorate.
    /// OnEnable clears the field, and the component is removed on a tab change, Out and Finish.
    /// </summary>
    public GameObject currentHight;

    /// <summary>
    /// Looked up in OnEnable from the grandparent's MakeSure child when not assigned. It is handed
    /// to every goods button and holds the cost tallies read by AllIn and ConfimFinsh.
    /// </summary>
    public MakeSure ms;

    /// <summary>
    /// Shop type of the selected tab, from 1 to 8, set by Click. Values of 3 or more switch the
    /// grid to OtherGoods buttons.
    /// </summary>
    public int currentTableNum = 0;

    public Dictionary<int, string> childName;

    //下面3个用于单次装修系统中
    public Dictionary<int, bgoFurnishingsData> tempItemData;  // 家具
    /// <summary>
    /// Working depot keyed by TempID. FillDecorateGoodsDataByShopType reads CurrentNum and IsNew
    /// from it to show counts, hide non-buyable goods the player lacks and mark new goods.
    /// </summary>
    public Dictionary<int, bgoDepotData> depot;           // 仓库
    /// <summary>
    /// Cloned from Item.OtherItem in OnEnable and keyed by ItemID. AllIn checks each entry against
    /// the live data to find which ones are unpaid.
    /// </summary>
    public Dictionary<int, bgoOtherData> tempOtherItemData; // 衣帽/汽车

    /// <summary>
    /// Static flag that is true only while the ZhuoYi or ZhuangShi tab is selected. Out and Finish
    /// reset it to false.
    /// </summary>
    public static bool isInDecorateDesk = false;

    public Transform ChuFang;
    public Transform ShouYinTai;
    public Transform DiBan;
    public Transform QianMian;
    public Transform HaoChe;
    public Transform GuangGaoPai;

    /// <summary>
    /// On each tab change it moves the camera to a VirualCamera anchor. On Out or Finish it moves
    /// the camera back to VirualCamera/Camera.
    /// </summary>
    public CameraTrack ct;

    /// <summary>
    /// Taken in Awake from the main camera's components.
    /// </summary>
    public CameraControll cc;

    /// <summary>
    /// Guards UIDown and UIUp so the 1800-unit shift is applied once and undone once.
    /// </summary>
    private bool uiIsDown = false;

    //单例
    public static DecorateFillGrid singleton;

    /// <summary>
    /// OnEnable rereads Player, Item and Map from the global singleton and the player's current
    /// restaurant, so they follow the restaurant that is current when the panel opens.
    /// </summary>
    public raltavioGameObjectPlayer Player;   // 玩家游戏逻辑对象

    public bgoItemNew Item;

    public raltavioGameObjectMap Map;
    #endregion

    #region public

    #endregion
    #region life cycle
    /// <summary>
    /// Each Awake overwrites the static singleton, so the most recently awakened instance is the
    /// one reached through it. Camera.main depends on a camera tagged MainCamera.
    /// </summary>
    void Awake()
    {
        singleton = this;
        childName = new Dictionary<int, string>();

        cc = Camera.main.GetComponent<CameraControll>();
    }

    /// <summary>
    /// Hides the decorate root (the grandparent) through GUIManager only while it is active in the
    /// hierarchy, so a second call does nothing.
    /// </summary>
    public void Close()
    {
        if (transform.parent.parent.gameObject.activeInHierarchy)
        {
            GUIManager.singleton.UISkip(transform.parent.parent.gameObject);
        }
    }
    /// <summary>
    /// Runs each time the panel is enabled, so every session starts from fresh clones of the live
    /// data. Edits made during the session go into these copies, and this method leaves the live
    /// dictionaries untouched.
    /// </summary>
    void OnEnable()
    {
        if (ms == null)
        {
            // Found once by path under the grandparent and then kept for later enables.
            ms = transform.parent.parent.Find("MakeSure").GetComponent<MakeSure>();
        }
        Player = raltavioGameGlobal.Singleton.Player;
        Item = Player.GetNowRestaurant().Item;
        Map = Item.HostRestaurant.Map;

        //进入装修模式时，复制部分游戏数据到装修系统中
        tempItemData = new Dictionary<int, bgoFurnishingsData>();
        bgoFurnishingsData furnitureData;
        foreach (KeyValuePair<int, bgoFurnishingsData> temp in Item.FurnishingsData)
        {
            furnitureData = temp.Value.Clone();
            // Dictionary.Add throws on a repeated key. Two furnishings sharing an ItemID, or two
            // depot entries sharing a TempID, would therefore stop OnEnable at the matching Add.
            tempItemData.Add(furnitureData.ItemID, furnitureData);
        }

        depot = new Dictionary<int, bgoDepotData>();
        bgoDepotData bdd = null;
        foreach (KeyValuePair<int, bgoDepotData> temp in Player.Depot)
        {
            bdd = temp.Value.Clone();
            depot.Add(bdd.TempID, bdd);
        }
        tempOtherItemData = new Dictionary<int, bgoOtherData>();
        bgoOtherData other = null;
        foreach (KeyValuePair<int, bgoOtherData> temp in Item.OtherItem)
        {
            other = temp.Value.Clone();
            tempOtherItemData.Add(other.ItemID, other);
        }

        // The map grid comes from the restaurant found by NowReataurantID, which is a separate
        // lookup from the GetNowRestaurant call used for Item above.
        mapData = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Map.CopyMapData();

        // Clears the pressed look on the tab that was selected when the panel last closed.
        if (currentTable != null)
        {
            Transform transf = currentTable.Find("BackgroundPressed");
            if (transf != null)
            {
                transf.gameObject.SetActive(false);
            }
        }
        // Click dereferences currentTable to clear its BackgroundPressed and FlagSprite, so a tab
        // must be assigned here before the Click on ZhuoYi below.
        currentTable = transform.Find("ZhuangShi");   //默认选中 Zhuangshi

        // The Scroll View and its Grid are siblings of this object under the same parent. If
        // either is missing, ExceptionDo closes any open dialogs and runs Finish, and OnEnable
        // returns early.
        Transform scrollView = transform.parent.Find("Scroll View");
        if (scrollView)
        {
            m_scrollView = scrollView.GetComponent<UIScrollView>();
        }
        if (scrollView == null)
        {
            Debuger.LogError("m_scrollView is null");
            ExceptionDo();
            return;
        }
        m_grid = transform.parent.Find("Scroll View/Grid").GetComponent<UIGrid>();
        if (m_grid == null)
        {
            Debuger.LogError("m_grid is null");
            ExceptionDo();
            return;
        }
        currentHight = null;
        // The prefabs are cached in fields, so Resources.Load runs only while m_ItemUnderGrid is
        // still null.
        if (m_ItemUnderGrid == null)
        {
            m_ItemUnderGrid = (GameObject)Resources.Load("Decorate/Goods");
            m_ItemUnderGrid2 = (GameObject)Resources.Load("Decorate/OtherGoods");
        }
        if (m_ItemUnderGrid == null || m_ItemUnderGrid2 == null)
        {
            Debuger.LogError("加载 Goods or OtherGoods 预设失败 ");
            ExceptionDo();
        }
        // Selecting ZhuoYi fills the grid with shop type 1 and sends the camera to the Zhuozi
        // anchor.
        Transform t = transform.Find("ZhuoYi");
        if (t != null)
            Click(t.gameObject);  // 默认选中桌椅
        else
        {
            Debuger.LogError("找不到ZhuoYi");
            ExceptionDo();
        }

        // SortGrid waits briefly before asking the grid to reposition. The layout therefore runs
        // in a later frame, after the old buttons destroyed during this frame are gone.
        StartCoroutine(SortGrid());

    }

    /// <summary>
    /// Called by a goods button through the EventDelegate set in FillDecorateGoodsDataByShopType,
    /// with the button itself as obj. The item id comes from obj.name, which that method sets to
    /// the ItemId, and Convert.ToInt32 throws on a non-numeric name. The method fills the Info card
    /// with the icon, price, currency sprite and name, then shows up to two attribute bonuses.
    /// </summary>
    public void ClickGoods(GameObject obj)
    {
        if (obj == null)
        {
            Debuger.LogError("参数obj为空");
            return;
        }
        int wareId = Convert.ToInt32(obj.name);
        Transform wareInfo = transform.parent.Find("Info");
        if (wareInfo == null)
        {
            Debuger.LogError("找不到Info");
            ExceptionDo();
            return;
        }

        UISprite sp = wareInfo.Find("Goods/GoodsPicSprite").GetComponent<UISprite>();
        sp.spriteName = ItemShopManager.GetSingleton().GetData(wareId).icon;

        UILabel l = wareInfo.Find("Goods/HowMuchLabel").GetComponent<UILabel>();
        l.text = ItemShopManager.GetSingleton().GetData(wareId).Price.ToString();

        sp = wareInfo.Find("Goods/MoneySprite").GetComponent<UISprite>();
        // The currency sprite is one of two fixed names, picked by whether the shop row's
        // PriceType equals MONEYTYPE.DIAMOND.
        sp.spriteName = ItemShopManager.GetSingleton().GetData(wareId).PriceType == (int)MONEYTYPE.DIAMOND ? "ggzy_00011" : "ggzy_00013";

        l = wareInfo.Find("Name").GetComponent<UILabel>();
        l.text = ItemDataManager.GetSinglenton().GetData(wareId).Name;

        // With no Item row, the card uses a TableData built with null, and the bonus checks below
        // read their fields from that object.
        ItemData idata = ItemDataManager.GetSinglenton().GetData(wareId);
        TableData tableData = null;
        int attributeId = -1;
        if (idata != null)
        {
            attributeId = idata.AttributeId;
            tableData = TableDataManager.GetSinglenton().GetData(attributeId);
        }
        else
        {
            Debuger.LogError("Item表中没有 " + wareId);
            tableData = new TableData(null);
        }

        // Each nonzero bonus appends an '@' plus its label to addTypeString and '@+' plus its
        // value to addString. The two strings grow in step and split into arrays whose indices
        // match.
        string addTypeString = string.Empty;
        string addString = string.Empty;
        if (tableData.AddCookbookPrice != 0)
        {
            addTypeString += "@";
            addTypeString += "每日营收指数:";
            addString += "@+";
            addString += tableData.AddCookbookPrice.ToString();
        }
        if (tableData.AddCustomNum != 0)
        {
            addTypeString += "@";
            addTypeString += "顾客数量指数:";
            addString += "@+";
            addString += tableData.AddCustomNum;
        }
        if (tableData.AddPleased != 0)
        {
            addTypeString += "@";
            addTypeString += " 顾客满意指数:";
            addString += "@+";
            addString += tableData.AddPleased;
        }
        if (tableData.AddRelish != 0)
        {
            addTypeString += "@";
            addTypeString += "顾客消费指数:";
            addString += "@+";
            addString += tableData.AddRelish;
        }
        // Split gives an empty first element because every part starts with '@'. For example, with
        // AddCookbookPrice 5 and AddPleased 3, addString is '@+5@+3' and splits into '', '+5' and
        // '+3', length 3. With no bonuses the string is empty and splits into one empty element,
        // length 1, which takes the else branch.
        string[] addType = addTypeString.Split('@');
        string[] add = addString.Split('@');
        Debuger.LogError(addTypeString);
        Debuger.LogError(addString);
        // All four bonus labels are hidden first, so the card never keeps a bonus line from the
        // previously clicked item.
        wareInfo.Find("Add1").gameObject.SetActive(false);
        wareInfo.Find("Add2").gameObject.SetActive(false);
        wareInfo.Find("Add11").gameObject.SetActive(false);
        wareInfo.Find("Add12").gameObject.SetActive(false);
        if (addType.Length > 1)
        {
            // The loop starts at 1 to skip the empty first element and stops at 2, so at most two
            // bonuses are shown even when all four are nonzero. For i = 1 the label goes to Add1
            // and the value to Add11; for i = 2 they go to Add2 and Add12.
            for (int i = 1; i < addType.Length && i <= 2; i++)
            {
                wareInfo.Find("Add" + i).gameObject.SetActive(true);
                wareInfo.Find("Add" + i).GetComponent<UILabel>().text = addType[i];
                wareInfo.Find("Add1" + i).gameObject.SetActive(true);
                wareInfo.Find("Add1" + i).GetComponent<UILabel>().text = add[i];
            }
        }
        else
        {
            Debuger.LogError("打策划，配错了，id=" + wareId);
        }


        // The card is shown even when no bonus was found.
        wareInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Handles a tab button by its GameObject name. Each case moves the camera with ct.GoTo (0.7
    /// seconds for ZhuoYi and ZhuangShi, 1.0 for the rest), moves BackgroundPressed from the old
    /// currentTable to obj, sets currentTableNum and rebuilds the grid for that shop type. ZhuoYi
    /// and ZhuangShi only remove the current highlight, HaoChe leaves it alone, and the other cases
    /// move HightLightObject onto a matching scene object.
    /// </summary>
    public void Click(GameObject obj)
    {
        if (obj == null)
        {
            Debuger.LogError("参数为空");
            return;
        }

        // Root object name of the current restaurant in the scene. Every highlight target below is
        // found by a path under it.
        string restaurantType = Item.HostRestaurant.RestaurantGoName;

        GameObject target = null;

        Transform currentTableOld = null;

        switch (obj.name)
        {
            case "ZhuoYi":
                isInDecorateDesk = true;
				// The furniture tabs only remove the highlight component from currentHight and add
				// no new one.
				if (currentHight != null)
					UnityEngine.Object.Destroy(currentHight.GetComponent<HightLightObject>());
                Transform pos = UnityEngine.GameObject.Find("VirualCamera/Zhuozi").transform;
				currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(false);
                if (ct != null)
                    ct.GoTo(pos, 0.7f);
                currentTable = obj.transform;
				currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(true);
                // currentTableNum must be set before FillDecorateGoodsDataByShopType runs, because
                // that method reads it to choose between the Goods and OtherGoods prefabs.
                currentTableNum = 1;
                FillDecorateGoodsDataByShopType(1);
                break;
            case "ZhuangShi":
                isInDecorateDesk = true;
				if (currentHight != null)
					UnityEngine.Object.Destroy(currentHight.GetComponent<HightLightObject>());
                Transform pos1 = UnityEngine.GameObject.Find("VirualCamera/Zhuozi").transform;
				currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(false);
                if (ct != null)
                    ct.GoTo(pos1, 0.7f);
                currentTable = obj.transform;
				currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(true);
                currentTableNum = 2;
                FillDecorateGoodsDataByShopType(2);
                break;
            case "ChuFang":
                isInDecorateDesk = false;
                Transform pos2 = UnityEngine.GameObject.Find("VirualCamera/Chufang").transform;
				// Removing the old component before adding a new one keeps at most one object
				// highlighted by this switch.
				if (currentHight != null)
					UnityEngine.Object.Destroy(currentHight.GetComponent<HightLightObject>());
                // If the target is missing, currentHight keeps its previous value and no new
                // highlight is added.
                target = UnityEngine.GameObject.Find(restaurantType + "/Chufang");
				if (target != null)
                {
                    target.gameObject.AddComponent<HightLightObject>();
                    currentHight = target;
                }

                currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
                    currentTableOld.gameObject.SetActive(false);
				if (ct != null)
					ct.GoTo(pos2, 1.0f);
				currentTable = obj.transform;
				currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(true);
                currentTableNum = 3;
                FillDecorateGoodsDataByShopType(3);
                break;
            case "ShouYinTai":
                isInDecorateDesk = false;
                Transform pos3 = UnityEngine.GameObject.Find("VirualCamera/Chufang").transform;
				if (currentHight != null)
					UnityEngine.Object.Destroy(currentHight.GetComponent<HightLightObject>());
                target = UnityEngine.GameObject.Find(restaurantType + "/Restaurant/Baishe/Shouyintai");
				if (target != null)
                {
                    target.gameObject.AddComponent<HightLightObject>();
                    currentHight = target;
                }
				if (ct != null)
					ct.GoTo(pos3, 1.0f);
                currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(false);
				currentTable = obj.transform;
				currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(true);
                currentTableNum = 4;
                FillDecorateGoodsDataByShopType(4);
                break;
            case "DiBan": 
                isInDecorateDesk = false;
                Transform pos4 = UnityEngine.GameObject.Find("VirualCamera/Chufang").transform;
				// DiBan and QiangMian remove the old component with DestroyImmediate, so it is
				// gone at once. The other cases use Object.Destroy, which takes effect at the end
				// of the frame.
				if (currentHight != null)
					UnityEngine.Object.DestroyImmediate(currentHight.GetComponent<HightLightObject>());
				target = UnityEngine.GameObject.Find(restaurantType + "/Restaurant/Floor");
				if (target != null)
                {
                    target.gameObject.AddComponent<HightLightObject>();
                    currentHight = target;
                }
				if (ct != null)
					ct.GoTo(pos4, 1.0f);
                currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(false);
				currentTable = obj.transform;
				currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
					currentTableOld.gameObject.SetActive(true);
                currentTableNum = 5;
                FillDecorateGoodsDataByShopType(5);
                break;
            // The case label is QiangMian, the same button name that SetNew uses for type 6.
            case "QiangMian":
                isInDecorateDesk = false;
                Transform pos6 = UnityEngine.GameObject.Find("VirualCamera/Chufang").transform;
				if (currentHight != null)
					UnityEngine.Object.DestroyImmediate(currentHight.GetComponent<HightLightObject>());
				target = UnityEngine.GameObject.Find(restaurantType + "/Restaurant/Wall");
				if (target != null)
                {
                    target.gameObject.AddComponent<HightLightObject>();
                    currentHight = target;
                }
				if (ct != null)
					ct.GoTo(pos6, 1.0f);
                currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
				   currentTableOld.gameObject.SetActive(false);
				currentTable = obj.transform;
				currentTableNum = 6;
                currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
				   currentTableOld.gameObject.SetActive(true);
                FillDecorateGoodsDataByShopType(6);
                break;
            // HaoChe leaves currentHight unchanged. It sends the camera to the Haoche anchor and
            // switches the grid to shop type 7.
            case "HaoChe":
                isInDecorateDesk = false;
                Transform pos5 = UnityEngine.GameObject.Find("VirualCamera/Haoche").transform;
                this.ct.GoTo(pos5, 1.0f);
                this.currentTable.Find("BackgroundPressed").gameObject.SetActive(false);
                this.currentTable = obj.transform;
                this.currentTableNum = 7;
                this.currentTable.Find("BackgroundPressed").gameObject.SetActive(true);
                FillDecorateGoodsDataByShopType(7);
                break;
            // GuangGao highlights Guanggao01 under BillBoard, the same object that PaintDecorate
            // type 8 replaces.
            case "GuangGao":
                isInDecorateDesk = false;
                Transform pos9 = UnityEngine.GameObject.Find("VirualCamera/Guanggao").transform;
				if (currentHight != null)
					UnityEngine.Object.Destroy(currentHight.GetComponent<HightLightObject>());

				target = UnityEngine.GameObject.Find(restaurantType + "/BillBoard/Guanggao01");
				if (target != null)
                {
                    target.gameObject.AddComponent<HightLightObject>();
                    currentHight = target;
                }
				if (ct != null)
					ct.GoTo(pos9, 1.0f);
                currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
				   currentTableOld.gameObject.SetActive(false);
				currentTable = obj.transform;
				currentTableNum = 8;
                currentTableOld = currentTable.Find("BackgroundPressed");
				if (currentTableOld != null)
				   currentTableOld.gameObject.SetActive(true);
                FillDecorateGoodsDataByShopType(8);
                break;
        }
        // Selecting a tab clears its FlagSprite, the marker that SetNew turns on. If obj.name
        // matches no case, currentTable stays the same and its own flag is cleared.
        currentTable.Find("FlagSprite").gameObject.SetActive(false);
    }
    #endregion
    #region private
    /// <summary>
    /// Coroutine started from OnEnable. It yields for 0.02 seconds, then sets repositionNow so the
    /// grid lays out its children on its next update.
    /// </summary>
    System.Collections.IEnumerator SortGrid()
    {
        yield return new WaitForSeconds(0.02f);
        if (m_grid != null)
            m_grid.repositionNow = true;
    }


    //根据商店类型填充格子
    private void FillDecorateGoodsDataByShopType(int shopType)
    {

        // Clears the grid before rebuilding it. Object.Destroy is deferred to the end of the
        // frame, so childCount and GetChild(j) stay stable while the loop runs.
        for (int i = m_grid.transform.childCount, j = 0; j < i; j++)
        {
            UnityEngine.Object.Destroy(m_grid.transform.GetChild(j).gameObject);
        }


        GameObject gameObject;
        // Goods come from the shop's DecorateGoodsDir, in that dictionary's enumeration order, and
        // are kept only when their ShopType equals shopType.
        foreach (KeyValuePair<int, ItemShop> g in ItemShopManager.GetSingleton().DecorateGoodsDir)
        {
            if (g.Value.ShopType == shopType)//根据shoptype来筛选
            {
                if (!g.Value.CanBuy)
                {//因为 有些东西 是不可购买的 但是 是可以获得 然后陈列的 如偷来的 外卖来的 如果 该家具在仓库里，1个以上就显示
                    // A non-buyable item is listed only when the working depot holds at least one.
                    // If depot has no entry for it, or its CurrentNum is 0, the item is skipped;
                    // with CurrentNum 1 or more it is shown with its count.
                    if (
                        !depot.ContainsKey(g.Value.ItemId) ||//不存在于仓库中 或两者都存在  但是个数不够
                        (depot.ContainsKey(g.Value.ItemId) && depot[g.Value.ItemId].CurrentNum < 1)
                        )
                        continue;
                }//如果本单元格中存储的商品属性为应该生成的店铺属性，则实例化该游戏对象
                // Shop types 1 and 2 use the Goods prefab with ExampleDragDropItem2, and types 3
                // and above use OtherGoods with DragPicture. The test reads currentTableNum, which
                // Click sets before calling this method.
                if (currentTableNum >= 3)
                {
                    gameObject = (GameObject)UnityEngine.Object.Instantiate(m_ItemUnderGrid2);
                }
                else
                {
                    gameObject = (GameObject)UnityEngine.Object.Instantiate(m_ItemUnderGrid);
                }

                // The EventDelegate calls ClickGoods by name, with this new button as its single
                // parameter. ClickGoods later parses the button's name, which is assigned a few
                // lines below.
                EventDelegate ed = new EventDelegate(this, "ClickGoods");
                ed.parameters[0] = new EventDelegate.Parameter(gameObject);
                gameObject.GetComponent<UIButton>().onClick.Add(ed);

                //VIP等级
                if (g.Value.VipLevel > 0)
                {
                    // The VIP sprite name is the level number as text; for example, VipLevel 3
                    // selects the sprite named '3'.
                    gameObject.transform.Find("Vip").gameObject.SetActive(true);
                    Transform vipLevel = gameObject.transform.Find("VipLevel");
                    vipLevel.GetComponent<UISprite>().spriteName = g.Value.VipLevel.ToString();
                    vipLevel.gameObject.SetActive(true);
                }

                // Parenting under the grid and resetting scale and position lets UIGrid place the
                // button. The name is the ItemId as a string, which ClickGoods converts back to an
                // int.
                gameObject.transform.parent = m_grid.transform;
                gameObject.name = System.Convert.ToString(g.Value.ItemId);
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.localPosition = Vector3.zero;
                Transform tableImage = gameObject.transform.Find("GoodsPicSprite");
                if (tableImage != null)
                {
                    // The picture sprite is named by the dictionary key, not by ItemId.
                    tableImage.GetComponent<UISprite>().spriteName = g.Key.ToString();
                }
                else
                {
                    Debuger.LogError("找不到GoodsPicSprite");
                }

                // Non-buyable goods show a fixed label in place of the price and hide the currency
                // sprite.
                if (!g.Value.CanBuy)
                {
                    gameObject.transform.Find("HowMuchLabel").GetComponent<UILabel>().text = "非卖品";
                    gameObject.transform.Find("MoneySprite").gameObject.SetActive(false);
                }
                else
                {
                    gameObject.transform.Find("HowMuchLabel").GetComponent<UILabel>().text = g.Value.Price.ToString();
                    gameObject.transform.Find("MoneySprite").GetComponent<UISprite>().spriteName = g.Value.PriceType == (int)MONEYTYPE.DIAMOND ? "ggzy_00011" : "ggzy_00013";
                }

                // Both branches show the depot count only when it is above zero. Otherwise
                // CountLabel is set to '0' and hidden.
                if (currentTableNum >= 3)
                {
                    //显示该物品当前有几个
                    if (depot.ContainsKey(g.Value.ItemId) && depot[g.Value.ItemId].CurrentNum > 0)
                    {
                        gameObject.transform.Find("CountLabel").gameObject.SetActive(true);
                        gameObject.transform.Find("CountLabel").GetComponent<UILabel>().text = depot[g.Value.ItemId].CurrentNum.ToString();
                    }
                    else
                    {
                        gameObject.transform.Find("CountLabel").GetComponent<UILabel>().text = "0";
                        gameObject.transform.Find("CountLabel").gameObject.SetActive(false);
                    }

                    // The DragPicture receives the item id, the MakeSure transform and a reference
                    // back to this component.
                    DragPicture drag = gameObject.GetComponent<DragPicture>();
                    drag.tempId = g.Value.ItemId;
                    drag.makeSure = ms.transform;
                    drag.dfg = this;
                }
                else
                {

                    if (depot.ContainsKey(g.Value.ItemId) && depot[g.Value.ItemId].CurrentNum > 0)
                    {
                        gameObject.transform.Find("CountLabel").gameObject.SetActive(true);
                        gameObject.transform.Find("CountLabel").GetComponent<UILabel>().text = depot[g.Value.ItemId].CurrentNum.ToString();
                    }
                    else
                    {
                        gameObject.transform.Find("CountLabel").GetComponent<UILabel>().text = "0";
                        gameObject.transform.Find("CountLabel").gameObject.SetActive(false);
                    }

                    // ExampleDragDropItem2 gets the furnishing prefab, loaded from
                    // Restaurant/Furnishings by the shop row's model name. It also gets its
                    // footprint from TableData, reached through the item's AttributeId: Width
                    // becomes prefabWidth and Length becomes prefabHeight.
                    ExampleDragDropItem2 eddItemShopId = gameObject.GetComponent<ExampleDragDropItem2>();
                    eddItemShopId.prefab = (GameObject)Resources.Load("Restaurant/Furnishings/" + g.Value.model);
                    eddItemShopId.itemId = g.Value.ItemId;
                    eddItemShopId.makeSure = ms.transform;
                    // dip is the DecorateInputProcess component on this object's parent.
                    eddItemShopId.dip = transform.parent.GetComponent<DecorateInputProcess>();
                    int _attributeId = ItemDataManager.GetSinglenton().GetData(g.Value.ItemId).AttributeId;
                    eddItemShopId.prefabWidth = TableDataManager.GetSinglenton().GetData(_attributeId).Width;
                    eddItemShopId.prefabHeight = TableDataManager.GetSinglenton().GetData(_attributeId).Length;
                    eddItemShopId.dfg = this;
                    if (eddItemShopId.makeSure == null)
                    {
                        Debuger.LogError("can't find  MakeSure");
                    }
                }

                //当是新的物品的时候
                if (depot.ContainsKey(g.Value.ItemId) && depot[g.Value.ItemId].IsNew)
                {
                    // IsNewSprite is shown only for items whose working depot entry has IsNew set.
                    gameObject.transform.Find("IsNewSprite").gameObject.SetActive(true);
                }

                // The reset and reposition run inside the loop, once per added button. The grid
                // applies repositionNow on its next update.
                m_scrollView.ResetPosition();
                m_grid.repositionNow = true;

            }
        }
    }
    #endregion

    #region 刷新游戏物体中的显示
    /// <summary>
    /// For shop type 3, 4, 6 or 8, replaces the scene object with a prefab loaded from
    /// Item/&lt;folder&gt;/&lt;level&gt;/&lt;tempid&gt;, where level is the current restaurant's
    /// LevelNum. For type 5 it instead sets the floor material's texture from
    /// Item/Diban/&lt;tempid&gt;. A new model takes the old one's name and parent, the old object
    /// is destroyed, and the new one becomes currentHight with a HightLightObject.
    /// </summary>
    public void PaintDecorate(int tempid, int type, int CarOrBillBoardPos = 0)
    {


        string restaurantType = Item.HostRestaurant.RestaurantGoName;
        int level = raltavioDrawGameObject.Singleton.CurrentRestaurant.LevelNum;
        if (type == 3)//厨房
        {
            // For example, with level 2 and tempid 3005 the path is Item/Chufang/2/3005. A failed
            // load is logged and tried once more with the same path before the method returns.
            GameObject chufang = (GameObject)Resources.Load("Item/Chufang/" + level + "/" + (tempid ));
			if (chufang == null)
			{
				Debuger.LogError("加载 " + "Item/Chufang/" + level + "/" + (tempid ) + "失败");
				chufang = (GameObject)Resources.Load("Item/Chufang/" + level + "/" + (tempid ));
				if (chufang == null)
				{
					Debuger.LogError("加载 " + "Item/Chufang/" + level + "/" + (tempid ) + "再次失败");
					return;
				}
			}
            GameObject chufangInstantiate = (GameObject)UnityEngine.Object.Instantiate(chufang);
            if (chufangInstantiate == null)
            {
                Debuger.LogError("实例化失败！");
                return;
            }
            Transform oldObj = UnityEngine.GameObject.Find(restaurantType + "/Chufang").transform;
            if (oldObj != null)
            {
            }
            else
            {
                Debuger.LogError("找打不到厨房");
            }

            // Collects the distinct lightmapIndex values of the new model's renderers, using the
            // dictionary as a set. For example, renderers with indices 1, 1 and 4 give keys 1 and
            // 4, which become an array of length 2 in the dictionary's key order.
            MeshRenderer[] renders = chufangInstantiate.GetComponentsInChildren<MeshRenderer>();
            Dictionary<int, int> lightInt = new Dictionary<int, int>();
            for (int i = 0; i < renders.Length; i++)
            {
                int index = renders[i].lightmapIndex;
                if (!lightInt.ContainsKey(index))
                {
                    lightInt.Add(index, index);
                }
            }
            int[] _lightMapId = new int[lightInt.Count];
            int idx = 0;
            foreach (int _lightMapIndex in lightInt.Keys)
            {
                _lightMapId[idx] = _lightMapIndex;
                idx++;
            }
            // LightMapManager receives the type code (3 here), the item id and the distinct
            // lightmap indices.
            LightMapManager.singleton.ChangeLightmapByIndex(3, tempid, _lightMapId);
            // Reusing the old name means that once the old object is destroyed at the end of the
            // frame, the restaurantType + '/Chufang' path searched by Click and later
            // PaintDecorate calls finds the replacement.
            chufangInstantiate.name = "Chufang";
            // Copying the parent and the local position, rotation and scale puts the new model
            // exactly where the old one stood.
            chufangInstantiate.transform.parent = oldObj.parent;
            chufangInstantiate.transform.localPosition = oldObj.localPosition;
            chufangInstantiate.transform.localRotation = oldObj.localRotation;
            chufangInstantiate.transform.localScale = oldObj.localScale;
            UnityEngine.Object.Destroy(oldObj.gameObject);
            chufangInstantiate.AddComponent<HightLightObject>();
            currentHight = chufangInstantiate;
        }
        else if (type == 4)//收银台
        {
            GameObject shouyintai = (GameObject)Resources.Load("Item/Shouyingtai/" + level + "/" + (tempid ));
			if (shouyintai == null)
			{
				Debuger.LogError("加载" + "Item/Shouyingtai/" + level + "/" + (tempid ) + " 失败");
				shouyintai = (GameObject)Resources.Load("Item/Shouyingtai/" + level + "/" + (tempid ));
				if (shouyintai == null)
				{
					Debuger.LogError("加载" + "Item/Shouyingtai/" + level + "/" + (tempid ) + " 再次失败");
				}
			}
            GameObject shouyintaiInstantiate = (GameObject)UnityEngine.Object.Instantiate(shouyintai);
            if (shouyintaiInstantiate == null)
            {
                Debuger.LogError("实例化失败！");
                return;
            }
            Transform oldObj = UnityEngine.GameObject.Find(restaurantType + "/Restaurant/Baishe/Shouyintai").transform;
            if (oldObj != null)
            {
            }
            else
            {
                Debuger.LogError("找不到" + restaurantType + "/Restaurant/Baishe/Shouyintai");
                return;
            }

            MeshRenderer[] renders = shouyintaiInstantiate.GetComponentsInChildren<MeshRenderer>();
            Dictionary<int, int> lightInt = new Dictionary<int, int>();
            for (int i = 0; i < renders.Length; i++)
            {
                int index = renders[i].lightmapIndex;

                if (!lightInt.ContainsKey(index))
                {
                    lightInt.Add(index, index);
                }
            }
            int[] _lightMapId = new int[lightInt.Count];
            int idx = 0;
            foreach (int _lightMapIndex in lightInt.Keys)
            {
                _lightMapId[idx] = _lightMapIndex;
                idx++;
            }
            LightMapManager.singleton.ChangeLightmapByIndex(4, tempid, _lightMapId);

            shouyintaiInstantiate.name = "Shouyintai";
            shouyintaiInstantiate.transform.parent = oldObj.parent;
            shouyintaiInstantiate.transform.localPosition = oldObj.localPosition;
            shouyintaiInstantiate.transform.localRotation = oldObj.localRotation;
            shouyintaiInstantiate.transform.localScale = oldObj.localScale;

            UnityEngine.Object.Destroy(oldObj.gameObject);

            shouyintaiInstantiate.AddComponent<HightLightObject>();

            currentHight = shouyintaiInstantiate;
        }
        else if (type == 5)//地面
        {
            // The floor changes only its texture. Renderer.material gives that renderer its own
            // material instance, so other objects sharing the original material keep their
            // texture. No lightmap change is made for the floor.
            Texture menmian = Resources.Load<Texture>("Item/Diban/" + (tempid ));
            if (menmian == null)
            {
                Debuger.LogError("加载 " + "Item/Diban/" + (tempid ) + "失败");
                menmian = Resources.Load<Texture>("Item/Diban/" + (tempid ));
                if (menmian == null)
                {
                    Debuger.LogError("加载 " + "Item/Diban/" + (tempid ) + "再次失败");
                    return;
                }
            }
            Transform oldObj = UnityEngine.GameObject.Find(restaurantType + "/Restaurant/Floor").transform;
            if (oldObj != null)
            {
                oldObj.GetComponent<MeshRenderer>().material.mainTexture = menmian;
            }
            else
            {
                Debuger.LogError("找不到地板" + restaurantType + "/Restaurant/Floor");
                return;
            }

        }
        else if (type == 6)//墙面
        {
            GameObject qiangmian = (GameObject)Resources.Load("Item/Qiangmian/" + level + "/" + (tempid ));
			if (qiangmian == null)
			{
				Debuger.LogError("加载 " + "Item/Qiangmian/" + level + "/" + (tempid ) + "失败");
				qiangmian = (GameObject)Resources.Load("Item/Qiangmian/" + level + "/" + (tempid ));
				if (qiangmian == null)
				{
					Debuger.LogError("加载 " + "Item/Qiangmian/" + level + "/" + (tempid ) + "再次失败");
					return;
				}
			}

			Transform oldObj = UnityEngine.GameObject.Find(restaurantType + "/Restaurant/Wall").transform;
            if (oldObj != null)
            {
            }
            else
            {
                Debuger.LogError("找不到墙" + restaurantType + "/Restaurant/Wall");
                return;
            }

            GameObject qiangmianInstantiate = (GameObject)UnityEngine.Object.Instantiate(qiangmian);
            if (qiangmianInstantiate == null)
            {
                Debuger.LogError("实例化失败！");
                return;
            }
            MeshRenderer[] renders = qiangmianInstantiate.GetComponentsInChildren<MeshRenderer>();
            Dictionary<int, int> lightInt = new Dictionary<int, int>();
            for (int i = 0; i < renders.Length; i++)
            {
                int index = renders[i].lightmapIndex;

                if (!lightInt.ContainsKey(index))
                {
                    lightInt.Add(index, index);
                }
            }
            int[] _lightMapId = new int[lightInt.Count];
            int idx = 0;
            foreach (int _lightMapIndex in lightInt.Keys)
            {
                _lightMapId[idx] = _lightMapIndex;
                idx++;
            }
            LightMapManager.singleton.ChangeLightmapByIndex(6, tempid, _lightMapId);

            qiangmianInstantiate.name = "Wall";
            qiangmianInstantiate.transform.parent = oldObj.parent;
            // The new wall is placed at local position zero under the old wall's parent rather
            // than at the old wall's local position, while rotation and scale are copied.
            qiangmianInstantiate.transform.localPosition = Vector3.zero;
            qiangmianInstantiate.transform.localRotation = oldObj.localRotation;
            qiangmianInstantiate.transform.localScale = oldObj.localScale;
            UnityEngine.Object.Destroy(oldObj.gameObject);

            qiangmianInstantiate.AddComponent<HightLightObject>();

            currentHight = qiangmianInstantiate;
        }
        else if (type == 7)//门面
        {
            // Type 7 makes no scene change and only logs an error.
            Debuger.LogError("程序预期不该运行此行,检查相关代码");
        }
        else if (type == 8)//广告牌
        {
            // The new billboard keeps its prefab rotation and scale and is placed at local
            // position zero under the old parent. It takes the name Guanggao01, which Click's
            // GuangGao case searches for.
            Transform oldObj = UnityEngine.GameObject.Find(restaurantType + "/BillBoard/Guanggao01").transform;
            if (oldObj == null)
            {
                Debuger.LogError("找不到广告牌" + restaurantType + "/BillBoard/Guanggao01");
            }
            GameObject guanggao = (GameObject)Resources.Load("Item/GuangGao/" + level + "/" + (tempid ));
			if (guanggao == null)
			{
				Debuger.LogError("加载" + "Item/GuangGao/" + level + "/" + (tempid ) + "失败");
				guanggao = (GameObject)Resources.Load("Item/GuangGao/" + level + "/" + (tempid ));
				if (guanggao == null)
				{
					Debuger.LogError("加载" + "Item/GuangGao/" + level + "/" + (tempid ) + "再次失败");
					return;
				}
			}
            GameObject guanggaoInstantiate = (GameObject)UnityEngine.Object.Instantiate(guanggao);
            if (guanggaoInstantiate == null)
            {
                Debuger.LogError("实例化失败！");
                return;
            }

            guanggaoInstantiate.name = "Guanggao01";
            guanggaoInstantiate.transform.parent = oldObj.parent;
            guanggaoInstantiate.transform.localPosition = new Vector3(0, 0, 0);
            UnityEngine.Object.Destroy(oldObj.gameObject);

            guanggaoInstantiate.AddComponent<HightLightObject>();

            currentHight = guanggaoInstantiate;
        }

    }

    #endregion
    #region UI Button Delegate

    /// <summary>
    /// Closes the given dialog through GUIManager with both flags false, leaving decorate mode
    /// active.
    /// </summary>
    public void CancelOut(GameObject obj)
    {
        GUIManager.singleton.UISkip(obj, false, false);
    }

    /// <summary>
    /// Leaves decoration without applying the session. It ends tutorial mode, closes the given
    /// dialog and the decorate root, and restores the main UI and NPCs. It then redraws the
    /// restaurant items from the live Item data with DrawItem and resets lightmaps from KitchenId,
    /// CashierId and WallId, so the stored state replaces scene changes made during the session.
    /// The working dictionaries are not copied back.
    /// </summary>
    public void Out(GameObject obj)
    {
        ConstValue.isDecorateMode = false;
        isInDecorateDesk = false;

        if (TutorialManager.isInTutorialMode)
        {
            TutorialManager.singleton.DirectOuttutorial();
        }
        GUIManager.singleton.UISkip(obj, false, false);
        GUIManager.singleton.UISkip(this.transform.parent.parent.gameObject);
        GUIManager.singleton.IsAllMainUIDisplay(true);
        // Every direct child of the NPC object is reactivated.
        Transform NPCParent = GameObject.Find("NPC").transform;
        if (NPCParent != null)
        {
            foreach (Transform tf in NPCParent)
            {
                tf.gameObject.SetActive(true);
            }
        }

        if (currentHight != null)
        {
            UnityEngine.Object.DestroyImmediate(currentHight.GetComponent<HightLightObject>());

        }
        raltavioGameObjectRestaurant gor = raltavioGameGlobal.Singleton.Player.GetNowRestaurant();
        raltavioDrawGameObject.Singleton.DrawItem(gor.Item, 0);
        LightMapManager.singleton.ChangeOtherLightmap(gor.Item.HostRestaurant.KitchenId, gor.Item.HostRestaurant.CashierId, gor.Item.HostRestaurant.WallId);
        raltavioGameGlobal.Singleton.Player.GetNowRestaurant().SetEmployeeActive(true);
        ms.gameObject.SetActive(false);
        GameObject campos = UnityEngine.GameObject.Find("VirualCamera/Camera");
        if (campos != null)
        {
            ct.GoTo(campos.transform, 1.0f);
        }
        Item.Furniture.RestAllTable();
        raltavioGameObjectRestaurant restaurant = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID);
        if (restaurant != null)
        {
            restaurant.EveNpcManager.ShowNpc();
            restaurant.roleManager.ShowRole();
			AdvertisementManager.singleton.JudgeShowTipOrNot ();
        }
    }

    /// <summary>
    /// Takes every placed furnishing off the map in the working state. tempItemData is emptied, and
    /// depot entries of TypeId 1 or 2 are rebuilt from Player.Depot plus one for each furnishing in
    /// the live Item.FurnishingsData. The scene's Items children are destroyed and mapData is
    /// reloaded. The cost tally in ms is then recomputed from other items, and the current tab is
    /// clicked again.
    /// </summary>
    public void AllIn()
    {
        // With no furnishings in the working data, the method returns before any depot change or
        // cost recount.
        if (tempItemData.Count == 0)
            return;
        tempItemData.Clear();
        //先清除桌椅在仓库里的记录,防止全上的时候，该上的不能上，不该上得被上了
        foreach (int goodsId in ItemShopManager.GetSingleton().DecorateGoodsDir.Keys)
        {
            // Only ids listed in DecorateGoodsDir are candidates here. Of those, entries whose
            // TableDataVar.TypeId is 1 or 2 are dropped, so the counts below start from the live
            // depot.
            if (depot.ContainsKey(goodsId))
            {
                if (depot[goodsId].TableDataVar.TypeId == 1 || depot[goodsId].TableDataVar.TypeId == 2)
                    depot.Remove(goodsId);
            }
        }
        Dictionary<int, bgoFurnishingsData> _tempItemData = new Dictionary<int, bgoFurnishingsData>(Item.FurnishingsData);

        //再把桌椅塞回仓库，增加该桌椅的数量
        bgoDepotData _bdd = null;
        // For example, say Player.Depot holds id 101 with CurrentNum 2 and the live map has three
        // furnishings with TempID 101. After this loop depot[101] is 2, and the next loop adds 1
        // for each furnishing, giving 5.
        foreach (KeyValuePair<int, bgoDepotData> temp in Player.Depot)
        {//将当前桌椅 也就是 装修模式之前那个物体剔除
            if (temp.Value.TableDataVar.TypeId == 1 || temp.Value.TableDataVar.TypeId == 2)
            {
                if (depot.ContainsKey(temp.Key))
                {
                    depot[temp.Key].CurrentNum = temp.Value.CurrentNum;
                }
                else
                {
                    _bdd = temp.Value.Clone();
                    depot.Add(temp.Key, _bdd);
                }
            }
        }

        // A furnishing whose TempID has no depot entry gets a new bgoDepotData built from it. Each
        // later furnishing with that TempID then adds 1 through the first branch.
        foreach (KeyValuePair<int, bgoFurnishingsData> temp in _tempItemData)
        {
            if (depot.ContainsKey(temp.Value.TempID))
            {
                depot[temp.Value.TempID].CurrentNum += 1;
            }
            else
            {
                _bdd = new bgoDepotData(Player, temp.Value);
                depot.Add(_bdd.TempID, _bdd);
            }
        }

        //必须清除所有物件，无论Item.FurnishingsData记录有没有  有可能残缺
        GameObject go;
        // Items is found under the host restaurant's root name. The deferred Destroy keeps the
        // child indices stable while the loop runs.
        go = GameObject.Find(Map.HostRestaurant.RestaurantGoName + "/Items");

        if (go == null)
        {
            Debuger.LogError("can't find" + Map.HostRestaurant.RestaurantGoName + "/Items");
        }
        for (int i = go.transform.childCount, j = 0; j < i; j++)
        {
            UnityEngine.Object.Destroy(go.transform.GetChild(j).gameObject);
        }
        // mapData is taken from CopyOriginalMapData here, whereas OnEnable used CopyMapData.
        mapData = raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.CopyOriginalMapData();
        // The money tally in ms is reinitialised before the other-item costs are added back with
        // ChangeMoney.
        ms.InitMoney();
        int decorateGoldCost = 0;
        int decorateGemCost = 0;
        foreach (KeyValuePair<int, bgoOtherData> temp in tempOtherItemData)
        {
            // An other item counts as already owned when its TempID matches any live OtherItem or
            // is a key in Player.Depot; only the rest are priced. For example, a working entry
            // with TempID 7 found in neither place adds its shop Price to the total for its
            // PriceType.
            bool contain = false;
            foreach (KeyValuePair<int, bgoOtherData> _dic in Item.OtherItem)
            {//如果没有对应的坐标但是 ID是一样 说明不移动 
                if (_dic.Value.TempID == temp.Value.TempID)
                {
                    contain = true;
                }
            }
            if (Player.Depot.ContainsKey(temp.Value.TempID))
            {//AllIn的衣帽/汽车 和 外观背景 需要添加物品
                contain = true;
            }

            if (!contain)
            {//物品是新购买的 购买的应该是叠加
                ItemShop _is = ItemShopManager.GetSingleton().GetData(temp.Value.TempID);
                // DIAMOND prices go into decorateGoldCost and CASH prices into decorateGemCost.
                // Each total is passed to ChangeMoney under the same MONEYTYPE it was summed with,
                // and items with any other PriceType add nothing.
                if (_is.PriceType == (int)MONEYTYPE.DIAMOND)
                    decorateGoldCost += _is.Price;
                else if (_is.PriceType == (int)MONEYTYPE.CASH)
                    decorateGemCost += _is.Price;
            }
        }
        ms.ChangeMoney((int)MONEYTYPE.DIAMOND, decorateGoldCost);
        ms.ChangeMoney((int)MONEYTYPE.CASH, decorateGemCost);

        

        ms.gameObject.SetActive(false);
        // Clicking the current tab again rebuilds the grid, so the counts shown match the refilled
        // depot.
        Click(currentTable.gameObject);

    }

    /// <summary>
    /// Closes decoration and keeps the scene as edited; unlike Out, it does not call DrawItem or
    /// reset lightmaps. UIUp runs first so the buttons moved by UIDown are back in place before the
    /// root is hidden. ExceptionDo also ends by calling this method.
    /// </summary>
    public void Finish()
    {
        UIUp();
        if (TutorialManager.isInTutorialMode)
        {
            TutorialManager.singleton.DirectOuttutorial();
        }
        // This check uses activeSelf, whereas Close uses activeInHierarchy.
        if (this.transform.parent.parent.gameObject.activeSelf)
        {
            GUIManager.singleton.UISkip(this.transform.parent.parent.gameObject);
        }
        GUIManager.singleton.IsAllMainUIDisplay(true);
        Transform NPCParent = GameObject.Find("NPC").transform;
        if (NPCParent != null)
        {
            foreach (Transform tf in NPCParent)
            {
                tf.gameObject.SetActive(true);
            }
        }


        ConstValue.isDecorateMode = false;
        isInDecorateDesk = false;
        raltavioGameGlobal.Singleton.Player.GetNowRestaurant().SetEmployeeActive(true);
        ms.gameObject.SetActive(false);
        Transform campos = UnityEngine.GameObject.Find("VirualCamera/Camera").transform;
        ct.GoTo(campos, 1.0f);

        if (currentHight != null)
        {
            UnityEngine.Object.DestroyImmediate(currentHight.GetComponent<HightLightObject>());
        }
        raltavioGameObjectRestaurant restaurant = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID);
        if (restaurant != null)
        {
            restaurant.EveNpcManager.ShowNpc();
            restaurant.roleManager.ShowRole();
			AdvertisementManager.singleton.JudgeShowTipOrNot ();
        }
        Item.Furniture.RestAllTable();
    }

    /// <summary>
    /// Calls ms.Confirm on this object first. If both countGold and countRMB are then zero, the
    /// session goes straight to DecorateToServer.ToServer on Decorate/Finish with no window.
    /// Otherwise the ConfimFinsh window opens and shows only the currencies whose count is
    /// positive.
    /// </summary>
    public void ConfimFinsh()
    {
        ms.Confirm(gameObject, true);
        if (ms.countGold == 0 && ms.countRMB == 0)
        {
            GameObject.Find("Decorate/Finish").GetComponent<DecorateToServer>().ToServer(null);
            return;
        }
        GameObject confirmFinishWindow = transform.parent.Find("ConfimFinsh").gameObject;
        GUIManager.singleton.UISkip(confirmFinishWindow);

        string _countGold = string.Empty;
        string _countRMB = string.Empty;
        // Each currency shows its count label and icon only when its count is above zero.
        // UpdateAnchors runs after the text changes so the icon's anchors are recalculated.
        if (ms.countRMB > 0)
        {
            _countRMB += ms.countRMB.ToString();
            confirmFinishWindow.transform.Find("RMBCount").GetComponent<UILabel>().text = _countRMB;
            confirmFinishWindow.transform.Find("RMBCount").gameObject.SetActive(true);
            confirmFinishWindow.transform.Find("RMB").gameObject.SetActive(true);
            confirmFinishWindow.transform.Find("RMB").GetComponent<UISprite>().UpdateAnchors();
        }
        else
        {
            confirmFinishWindow.transform.Find("RMBCount").gameObject.SetActive(false);
            confirmFinishWindow.transform.Find("RMB").gameObject.SetActive(false);
        }

        if (ms.countGold > 0)
        {
            _countGold += ms.countGold.ToString();
            confirmFinishWindow.transform.Find("GoldCount").GetComponent<UILabel>().text = _countGold;
            confirmFinishWindow.transform.Find("GoldCount").gameObject.SetActive(true);
            confirmFinishWindow.transform.Find("Gold").gameObject.SetActive(true);
            confirmFinishWindow.transform.Find("Gold").GetComponent<UISprite>().UpdateAnchors();
        }
        else
        {
            confirmFinishWindow.transform.Find("GoldCount").gameObject.SetActive(false);
            confirmFinishWindow.transform.Find("Gold").gameObject.SetActive(false);
        }

    }

    //装修时如果禁用了菜单，那么物品会挡住装修模式的地面中心，要挪到界面外面
    //打开界面时判断是否进行偏移UI
    //这个方法主要是为了解决使用【全部上桌】时物品和确认离开时冲突,打开的界面应该盖过菜单，这里只是针对菜单
    //之前为了禁用菜单，在主菜单显示状态上做了处理，拿到确认界面就被覆盖了
    public void UIDown()
    {
        // Shifts TipWord, TipMoney, this panel's parent, AllIn, Out and Finish down by 1800 units.
        // The flag makes a second call do nothing, so a single UIUp restores the layout. For
        // example, a y of 100 becomes -1700 and returns to 100 on UIUp.
        if (!uiIsDown)
        {
            this.uiIsDown = true;
            transform.parent.parent.Find("TipWord").localPosition += new Vector3(0, -1800, 0);
            transform.parent.parent.Find("TipMoney").localPosition += new Vector3(0, -1800, 0);
            transform.parent.transform.localPosition += new Vector3(0, -1800, 0);
            transform.parent.parent.Find("AllIn").localPosition += new Vector3(0, -1800, 0);
            transform.parent.parent.Find("Out").localPosition += new Vector3(0, -1800, 0);
            transform.parent.parent.Find("Finish").localPosition += new Vector3(0, -1800, 0);
        }
    }

    //这个方法主要是为了解决使用【全部上桌】时物品和确认离开时冲突,打开的界面应该盖过菜单，这里只是针对菜单
    //之前为了禁用菜单，在主菜单显示状态上做了处理，拿到确认界面就被覆盖了
    public void UIUp()
    {
        // Mirrors UIDown by adding 1800 to the same six objects, but only when they were shifted,
        // so calling it without a prior UIDown changes nothing.
        if (uiIsDown)
        {
            this.uiIsDown = false;
            transform.parent.parent.Find("TipWord").localPosition += new Vector3(0, 1800, 0);
            transform.parent.parent.Find("TipMoney").localPosition += new Vector3(0, 1800, 0);
            transform.parent.transform.localPosition += new Vector3(0, 1800, 0);
            transform.parent.parent.Find("AllIn").localPosition += new Vector3(0, 1800, 0);
            transform.parent.parent.Find("Out").localPosition += new Vector3(0, 1800, 0);
            transform.parent.parent.Find("Finish").localPosition += new Vector3(0, 1800, 0);
        }
    }

    public void CloseSameTipWindow()
    {
        // Found by an absolute scene path. GameObject.Find returns only active objects, so an
        // inactive SameTips is reported as missing.
        GameObject sameTips = GameObject.Find("UISystem/Decorate/FurnitureGoods/SameTips");
        if (sameTips != null)
        {
            GUIManager.singleton.UISkip(sameTips);
        }
        else
        {
            Debuger.LogError("can't find UISystem/Decorate/FurnitureGoods/SameTips");
        }
    }

    public void OpenRecharge()
    {
        RechargeAndVipManager.singleton.OpenRecAndVipUI();
    }
    #endregion

    //退出装修模式
    public void ExceptionDo()
    {
        // Error exit used by OnEnable and ClickGoods. When an active Decorate object exists, it
        // closes whichever of four dialogs are open (DoYouWantOut under the grandparent, the other
        // three under the parent) and then calls Finish. Otherwise it only logs an error.
        Debuger.LogError("发生异常!");
        GameObject decorate = GameObject.Find("Decorate");
        if (decorate != null)
        {
            Transform doYouWantOut = transform.parent.parent.Find("DoYouWantOut");
            Transform moneyNotEnough = transform.parent.Find("MoneyNotEnough");
            Transform confirmPayList = transform.parent.Find("ConfimFinsh");
            Transform sameTips = transform.parent.Find("SameTips");
            if (doYouWantOut != null && doYouWantOut.gameObject.activeInHierarchy)
            {
                GUIManager.singleton.UISkip(doYouWantOut.gameObject);
            }
            if (moneyNotEnough != null && moneyNotEnough.gameObject.activeInHierarchy)
            {
                GUIManager.singleton.UISkip(moneyNotEnough.gameObject);
            }
            if (confirmPayList != null && confirmPayList.gameObject.activeInHierarchy)
            {
                GUIManager.singleton.UISkip(confirmPayList.gameObject);
            }
            if (sameTips != null && sameTips.gameObject.activeInHierarchy)
            {
                GUIManager.singleton.UISkip(sameTips.gameObject);
            }

            Finish();
        }
        else
        {
            Debuger.LogError("找不到装修界面:Decorate");
        }
    }

    //设置各种装修界面现象按钮上的标记
    public static void SetNew(int type)
    {
        // Static, so callers can flag a category without holding an instance. It turns on the New
        // marker of the main UI decorate button and the FlagSprite of the tab for type. The type
        // numbers match the currentTableNum values that Click assigns to the same tab names.
        Transform mainUIZhuangxiu = GameObject.Find("UI Root").transform.Find("Camera/Panel/MainUI/Bottom_Right/GoLeft/tween/zhuangxiu");
        mainUIZhuangxiu.Find("New").gameObject.SetActive(true);
        Transform buttonTrans = null;
        // GameObject.Find sees only active objects. When UISystem is inactive it is reached
        // instead through Transform.Find under UI Root/Camera/Panel, which also finds inactive
        // children.
        GameObject uiSystem = GameObject.Find("UISystem");
        if (uiSystem == null)
        {
            uiSystem = GameObject.Find("UI Root/Camera/Panel").transform.Find("UISystem").gameObject;
        }
        Transform tb = uiSystem.transform.Find("Decorate").Find("FurnitureGoods/Table/");
        if (type == 1)
        {
            buttonTrans = tb.Find("ZhuoYi");
        }
        else if (type == 2)
        {
            buttonTrans = tb.Find("ZhuangShi");
        }
        else if (type == 3)
        {
            buttonTrans = tb.Find("ChuFang");
        }
        else if (type == 4)
        {
            buttonTrans = tb.Find("ShouYinTai");
        }
        else if (type == 5)
        {
            buttonTrans = tb.Find("DiBan");
        }
        else if (type == 6)
        {
            buttonTrans = tb.Find("QiangMian");
        }
        else if (type == 8)
        {
            buttonTrans = tb.Find("GuangGao");
        }
        // Click hides this same FlagSprite when the tab is selected.
        buttonTrans.Find("FlagSprite").gameObject.SetActive(true);
    }
}
