/*
 * Builds and runs a cookbook screen from the current restaurant's data on the player singleton.
 * Awake maps the named UIGrids, lays out 30 slot objects and builds the seasoning store once. Each
 * OnEnable instantiates prefab items for upgraded cookbooks, strengthen candidates, developed
 * cookbooks and buyable cookbooks, and OnDisable destroys them again. Clicks are wired through
 * NGUI EventDelegates by method name to CookStrengthen, CookDevelopment, SelectKitchener or to
 * handlers here. GengDanTeng switches between five tab panels and re-sorts items by a "new" value
 * kept in SelfPrefs and then by star count. Purchases and seasoning counts refresh through the
 * "UpdataCookBook" and "UpdataTiWeiJi" notification events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CookBookRoot : MonoBehaviour
{
    /// <summary>
    /// Cleared at the start of CreatePageOneItemsTop and set again after its loop. Awake also
    /// clears this flag and the two below.
    /// </summary>
    public bool P1_topCreateComplete;       //是否创建完毕
    public bool P1_downCreateComplete;      //是否创建完毕
    /// <summary>
    /// Cleared only after the developed cookbooks have been created, so it covers only the buyable
    /// part of CreatePageTwoItemsDown.
    /// </summary>
    public bool P2_downCreateComplete;      //是否创建完毕

    /// <summary>
    /// Keyed by the GameObject name of each entry in grids. Those names must equal the P1_Top,
    /// P1_Down, P2_Down, P3_Center strings below, and two grids with the same name make Awake
    /// throw.
    /// </summary>
    public Dictionary<string, UIGrid> dicGrids;
    /// <summary>
    /// The 30 slot objects found as pzs/0 to pzs/29 under P1_Top's parent. An upgraded cookbook
    /// with Direct d occupies kengs[d - 1].
    /// </summary>
    public List<GameObject> kengs;
    public UIGrid[] grids;
    /// <summary>
    /// Must carry a CookStrengthen component. Its ClickCookBook and QuickCompelete methods are
    /// bound by name.
    /// </summary>
    public GameObject QiangHuaObj;
    /// <summary>
    /// Must carry a CookDevelopment component. Its ClickCookBook and QuickCompelete methods are
    /// bound by name.
    /// </summary>
    public GameObject DevelopObj;

    /// <summary>
    /// MainMenu and the four panels below are tabs 1 to 5, in the order GengDanTeng uses.
    /// </summary>
    public GameObject MainMenu;
    public GameObject DevelopMenu;
    public GameObject TWStoreMenu;
    public GameObject CustomCookBook;
    public GameObject CPFriendForMe;

    /// <summary>
    /// EventLeft and EventRight are shown while the restaurant has cookbooks being strengthened or
    /// developed. UIToggleQuikGameObject tells them apart by GameObject name.
    /// </summary>
    public GameObject EventLeft;
    public GameObject EventRight;
    /// <summary>
    /// Cached only by the component that claims instance in Awake. Exit closes its parent.
    /// </summary>
    private Transform m_tran;
    /// <summary>
    /// Holds the panel last opened by UIToggleKitchener. While it is non-null, UIToggleMask
    /// destroys the generated kitchener items.
    /// </summary>
    private GameObject KitcherList;
    public GameObject QuikGameObject;
    public GameObject CookBookMesg;

    public GameObject BuyCookBook;
    public Transform Common;

    /// <summary>
    /// The four lookup dictionaries map child names under LabelInfo or SpriteInfo to their widgets
    /// and are filled in Start. The keys read later are "name", "money", "mune" and "type".
    /// </summary>
    public Dictionary<string, UILabel> leftLabelInfos;
    private Dictionary<string, UISprite> leftSpriteInfos;
    public Dictionary<string, UILabel> buyCookBookLabelInfos;
    public Dictionary<string, UISprite> buyCookBookSpriteInfos;

    /// <summary>
    /// Refreshed from NowReataurantID in InitItems, OnEnable and UIToggleQuikGameObject. The create
    /// and sort methods read it.
    /// </summary>
    public int currentRestaurantID;

    /// <summary>
    /// These three handler references are reassigned each time items are created, just before they
    /// are bound into EventDelegates.
    /// </summary>
    private CookStrengthen uiButtonClick1;
    private CookDevelopment uiButtonClick2;
    private SelectKitchener uiButtonClick4;
    /// <summary>
    /// Scratch list of cookbook IDs, parsed from the P1_Down child names and reused by every
    /// P1_DownSort call.
    /// </summary>
    private List<int> trans = new List<int>();
    private List<raltavioGameObjectCookbook> temOrderCookbook;
    /// <summary>
    /// Upgrade capacity taken from the restaurant level's UpCookbookMax. It decides how many slots
    /// ShowKeng turns on and is shown as the divisor of the "count/max" label.
    /// </summary>
    public int cookMax;
    /// <summary>
    /// The level's NominateMax plus the VIP bonus, capped at 7 in ShowNominate.
    /// </summary>
    private int nominateMax;
    /// <summary>
    /// Loaded in CreateItem3 and keyed by item ID. UpdateSauceNum reads Cout from these same
    /// entries later.
    /// </summary>
    private Dictionary<int, raltavioGameObjectSauce> sauceNetData;  //存储调味剂的售价
    /// <summary>
    /// The seasoning store item last clicked, whose name is its item ID. UpdateSauceNum refreshes
    /// its count label.
    /// </summary>
    private Transform currentClickTiaoWeiJi;
    /// <summary>
    /// The develop item being bought or refreshed. UpdateCookBook rewires its "down" button.
    /// </summary>
    private Transform currentClickCookBook;
    /// <summary>
    /// Full item table. CreateItem3 scans it for entries of ItemType 6.
    /// </summary>
    private Dictionary<int, ItemData> itemData = ItemDataManager.GetSinglenton().GetItemData();
    private List<raltavioGameObjectEmployee> employeeNetDatas = new List<raltavioGameObjectEmployee>();

    /// <summary>
    /// Unit x axis. P1_DownSort multiplies it by cellWidth * index.
    /// </summary>
    private Vector3 v=new Vector3(1,0,0);
    /// <summary>
    /// These grid keys must equal the names of the UIGrid objects in grids.
    /// </summary>
    public string P1_Top = "P1_Top";
    public string P1_Down = "P1_Down";
    public string P2_Top = "P2_Top";
    public string P2_Down = "P2_Down";
    public string P3_Center = "P3_Center";
    public string FenDian = "FenDian";

    public string q_Kitchener = "q_Kitchener";
    public string d_Kitchener = "d_Kitchener";

    private enum CookType
    {
        get,
        develop,
        intensify,
        stabilize
    }

    private enum RestaurantType
    {
        BeiJing=1,
        Other=2,
    }

    public static CookBookRoot instance
    {
        get;
        set;
    }
    /// <summary>
    /// Runs once: it maps the grids, lays out the slots, claims the static instance, resets the
    /// flags and builds the seasoning store, which is never destroyed by OnDisable.
    /// </summary>
    void Awake()
    {
        //左边三个grids
        dicGrids = new Dictionary<string, UIGrid>();
        kengs = new List<GameObject>();        
        for (int i = 0; i < grids.Length; i++)
        {
            dicGrids.Add(grids[i].name, grids[i]);
        }
       
        //初始化PengPlay
       float posX = -271;
       // Slot i is placed at x = -271 + 130 * i, so slot 0 sits at -271 and slot 3 at 119. A
       // missing pzs child makes FindChild return null and throw on .gameObject.
       for (int i = 0; i < 30; i++)
       {
           kengs.Add(dicGrids[P1_Top].transform.parent.FindChild("pzs/"+i.ToString()).gameObject);
           kengs[i].transform.localPosition = new Vector3(posX+i*130, 19, 0);
       }

        //static
        if (instance == null)
        {
            // Reached only when no instance exists yet, so a second CookBookRoot keeps m_tran null
            // and does not replace instance.
            m_tran = transform;
            instance = this;
        }
        P1_topCreateComplete = P1_downCreateComplete = P2_downCreateComplete = false;
        // The seasoning items it creates stay alive across enable and disable, unlike the grids
        // cleared in OnDisable.
        InitItems();
    }
    /// <summary>
    /// Rebuilds the visible lists each time the screen is shown. It registers UpdateSauceNum here,
    /// and OnDisable removes it, so there is one registration per active period.
    /// </summary>
    void OnEnable()
    {
        UIEventManager.instance.notificationCenter.AddEvent("UpdataTiWeiJi", UpdateSauceNum);
        currentRestaurantID = raltavioGameGlobal.Singleton.Player.NowReataurantID;

        #region 左边的三个更多菜品提示

        // SelfPrefs keys "1" to "4" store the tab number while that tab has news, and GengDanTeng
        // writes 0 when the tab is opened. For example, "2" holding 2 shows News/New2, while "2"
        // holding 0 leaves it hidden. Tab 5's marker is not restored by this loop.
        for (int key = 1; key <=4; key++)
        {
            if (SelfPrefs.HasKey(key.ToString()))
            {
                if (key == SelfPrefs.GetInt(key.ToString()))
                {
                    Common.Find("News/New" + key).gameObject.SetActive(true);
                }
            } 
        }     

        #endregion

        // Must be read before ShowKeng runs below, which sizes the visible slots from it.
        cookMax = RestaurantLevelDataManager.GetSingleton().GetData(raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).LevelNum).UpCookbookMax;
        //餐点界面显示更多提示
        UnityEngine.GameObject.Find("GoLeft").transform.Find("tween/Menu/New").gameObject.SetActive(false);

        //研发更多提示
        if (raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CookbooksDeveloping.Count > 0)
        {
            // The right marker follows the developing list and the left marker follows the
            // strengthening list. Their names later select the quick-complete handler.
            EventRight.SetActive(true);
        }
        else
        {
            EventRight.SetActive(false);
        }

        //强化更多提示
        if (raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CookbooksStrengthen.Count > 0)
        {
            EventLeft.SetActive(true);
        }
        else
        {
            EventLeft.SetActive(false);
        }
        //销毁药香的调味剂
        Transform Root = base.transform.GetComponentsInChildren<UIDragDropRoot>()[0].transform;

        // Root is the first UIDragDropRoot among the children. Leftover dragged seasoning objects
        // under it are removed. Unity defers Destroy to the end of the frame, so the foreach over
        // the children stays valid.
        if (Root.childCount > 0)
        {
            foreach (Transform obj in Root)
            {
                Destroy(obj.gameObject);
            }
        }

        // The order matters: ShowKeng turns slots on first, and CreatePageOneItemsTop then turns
        // off each slot that an upgraded cookbook occupies. Swapped, the occupied slots would show
        // again.
        ShowKeng();     
        ShowNominate();  
        CreatePageOneItemsTop();
        CreatePageOneItemsDown();  
        // OnDisable deactivated every panel, so the following UIToggleLeftWindow(MainMenu) always
        // opens tab 1 and runs P1_DownSort on the items just built.
        CreatePageTwoItemsDown();    
        
         //默认打开更多界面
        UIToggleLeftWindow(MainMenu);

        //显示菜谱的个数
        MainMenu.transform.Find("Count").GetComponent<UILabel>().text = dicGrids[P1_Top].transform.childCount + "/" + cookMax;        
    }

    /// <summary>
    /// Start runs after the first OnEnable, so these dictionaries are empty until then. The
    /// quick-complete and purchase handlers that read them are expected to run later. Only children
    /// carrying the widget type are added, and duplicate child names throw.
    /// </summary>
    void Start()
    {
        leftLabelInfos = new Dictionary<string, UILabel>();
        leftSpriteInfos = new Dictionary<string, UISprite>();
        buyCookBookLabelInfos = new Dictionary<string, UILabel>();
        buyCookBookSpriteInfos = new Dictionary<string, UISprite>();        

        // The quick-complete panel's children are looked up by name; the "mune", "type", "name"
        // and "money" entries are used in UIToggleQuikGameObject.
        Transform panelTrans = QuikGameObject.transform.Find("LabelInfo");
        int count = panelTrans.childCount;
        foreach (Transform trans in panelTrans)
        {
            if (trans.GetComponent<UILabel>() != null)
            {
                leftLabelInfos.Add(trans.name, trans.GetComponent<UILabel>());
            }
        }
        panelTrans = QuikGameObject.transform.Find("SpriteInfo");
        count = panelTrans.childCount;
        foreach (Transform trans in panelTrans)
        {
            if (trans.GetComponent<UISprite>() != null)
            {
                leftSpriteInfos.Add(trans.name, trans.GetComponent<UISprite>());
            }
        }

        panelTrans = BuyCookBook.transform.Find("LabelInfo");
        count = panelTrans.childCount;
        foreach (Transform trans in panelTrans)
        {
            if (trans.GetComponent<UILabel>() != null)
            {
                buyCookBookLabelInfos.Add(trans.name, trans.GetComponent<UILabel>());
            }
        }

        panelTrans = BuyCookBook.transform.Find("SpriteInfo");
        count = panelTrans.childCount;
        foreach (Transform trans in panelTrans)
        {
            if (trans.GetComponent<UISprite>() != null)
            {
                buyCookBookSpriteInfos.Add(trans.name, trans.GetComponent<UISprite>());
            }
        }
    }

    #region 打开帮厨界面

    /// <summary>
    /// Shows the given panel through UISkip, then fills the grid whose name matches its
    /// ScrollView's first child with kitchener items.
    /// </summary>
    public void UIToggleKitchener(GameObject param)
    {
        KitcherList = param.gameObject;
        GUIManager.singleton.UISkip(KitcherList, true, true, true);
        // The first child's name must be a dicGrids key, or the dictionary lookup below throws.
        string type = param.transform.Find("ScrollView").GetChild(0).name;  
        CreateItem5(type);
        dicGrids[type].GetComponent<UIGrid>().repositionNow=true;
    }
    #endregion

    #region 打开更多界面

    /// <summary>
    /// Acts only when the sender panel is not already active, so clicking the open tab does
    /// nothing. It maps each panel to tab index 1 to 5.
    /// </summary>
    public void UIToggleLeftWindow(GameObject sender)
    {
        if (sender == MainMenu && MainMenu.activeInHierarchy == false)
        {
            GengDanTeng(1);
        }
        else if (sender == DevelopMenu && DevelopMenu.activeInHierarchy == false)
        {
            GengDanTeng(2);
        }
        else if (sender == TWStoreMenu && TWStoreMenu.activeInHierarchy == false)
        {
            GengDanTeng(3);
        }
        else if (sender == CustomCookBook && CustomCookBook.activeInHierarchy == false)
        {
            GengDanTeng(4);
        }
        else if (sender == CPFriendForMe && CPFriendForMe.activeInHierarchy == false)
        {
            GengDanTeng(5);
        }
    }

    #endregion

    /// <summary>
    /// Passes an active panel to UISkip. Once a kitchener list has been opened, it also destroys
    /// the items under this panel's ScrollView first child, so the next CreateItem5 starts from an
    /// empty grid.
    /// </summary>
    public void UIToggleMask(GameObject param)
    {
        if (param.activeInHierarchy)
        {
            GUIManager.singleton.UISkip(param, true, true, true);
            if (KitcherList != null)
            {
                Transform tween = param.transform.Find("ScrollView").GetChild(0);
                foreach (Transform tweenChild in tween)
                {
                    Destroy(tweenChild.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Hides all five panels, highlights only the chosen tab background, then opens the chosen
    /// panel. It writes 0 to that tab's SelfPrefs key and hides its News marker.
    /// </summary>
    private void GengDanTeng(int index)
    {
        MainMenu.SetActive(false);
        CustomCookBook.SetActive(false);
        TWStoreMenu.SetActive(false);
        DevelopMenu.SetActive(false);
        CPFriendForMe.SetActive(false);
        
        Common.FindChild("Tabs").FindChild("Tab" + index).FindChild("Spritebg").GetComponent<UISprite>().alpha = 1;
        // Tabs Tab1 to Tab5 exist; every tab except index gets alpha 0. For example, index 3
        // leaves Tab3 at 1.
        for (int i = 1; i < 6; i++)
        {
            if (i != index)
            {
                Common.FindChild("Tabs").FindChild("Tab" + i).FindChild("Spritebg").GetComponent<UISprite>().alpha = 0;
            }
        }

        // Tab 1 re-sorts the strengthen list, then shows "new" on each upgraded item whose ID key
        // holds a nonzero value. The key is deleted, so the mark appears only on the first visit.
        if (index == 1)
        {
            MainMenu.SetActive(true);            
            SelfPrefs.SetInt("1", 0);
            Common.Find("News/New1").gameObject.SetActive(false);          

            P1_DownSort();

            foreach (Transform tmp in dicGrids[P1_Top].transform)
            {
                if (SelfPrefs.GetInt(tmp.name) != 0)
                {
                    SelfPrefs.DeleteKey(tmp.name);
                    tmp.Find("new").gameObject.SetActive(true);
                }
                else
                {
                    tmp.Find("new").gameObject.SetActive(false);
                }
            }
        }
        else if (index == 2)
        {
            DevelopMenu.SetActive(true);
            SelfPrefs.SetInt("2", 0);

            Common.Find("News/New2").gameObject.SetActive(false);            

            P2_DownSort();

            // When a cookbook is in development, the top area shows the first one's name, icon and
            // stars and hides the "Step" hint.
            List<raltavioGameObjectCookbook> orderCookBooks=raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CookbooksDeveloping;
            if (orderCookBooks.Count>0)
            {
                raltavioGameObjectCookbook netData = orderCookBooks[0];
                Transform topTrans = instance.DevelopMenu.transform.Find("ScrollViewTop/P2_Top/top");
                topTrans.gameObject.SetActive(true);
                topTrans.parent.Find("Step").gameObject.SetActive(false);
                topTrans.Find("qianghua").Find("Sprite").gameObject.SetActive(true);
                topTrans.Find("qianghua").Find("Sprite").GetComponent<UISprite>().spriteName = "ctcd_yanfazhong";
                topTrans.Find("name").GetComponent<UILabel>().text = orderCookBooks[0].ItemData.Name;
                topTrans.Find("cookbook").GetComponent<UISprite>().spriteName = netData.ItemData.Icon;
                Transform grid=topTrans.Find("Grid");
                // Stars are shown by count. With Star 3, children 0 to 2 are turned on and 3 to 4
                // off. The Grid needs at least five children and at least Star children.
                for (int i=0;i<netData.Data.Star;i++)
                {
                    grid.GetChild(i).gameObject.SetActive(true);
                }
                for (int i=netData.Data.Star;i<5;i++)
                {
                    grid.transform.GetChild(i).gameObject.SetActive(false);
                }
                grid.GetComponent<UIGrid>().Reposition();
            }
        }
        else if (index==3)         //调味剂
        {
            SelfPrefs.SetInt("3", 0);
            Common.Find("News/New3").gameObject.SetActive(false);

            TWStoreMenu.SetActive(true);
        }
        else if (index == 4)         //菜谱代定制
        {
            SelfPrefs.SetInt("4", 0);
            Common.Find("News/New4").gameObject.SetActive(false);
           
            CustomCookBook.SetActive(true);
        }
        else             //帮朋友
        {
            SelfPrefs.SetInt("5", 0);
            Common.Find("News/New5").gameObject.SetActive(false);

            CPFriendForMe.SetActive(true);
        }
    }
    /// <summary>
    /// Unregisters the seasoning event and hides every panel, which makes the next OnEnable reopen
    /// tab 1. It pushes pending drag data through DragUpLoad and destroys the items in P1_Top,
    /// P1_Down and P2_Down. Store and kitchener items are left in place.
    /// </summary>
    void OnDisable()
    {
        UIEventManager.instance.notificationCenter.RemoveEvent("UpdataTiWeiJi", UpdateSauceNum);
        MainMenu.SetActive(false);
        CustomCookBook.SetActive(false);
        TWStoreMenu.SetActive(false);
        DevelopMenu.SetActive(false);
        CPFriendForMe.SetActive(false);
        UIEventManager.instance.GetComponent<DragUpLoad>().UpLoadData();
        foreach (Transform transTmp in dicGrids[P1_Top].transform)
        {
            Destroy(transTmp.gameObject);
        }
        foreach (Transform transTmp in dicGrids[P1_Down].transform)
        {
            Destroy(transTmp.gameObject);
        }
        foreach (Transform transTmp in dicGrids[P2_Down].transform)
        {
            Destroy(transTmp.gameObject);
        }
    }
    /// <summary>
    /// 退出按钮
    /// </summary>   
    public void Exit()
    {
        // Closes the parent of the cached transform. The checks below then handle tutorial state.
        GUIManager.singleton.UISkip(this.m_tran.parent.gameObject, true, true, true);

        // In the tutorial task 2007 step 1 the tutorial is advanced first. The next check reads
        // isInTutorialMode again afterwards.
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2007, 1)) //破解第5步完成，退出
        {
            TutorialManager.singleton.NextTutorialStep();
        }

        if (TutorialManager.isInTutorialMode)    //在任何引导中打开当前界面，点击退出，直接退出引导
        {
            TutorialManager.singleton.DirectOuttutorial();
        }
    }

    #region 快速完成界面打开

    /// <summary>
    /// Stops any running UpdateMoney loop before starting a new one. A null param just hides the
    /// panel. Otherwise it shows the first cookbook being developed, or the first being
    /// strengthened if none is developing, and binds "ok" to the matching QuickCompelete.
    /// </summary>
    public void UIToggleQuikGameObject(GameObject param)
    {
        StopAllCoroutines();
        currentRestaurantID = raltavioGameGlobal.Singleton.Player.NowReataurantID;

        if (param == null)
        {
            QuikGameObject.SetActive(false);
            return;
        }
        QuikGameObject.SetActive(true);       
        // The ok collider is re-enabled on every open.
        QuikGameObject.transform.Find("ok").GetComponent<BoxCollider>().enabled = true;

        List<raltavioGameObjectCookbook> currentOrderCookBooks = raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CookbooksDeveloping;
        if (currentOrderCookBooks.Count==0)
        {
            currentOrderCookBooks=raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CookbooksStrengthen;
        } 
        if (currentOrderCookBooks.Count > 0)
        {
            int curItemId = currentOrderCookBooks[0].CookbookID;
            // The sprite name is the cookbook ID as text, so the atlas must hold sprites named by
            // ID. The Cookbooks lookup below throws if the ID is missing.
            leftSpriteInfos["mune"].spriteName = curItemId.ToString();
            leftLabelInfos["name"].text = raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).Cookbooks[curItemId].ItemData.Name;
            CookBookData cookBook = raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).Cookbooks[curItemId].Data;
            int star = cookBook.Star;
            Transform gridTrans = QuikGameObject.transform.Find("Grid");
            for (int i = 0; i < star; i++)
            {
                gridTrans.GetChild(i).gameObject.SetActive(true);
            }
            for (int i = star; i < 5; i++)
            {
                gridTrans.transform.GetChild(i).gameObject.SetActive(false);
            }
            gridTrans.GetComponent<UIGrid>().Reposition();
        }         

        UIButton but = null;
        //获取当前类型
        if (param.name == "EventRight")
        {
            leftSpriteInfos["type"].spriteName = "ctcd_caipukaifa";
            but = QuikGameObject.transform.Find("ok").GetComponent<UIButton>();
            // Clears the previous binding so "ok" triggers only one QuickCompelete. A sender named
            // neither EventRight nor EventLeft keeps the old binding.
            but.onClick.RemoveAll(it=>true);
            but.onClick.Add(new EventDelegate(DevelopObj.GetComponent<CookDevelopment>(), "QuickCompelete"));
        }
        else if (param.name=="EventLeft")
        {          
            leftSpriteInfos["type"].spriteName = "ctcd_caipuqianghua";
            but = QuikGameObject.transform.Find("ok").GetComponent<UIButton>();
            but.onClick.RemoveAll(it => true);
            but.onClick.Add(new EventDelegate(QiangHuaObj.GetComponent<CookStrengthen>(), "QuickCompelete"));
        }
        // Mirrors the sender's countdown money into this panel.
        StartCoroutine(UpdateMoney(param));
    }

    /// <summary>
    /// Copies the sender's "money" text once per second until it reads exactly "0". If it is
    /// already "0", nothing is copied.
    /// </summary>
    private IEnumerator UpdateMoney(GameObject param)
    {
        while (param.transform.Find("money").GetComponent<UILabel>().text != "0")
        {
            leftLabelInfos["money"].text = param.transform.Find("money").GetComponent<UILabel>().text;
            yield return new WaitForSeconds(1);
        } 
    }

    #endregion

    /// <summary>
    /// Marks cookbook id as new. While the screen is inactive, only the outer menu marker is lit.
    /// Otherwise, when tab 2 is hidden, New2 is shown and the id is stored as its own SelfPrefs
    /// value, which later sorts it first. The item is then moved to x = 0 in P2_Down.
    /// </summary>
    public void UpdataNew(int id)
    { 
        if (this.gameObject.activeInHierarchy == false)
        {
            GameObject.Find("GoLeft").transform.Find("tween/Menu/New").gameObject.SetActive(true);
        }
        else
        {
            if (DevelopMenu.activeInHierarchy == false)
            {
                Common.Find("News/New2").gameObject.SetActive(true);
                SelfPrefs.SetInt(id.ToString(), id);
            }

            Transform Root = dicGrids[P2_Down].transform;
            Transform curTrans = Root.Find(id.ToString());
            // One grid cell in x, used as the shift applied to the other items.
            float begin=Root.GetComponent<UIGrid>().cellWidth;
            if (null == curTrans)
            {
                CreateOneCookBook(raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Cookbooks[id]);
                foreach (Transform child in Root)
                {
                    child.localPosition = child.localPosition + new Vector3(begin, 0, 0);
                }
                Root.Find(id.ToString()).localPosition = Vector3.zero;
                Root.Find(id.ToString()).Find("new").gameObject.SetActive(true);
            }
            else
            {
                // An existing item has its button switched to development via UpdateCookBook,
                // which also closes BuyCookBook. Only items left of it move right. With items at
                // 0, 200 and 400 and the target at 400, the others go to 200 and 400.
                currentClickCookBook=curTrans;
                UpdateCookBook(null,null);
                foreach (Transform child in Root)
                {
                    if (child.localPosition.x< curTrans.localPosition.x)
                    {
                        child.localPosition = child.localPosition + new Vector3(begin, 0, 0);
                    }
                }
                curTrans.localPosition =Vector3.zero;
                Root.Find(id.ToString()).Find("new").gameObject.SetActive(true);
            }
        }
    }    

    /// <summary>
    /// Lays out P2_Down: developed cookbooks first, then buyable ones, each at cellWidth * index.
    /// For example, with cellWidth 150, two developed and three buyable items, x runs 0, 150, 300,
    /// 450 and 600. A null develop list, or an item with no matching child, returns early and
    /// leaves the rest where they were.
    /// </summary>
    public void P2_DownSort()
    {
        int index = 0;
        float begin = dicGrids[P2_Down].GetComponent<UIGrid>().cellWidth;
        if (raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CanCookbookDevelop==null)
        {
            return;
        } 
        // Items with a higher SelfPrefs value come first, so marked items come first, then more
        // stars. UpdataNew stores the ID itself as the value, so higher marked IDs rank first.
        temOrderCookbook = raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CanCookbookDevelop.OrderByDescending(b => SelfPrefs.GetInt(b.CookbookID.ToString())).ThenByDescending(a => a.Data.Star).ToList();
        foreach (raltavioGameObjectCookbook obj in temOrderCookbook)
        {
            Transform temTrans = dicGrids[P2_Down].transform.Find(obj.CookbookID.ToString());
            if (temTrans==null)
            {
                return;
            }
            temTrans.localPosition = new Vector3(begin, 0, 0) * index;
            index++;
            // A positive value shows "new" once and deletes the key, so the mark clears on the
            // next sort.
            if (SelfPrefs.GetInt(temTrans.name) > 0)
            {
                SelfPrefs.DeleteKey(temTrans.name);
                temTrans.Find("new").gameObject.SetActive(true);
            }
            else
            {
                temTrans.Find("new").gameObject.SetActive(false);
            }
        }        

        // Buyable entries keep their list order and continue the index after the developed ones.
        foreach (ItemShop item in raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CanCookbookBuy)
        {
            Transform temTrans = dicGrids[P2_Down].transform.Find(item.ItemId.ToString());
            if (temTrans == null)
            {
                return;
            }
            temTrans.localPosition = new Vector3(begin, 0, 0) * index;
            index++;
            temTrans.Find("new").gameObject.SetActive(false);
        }
    }    

    /// <summary>
    /// Reorders the strengthen list in place. Child names must parse as integers, or Convert
    /// throws. Every ID must appear in CanCookbookStrenth, or FirstOrDefault gives null and reading
    /// Data throws.
    /// </summary>
    public void P1_DownSort()
    {
        int index = 0;
        float begin = dicGrids[P1_Down].GetComponent<UIGrid>().cellWidth;       
        trans.Clear();
        for (int i = 0; i < dicGrids[P1_Down].transform.childCount; i++)
        {
            trans.Add(Convert.ToInt32(dicGrids[P1_Down].GetChild(i).name));
        }
        // Sorts first by the SelfPrefs "new" value, then by stars, both descending.
        trans = trans.OrderByDescending(b => SelfPrefs.GetInt(b.ToString())).ThenByDescending(a => raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CanCookbookStrenth.Where(b => b.CookbookID == a).FirstOrDefault().Data.Star).ToList();
        foreach (int item in trans)
        {               
            // begin * v * index gives (cellWidth * index, 0, 0). For example, cellWidth 130 and
            // index 2 give x = 260.
            dicGrids[P1_Down].transform.Find(item.ToString()).localPosition = begin * v * index;
            index++;
            if (SelfPrefs.GetInt(item.ToString()) > 0)
            {
                SelfPrefs.DeleteKey(item.ToString());
                dicGrids[P1_Down].transform.Find(item.ToString()).Find("new").gameObject.SetActive(true);
            }
            else
            {
                dicGrids[P1_Down].transform.Find(item.ToString()).Find("new").gameObject.SetActive(false);
            }
        }       
    }        

    //获取数据
    private void InitItems()
    {
        currentRestaurantID = raltavioGameGlobal.Singleton.Player.NowReataurantID;
        CreateItem3();
    }

    //显示调料坑的个数
    public void ShowKeng()
    {
        int keng = 30;
        for (int i = 0; i < keng; i++)
        {
            if (i < cookMax)
            {
                kengs[i].gameObject.SetActive(true);
            }
        }
    }

    //显示推荐的个数
    public void ShowNominate()
    {
        // VIP level 0 skips the VIP table and adds nothing.
        int vipVal = raltavioGameGlobal.Singleton.Player.VipLevel == 0 ? 0 : VipLevelDataManager.GetSinglenton().GetData(raltavioGameGlobal.Singleton.Player.VipLevel).ExtCookNum;
        nominateMax = RestaurantLevelDataManager.GetSingleton().GetData(raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).LevelNum).NominateMax;
        nominateMax += vipVal;
        // For example, NominateMax 4 plus ExtCookNum 2 shows tj1 to tj6. Anything above 7 shows
        // all seven, and a sum below 1 shows none.
        nominateMax = nominateMax < 7 ? nominateMax : 7;

        //先关掉全部的
        for (int i = 1; i <= 7; i++)
        {
            dicGrids[P1_Top].transform.parent.Find("tjs/tj" + i).gameObject.SetActive(false);
        }
        //打开需要显示的
        for (int i = 1; i <= nominateMax; i++)
        {
            dicGrids[P1_Top].transform.parent.Find("tjs/tj" + i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Creates one CookItem per upgraded cookbook in P1_Top, placed by its 1-based Direct slot,
    /// with the slot marker hidden. Direct 3 with cellWidth 130 gives x = 260 and hides kengs[2].
    /// Direct must be in 1 to 30.
    /// </summary>
    public void CreatePageOneItemsTop()
    {
        P1_topCreateComplete = false;
        //读取数据
        foreach (raltavioGameObjectCookbook obj in raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CookbooksUp)
        {
            GameObject go = Resources.Load("UI/CookBook/CookItem") as GameObject;
            go = Instantiate(go) as GameObject;            
            // The "top" and "down" tags must be defined in the project's tag list for this
            // assignment to succeed.
            go.tag = "top";
            PageOneUpdataData(obj, go);
            go.transform.parent = dicGrids[P1_Top].transform;
            go.transform.localPosition = new Vector3((obj.Direct - 1) * dicGrids[P1_Top].cellWidth, 0, 0);
            kengs[obj.Direct - 1].gameObject.SetActive(false);
            go.transform.localScale = Vector3.one;

            uiButtonClick1 = instance.QiangHuaObj.GetComponent<CookStrengthen>();
            UIButton but = go.gameObject.AddComponent<UIButton>();
            // ClickCookBook must take one parameter, which receives the clicked item.
            EventDelegate e = new EventDelegate(uiButtonClick1, "ClickCookBook");
            e.parameters[0] = new EventDelegate.Parameter((object)go);
            but.onClick.Add(e);
        }
        P1_topCreateComplete = true;
    }

    /// <summary>
    /// Creates strengthen candidates in P1_Down, ordered by stars and spaced one cell apart from x
    /// = 0. P1_DownSort reorders them when tab 1 opens.
    /// </summary>
    public void CreatePageOneItemsDown()
    {
        P1_downCreateComplete = false;
        int index = 0;
        List<raltavioGameObjectCookbook> temCookbooks= raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CookbooksDown.OrderByDescending(a => a.Data.Star).ToList();
        foreach (raltavioGameObjectCookbook obj in temCookbooks)
        {
            GameObject go = Resources.Load("UI/CookBook/CookItem") as GameObject;
            go = Instantiate(go) as GameObject;            
            go.tag = "down";
            PageOneUpdataData(obj, go);
            go.transform.parent = dicGrids[P1_Down].transform;
            go.transform.localPosition = new Vector3(index++ * dicGrids[P1_Down].cellWidth, 0, 0);
            go.transform.localScale = Vector3.one;

            uiButtonClick1 = instance.QiangHuaObj.GetComponent<CookStrengthen>();
            UIButton but = go.gameObject.AddComponent<UIButton>();
            EventDelegate e = new EventDelegate(uiButtonClick1, "ClickCookBook");
            e.parameters[0] = new EventDelegate.Parameter((object)go);
            but.onClick.Add(e);
        }
        P1_downCreateComplete = true;
    }

    /// <summary>
    /// Fills P2_Down: developed cookbooks through CreateOneCookBook, then a DevelopItem per buyable
    /// entry. The buyable item's "bg" click goes to CookDevelopment.ClickCookBook and its "down"
    /// button opens the purchase panel. Reposition then lays out all children, and P2_DownSort
    /// later applies the custom order.
    /// </summary>
    public void CreatePageTwoItemsDown()
    {
        List<raltavioGameObjectCookbook> developCookbooks = raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CanCookbookDevelop;
        //研发完的
        foreach (raltavioGameObjectCookbook obj in developCookbooks)
        {
            CreateOneCookBook(obj);
        }

        //未研发的
        P2_downCreateComplete = false;
        foreach (ItemShop obj in raltavioGameGlobal.Singleton.Player.GetRestaurantById(currentRestaurantID).CanCookbookBuy)
        {
            GameObject go = Resources.Load("UI/CookBook/DevelopItem") as GameObject;
            go = Instantiate(go) as GameObject;
            PageTwoUpdataDataByItemShop(obj, go);
            go.transform.parent = dicGrids[P2_Down].transform;
            go.transform.localScale = Vector3.one;
            uiButtonClick2 = instance.DevelopObj.GetComponent<CookDevelopment>();

            UIButton figure = go.transform.Find("bg").gameObject.AddComponent<UIButton>();
            EventDelegate e1 = new EventDelegate(uiButtonClick2, "ClickCookBook");
            e1.parameters[0] = new EventDelegate.Parameter((object)go);
            figure.onClick.Add(e1);

            UIButton but = go.transform.Find("down").GetComponent<UIButton>();
            // This delegate is the first on "down". UpdateCookBook removes index 0 when the
            // purchase completes.
            EventDelegate e = new EventDelegate(this, "CreateCookBookStore");
            e.parameters[0] = new EventDelegate.Parameter((object)go);
            but.onClick.Add(e);

        }
        dicGrids[P2_Down].GetComponent<UIGrid>().Reposition();
        P2_downCreateComplete = true;
    }

    /// <summary>
    /// Creates one StoreItem in P3_Center for each ItemType 6 entry in the item table, named by
    /// item ID. Its click opens the purchase box through CreateStore.
    /// </summary>
    private void CreateItem3()
    {
        sauceNetData = raltavioGameGlobal.Singleton.Player.GetSauceList();
        foreach (KeyValuePair<int, ItemData> item in itemData)
        {
            if (item.Value.ItemType == 6)//表示调味剂
            {
                GameObject go = Resources.Load("UI/CookBook/StoreItem") as GameObject;
                go = Instantiate(go) as GameObject;
                go.transform.parent = dicGrids[P3_Center].transform;
                go.transform.localScale = Vector3.one;
                go.name = item.Value.ID.ToString();
                go.GetComponent<UISprite>().spriteName = item.Value.Icon;
                go.transform.Find("name").GetComponent<UILabel>().text = item.Value.Name;
                // A null sauce list only logs an error, leaving each count label at the prefab's
                // text. An ID absent from the list is also left unchanged.
                if (sauceNetData!=null)
                {
                    if (sauceNetData.ContainsKey(Convert.ToInt32(item.Value.ID)))
                    {
                        go.transform.Find("count").GetComponent<UILabel>().text = sauceNetData[Convert.ToInt32(item.Value.ID)].Cout.ToString();
                    } 
                }
                else
                {
                    Debuger.LogError("sauceNetData is null error");
                }               

                UIButton but = go.AddComponent<UIButton>();
                EventDelegate e = new EventDelegate(this, "CreateStore");
                e.parameters[0] = new EventDelegate.Parameter((object)go);
                but.onClick.Add(e);
            }
        }
        dicGrids[P3_Center].GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Fills grid type with kitchener employees ordered by Develop, highest first. Each item shows
    /// a head icon, a body sprite chosen by sex, stats and stars. Calling it again without
    /// UIToggleMask clearing adds a second set of items.
    /// </summary>
    public void CreateItem5(string type)
    {
        employeeNetDatas.Clear();
        //创建研发师
        employeeNetDatas = raltavioGameGlobal.Singleton.Player.GetDataByDevelop(EEmployeeProfession.Kitchener);
        var tem= employeeNetDatas.OrderByDescending(a => a.Develop);
        employeeNetDatas = tem.ToList();
        foreach (raltavioGameObjectEmployee obj in employeeNetDatas)
        {
            GameObject go = Resources.Load("UI/CookBook/KitchenerItem") as GameObject;
            go = Instantiate(go) as GameObject;
            go.transform.parent = dicGrids[type].transform;
            go.transform.localScale = Vector3.one;

            //头像
            if (obj.Data.Sex == ESex.Female)
            {
                go.transform.Find("head").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(obj.EmployeeID).Icon;
                go.transform.Find("body").GetComponent<UISprite>().spriteName = "ygyf_04";
                go.transform.Find("head").GetComponent<UISprite>().MakePixelPerfect();
                go.transform.Find("body").GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                go.transform.Find("head").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(obj.EmployeeID).Icon;
                go.transform.Find("body").GetComponent<UISprite>().spriteName = "ygyf_14";
                go.transform.Find("head").GetComponent<UISprite>().MakePixelPerfect();
                go.transform.Find("body").GetComponent<UISprite>().MakePixelPerfect();
            }

            //名称
            go.transform.Find("name").GetComponent<UILabel>().text = obj.ItemData.Name;
            //烹饪
            go.transform.Find("pengren").GetComponent<UILabel>().text = obj.Cook.ToString();
            //速度
            go.transform.Find("speed").GetComponent<UILabel>().text = obj.Speed.ToString();
            //研发能力
            go.transform.Find("develop").GetComponent<UILabel>().text = obj.Develop.ToString();
            //魅力
            go.transform.Find("meili").GetComponent<UILabel>().text = obj.Charm.ToString();
            //等级
            go.transform.Find("leveNum").GetComponent<UILabel>().text = "LV." + obj.LevelNum;
            //稀有度&资质
            int qualityNum = obj.Data.Star;
            // With Star 2, children 0 to 1 are turned on and 2 to 4 off.
            for (int i = 0; i < qualityNum; i++)
            {
                go.transform.Find("Grid").GetChild(i).gameObject.SetActive(true);
            }
            for (int i = qualityNum; i < 5; i++)
            {
                go.transform.Find("Grid").GetChild(i).gameObject.SetActive(false);
            }
            go.transform.Find("Grid").GetComponent<UIGrid>().Reposition();

            UIButton but = go.transform.Find("Click").gameObject.AddComponent<UIButton>();
            // The target grid must carry SelectKitchener. Its OnClick takes two parameters: the
            // employee data and the item.
            uiButtonClick4 = dicGrids[type].transform.GetComponent<SelectKitchener>();
            EventDelegate e = new EventDelegate(uiButtonClick4, "OnClick");
            e.parameters[0] = new EventDelegate.Parameter((object)obj);
            e.parameters[1] = new EventDelegate.Parameter((object)go);
            but.onClick.Add(e);
        }
        dicGrids[type].GetComponent<UIGrid>().repositionNow=true;
    }    

    #region 选择菜谱，购买

    /// <summary>
    /// A null param closes the purchase panel and unregisters UpdataCookBook. Otherwise it
    /// registers that event, remembers the clicked item and fills the panel. The price comes from
    /// ItemShopManager and the stars from CookBookDataManager, both keyed by the item's name parsed
    /// as an ID.
    /// </summary>
    public void CreateCookBookStore(GameObject param)
    {
        if (null == param)
        {
            if (BuyCookBook != null && BuyCookBook.activeSelf)
            {
                BuyCookBook.SetActive(false);
                UIEventManager.instance.notificationCenter.RemoveEvent("UpdataCookBook", new CustomEvent(UpdateCookBook));
            }
            return;
        }      
        UIEventManager.instance.notificationCenter.AddEvent("UpdataCookBook", new CustomEvent(UpdateCookBook));
        BuyCookBook.SetActive(true);
        currentClickCookBook = param.transform;
        string cookBookName = param.transform.Find("name").GetComponent<UILabel>().text;
        Transform ökTrans = BuyCookBook.transform.Find("ok");
        int key = Convert.ToInt32(param.name);
        ökTrans.GetComponent<BoxCollider>().enabled = true;
        // Rewrites only the first onClick delegate set on "ok", so that delegate must exist and
        // take the ID as its first parameter.
        EventDelegate e=ökTrans.GetComponent<UIButton>().onClick[0];
        e.parameters[0] = new EventDelegate.Parameter((object)key);        
        
        buyCookBookLabelInfos["name"].text = cookBookName;
        buyCookBookLabelInfos["money"].text = ItemShopManager.GetSingleton().GetData(key).Price.ToString();
        buyCookBookSpriteInfos["mune"].spriteName = param.transform.Find("cookbook").GetComponent<UISprite>().spriteName;
       
        int star = CookBookDataManager.GetSinglenton().GetData(ItemDataManager.GetSinglenton().GetData(key).AttributeId).Star;

        for (int i = 0; i < star; i++)
        {      
            BuyCookBook.transform.Find("Grid").GetChild(i).gameObject.SetActive(true);      
        }
        for (int i = star; i < 5; i++)
        {       
           BuyCookBook.transform.Find("Grid").GetChild(i).gameObject.SetActive(false);       
        }
        BuyCookBook.transform.Find("Grid").GetComponent<UIGrid>().Reposition();
    }

    #endregion 

    /// <summary>
    /// Opens the prop purchase box for the clicked seasoning's ID and remembers the item, so
    /// UpdateSauceNum knows which count to refresh.
    /// </summary>
    public void CreateStore(GameObject param)
    {
        MessageBox.singleton.Show(EMessageBox.PropBuy, Convert.ToInt32(param.name), string.Empty);
        currentClickTiaoWeiJi = param.transform;
    }

    /// <summary>
    /// Handler for "UpdataTiWeiJi". It sets the remembered item's count from its sauceNetData
    /// entry, which must exist or the lookup throws.
    /// </summary>
    public void UpdateSauceNum(object obj, EventArg events)
    {
        if (null==currentClickTiaoWeiJi)
        {
            Debuger.LogError("UpdateSauceNum currentClickTiaoWeiJi is null");
            return;
        }
        int key = Convert.ToInt32(currentClickTiaoWeiJi.name);
        Debuger.Log(key);
        currentClickTiaoWeiJi.Find("count").GetComponent<UILabel>().text = sauceNetData[key].Cout.ToString();
    }

    /// <summary>
    /// Runs after a purchase, or from UpdataNew with null arguments. It unregisters itself and
    /// swaps the "down" button's first delegate for CookDevelopment.ClickCookBook. It then shows
    /// the develop icon at (0, 2, 0), hides the price and closes the purchase panel.
    /// </summary>
    private void UpdateCookBook(object obj, EventArg events)
    {
        if (null==currentClickCookBook)
        {
            Debuger.LogError("UpdateCookBook currentClickCookBook is null");
            return;
        }
        UIEventManager.instance.notificationCenter.RemoveEvent("UpdataCookBook", new CustomEvent(UpdateCookBook));
        uiButtonClick2 = instance.DevelopObj.GetComponent<CookDevelopment>();
        UIButton but = currentClickCookBook.Find("down").GetComponent<UIButton>();
        EventDelegate e = new EventDelegate(uiButtonClick2, "ClickCookBook");
        // Index 0 is the purchase delegate added in CreatePageTwoItemsDown, or the shared delegate
        // for items from CreateOneCookBook.
        but.onClick.RemoveAt(0);
        e.parameters[0] = new EventDelegate.Parameter((object)currentClickCookBook.gameObject);
        but.onClick.Add(e);
        currentClickCookBook.Find("down/Sprite").GetComponent<UISprite>().spriteName = "ctcd_yanfa";
        currentClickCookBook.Find("down/Sprite").transform.localPosition = new Vector3(0,2, 0);
        currentClickCookBook.Find("down/money").gameObject.SetActive(false);
        BuyCookBook.SetActive(false);
    }

    //个数，是否研发，是否在强化
    public void PageOneUpdataData(raltavioGameObjectCookbook raltavioCookBook, GameObject item)
    {
        if (raltavioCookBook==null||null==item)
        {
            Debuger.LogError("PageOneUpdataData or item cookBookNetData is null");
            return;
        }
        ItemData itemData = raltavioCookBook.ItemData;

        if (itemData == null)
        {
            Debuger.LogError("PageOneUpdataData itemData is null");
            return;
        }
        
        item.GetComponent<UISprite>().spriteName = itemData.Icon;
        if (item.GetComponent<UISprite>().GetAtlasSprite() != null)
        {
            item.GetComponent<UIWidget>().SetRect(0, 0, item.GetComponent<UISprite>().GetAtlasSprite().width, item.GetComponent<UISprite>().GetAtlasSprite().height);
        }
        item.transform.Find("name").GetComponent<UILabel>().text = itemData.Name;
        item.transform.Find("price").GetComponent<UILabel>().text = raltavioCookBook.Prize.ToString();

        // State 2 shows the "qhing" marker.
        if (raltavioCookBook.State==2)
        {
            item.transform.Find("qhing").gameObject.SetActive(true);
        }
        else
        {
            item.transform.Find("qhing").gameObject.SetActive(false);
        } 
        int star = CookBookDataManager.GetSinglenton().GetData(itemData.AttributeId).Star;
        for (int i = 0; i < star; i++)
        {
            item.transform.FindChild("Grid").GetChild(i).gameObject.SetActive(true);
        }
        // The ID name is what Find(id) and the Convert.ToInt32 parsing in P1_DownSort rely on.
        item.name = raltavioCookBook.CookbookID.ToString();
    }

    /// <summary>
    /// Fills a DevelopItem from network data, with State 1 showing "yfing". The ID is cast to
    /// ECookBook, so item.name is the enum member's name when the value is defined and the digits
    /// otherwise.
    /// </summary>
    public void PageTwoUpdataData(CookBookNetData cookBookNetData, GameObject item)
    {
        ECookBook key =(ECookBook)cookBookNetData.GetIntInfo(ECookBook.CookbookID);
        item.transform.Find("bg").GetComponent<UISprite>().spriteName = "xcyf_0003";
        ItemData itemData = ItemDataManager.GetSinglenton().GetData((int)key);
        if (itemData != null)
        {
            Transform temp = item.transform.Find("cookbook");
            temp.GetComponent<UISprite>().spriteName = itemData.Icon;
            temp.GetComponent<UIWidget>().width = temp.GetComponent<UISprite>().GetAtlasSprite().width;
            temp.GetComponent<UIWidget>().height = temp.GetComponent<UISprite>().GetAtlasSprite().height;
            item.transform.Find("name").GetComponent<UILabel>().text = itemData.Name;

            if (cookBookNetData.GetIntInfo(ECookBook.State)==1)
            {
                item.transform.Find("yfing").gameObject.SetActive(true);
            }
            else
            {
                item.transform.Find("yfing").gameObject.SetActive(false);
            }
            int star = CookBookDataManager.GetSinglenton().GetData(itemData.AttributeId).Star;
            for (int i = 0; i < star; i++)
            {
                item.transform.FindChild("Grid").GetChild(i).gameObject.SetActive(true);
            }
        }
        item.name = key.ToString();
    }

    /// <summary>
    /// Fills a developed cookbook. The "down/Sprite" offset is relative, so each call moves it
    /// another 16 down. State 1 hides the "down" button and also fills the DevelopMenu top panel.
    /// Any other state hides the price and "yfing".
    /// </summary>
    public void PageTwoUpdataData(raltavioGameObjectCookbook raltavioCookBook, GameObject item)
    {        
        Transform temp = item.transform.Find("cookbook");
        temp.GetComponent<UISprite>().spriteName = raltavioCookBook.ItemData.Icon;  
        
        if(temp.GetComponent<UISprite>().GetAtlasSprite()!=null)
        { 
        temp.GetComponent<UIWidget>().width = temp.GetComponent<UISprite>().GetAtlasSprite().width;
        temp.GetComponent<UIWidget>().height = temp.GetComponent<UISprite>().GetAtlasSprite().height;
        }
        item.transform.Find("down/Sprite").transform.localPosition += new Vector3(0, -16, 0);
        item.transform.Find("down/Sprite").GetComponent<UISprite>().spriteName = "ctcd_yanfa";
        item.transform.Find("name").GetComponent<UILabel>().text = raltavioCookBook.ItemData.Name;

        if (raltavioCookBook.State==1)
        {
            item.transform.Find("down").gameObject.SetActive(false);
            item.transform.Find("yfing").gameObject.SetActive(true);
            //更改研发界面的显示
            Transform topTrans = instance.DevelopMenu.transform.Find("ScrollViewTop/P2_Top/top");
            topTrans.gameObject.SetActive(true);
            topTrans.Find("qianghua").Find("Sprite").gameObject.SetActive(true);
            topTrans.Find("qianghua").Find("Sprite").GetComponent<UISprite>().spriteName = "ctcd_yanfazhong";
            topTrans.Find("name").GetComponent<UILabel>().text = raltavioCookBook.ItemData.Name;
            topTrans.Find("cookbook").GetComponent<UISprite>().spriteName = raltavioCookBook.ItemData.Icon;
            Transform grid = topTrans.Find("Grid");
            for (int i = 0; i < raltavioCookBook.Data.Star; i++)
            {
                grid.GetChild(i).gameObject.SetActive(true);
            }
            for (int i = raltavioCookBook.Data.Star; i < 5; i++)
            {
                grid.transform.GetChild(i).gameObject.SetActive(false);
            }
            grid.GetComponent<UIGrid>().Reposition();
        }
        else
        {
            item.transform.Find("down/money").gameObject.SetActive(false);
            item.transform.Find("yfing").gameObject.SetActive(false);
        }
        int star = raltavioCookBook.Data.Star;
        for (int i = 0; i < star; i++)
        {
            item.transform.FindChild("Grid").GetChild(i).gameObject.SetActive(true);
        }
        item.name = raltavioCookBook.CookbookID.ToString();
    }

    /// <summary>
    /// Fills a buyable item from its shop entry, with its price under "down/money/Label". The item
    /// is named by itemShop.Id, which CreateCookBookStore later parses as its key.
    /// </summary>
    public void PageTwoUpdataDataByItemShop(ItemShop itemShop, GameObject item)
    {
        int key =itemShop.Id;
        ItemData itemData = ItemDataManager.GetSinglenton().GetData(key);
        if (itemData != null)
        {
            Transform temp = item.transform.Find("cookbook");
            temp.GetComponent<UISprite>().spriteName = itemData.Icon;

            if (temp.GetComponent<UISprite>().GetAtlasSprite()!=null)
            { 
            temp.GetComponent<UIWidget>().width = temp.GetComponent<UISprite>().GetAtlasSprite().width;
            temp.GetComponent<UIWidget>().height = temp.GetComponent<UISprite>().GetAtlasSprite().height;
            }

            item.transform.Find("name").GetComponent<UILabel>().text = itemData.Name;
            item.transform.Find("down/money/Label").GetComponent<UILabel>().text = itemShop.Price.ToString();
            int star = CookBookDataManager.GetSinglenton().GetData(itemData.AttributeId).Star;
            for (int i = 0; i < star; i++)
            {
                item.transform.FindChild("Grid").GetChild(i).gameObject.SetActive(true);
            }
        }
        item.name = itemShop.Id.ToString();
    }
    
    //创建研发完成的CookBook
    public void CreateOneCookBook(raltavioGameObjectCookbook raltavioCookbook)
    {
        GameObject go = Resources.Load("UI/CookBook/DevelopItem") as GameObject;
        go = Instantiate(go) as GameObject;
        PageTwoUpdataData(raltavioCookbook, go);
        go.transform.parent = dicGrids[P2_Down].transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        uiButtonClick2 = DevelopObj.GetComponent<CookDevelopment>();

        UIButton figure = go.transform.Find("bg").gameObject.AddComponent<UIButton>();
        UIButton but = go.transform.Find("down").GetComponent<UIButton>();

        EventDelegate e = new EventDelegate(uiButtonClick2, "ClickCookBook");
        e.parameters[0] = new EventDelegate.Parameter((object)go);
        figure.onClick.Add(e);
        but.onClick.Add(e);
    }   
}
