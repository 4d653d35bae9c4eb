/*
 * Drives the panel for strengthening one cookbook of the current restaurant. ClickCookBook opens
 * the panel, and on open InitData caches its child widgets by name and subscribes cs_UpdateData to
 * the "UpdateData" notification. ClickCookBook then broadcasts the clicked transform, and
 * cs_UpdateData fills every label, sprite and button from that cookbook's data, showing either the
 * ready state or the in-progress state. StrengthCookBook and QuickCompelete send server requests
 * with this object as the callback, and the StrengType flag blocks further requests until a reply
 * clears it. ChangeLeft and ChangeRight step through the top or bottom grid in on-screen order,
 * using lists that OnEnable rebuilds.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;
using System.Linq;

public class CookStrengthen : INetWork
{
    /// <summary>
    /// Set by Awake only when still null, so the first instance to wake keeps it.
    /// </summary>
    public static CookStrengthen instance;
    

    /// <summary>
    /// Cook shown in the panel and sent with the request; 0 means no cook, which StrengthCookBook
    /// refuses.
    /// </summary>
    public int employeeID;

    /// <summary>
    /// ID of the cookbook last shown by cs_UpdateData; StrengthCookBook sends it to the server.
    /// </summary>
    public int cookbookID;

    /// <summary>
    /// 1 or 0 from the sauce checkbox, set only when a request is made; the in-progress view reads
    /// it back to restore the checkbox.
    /// </summary>
    public int isSauce;

    /// <summary>
    /// Keyed by child object name, for example "name", "price" or "shicai0"; the code indexes these
    /// keys directly, so the children must exist under those names.
    /// </summary>
    public Dictionary<string, UILabel> uiLabels;
    public Dictionary<string, UISprite> uiSprites;
    public Dictionary<string, Transform> uiEvents;

    /// <summary>
    /// Stay null until InitData's first run, and InitData tests them to build the dictionaries only
    /// once.
    /// </summary>
    Transform labelsInfo;
    Transform spritesInfo;
    Transform events;
    public Transform EventLeft;
    /// <summary>
    /// Currently selected cookbook transform; its name is the cookbook ID and its tag picks the top
    /// or bottom row.
    /// </summary>
    public EventArg eventArg;
    raltavioGameObjectCookbook raltavioCookBook;

    /// <summary>
    /// Children of the top and bottom grids sorted by local x, ascending here and descending in the
    /// *Revers lists, used for left and right navigation.
    /// </summary>
    List<Transform> orderTop = new List<Transform>();
    List<Transform> orderDown = new List<Transform>();


    List<Transform> orderTopRevers = new List<Transform>();
    List<Transform> orderDownRevers = new List<Transform>();

    /// <summary>
    /// True while a strengthen or quick-finish request awaits a reply; ReturnFail and the
    /// parameterless ReturnSuccess reset it.
    /// </summary>
    bool StrengType = false;

    void Awake()
    {
        var restaurantVos = raltavioGameGlobal.Singleton.Player.GetDataByDevelop(EEmployeeProfession.Kitchener);

        if (restaurantVos.Count > 0)
        {
            // Picks the kitchener with the highest Star; LINQ ordering is stable, so among equal
            // stars the first in the list wins, for example stars 3, 5, 5 give the first 5-star
            // cook.
            employeeID = restaurantVos.OrderByDescending(b => EmployeeDataManager.GetSingleton().GetData(b.EmployeeID).Star).Select(a => a.EmployeeID).FirstOrDefault();
        }

        if (instance == null)
        {
            instance = this;
        }
    }


    void InitData()
    {
        UIEventManager.instance.notificationCenter = UINotificationCenter.GetInstance();
        // Runs on every open, because OnDisable removes this handler and the next open must
        // subscribe it again.
        UIEventManager.instance.notificationCenter.AddEvent("UpdateData", cs_UpdateData);

        // The widget dictionaries are built only on the first call; later calls skip this block.
        if (labelsInfo == null && spritesInfo == null && events == null)
        {
            uiLabels = new Dictionary<string, UILabel>();
            uiSprites = new Dictionary<string, UISprite>();
            uiEvents = new Dictionary<string, Transform>();

            labelsInfo = transform.Find("Lableinfo");
            spritesInfo = transform.Find("Spriteinfo");
            events = transform.Find("Events");


            foreach (Transform item in labelsInfo)
            {
                if (item.GetComponent<UILabel>() != null)
                {
                    // Dictionary.Add throws on a repeated key, so child names under each root must
                    // be unique.
                    uiLabels.Add(item.name, item.GetComponent<UILabel>());
                }
            }

            foreach (Transform item in spritesInfo)
            {
                if (item.GetComponent<UISprite>() != null)
                {
                    uiSprites.Add(item.name, item.GetComponent<UISprite>());
                }
            }
            foreach (Transform item in events)
            {
                uiEvents.Add(item.name, item);
            }

        }
    }


    /// <summary>
    ///  获取点击菜谱信息
    /// </summary>
    /// <param name="paramObj"></param>
	public void ClickCookBook(GameObject paramObj)
    {
        // Only a hidden panel is opened and initialised; when it is already visible, only the data
        // refresh below runs.
        if (!base.gameObject.activeSelf)
        {
            GUIManager.singleton.UISkip(base.gameObject, true, true, true, null, null);
            InitData();
        }

        eventArg = new EventArg(paramObj.transform);
        // Refresh goes through the notification center, which reaches cs_UpdateData through the
        // subscription made in InitData.
        UIEventManager.instance.notificationCenter.NotificationEvent("UpdateData", null, eventArg);
    }

    /// <summary>
    /// 更新信息数据方法
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="events"></param>
    public void cs_UpdateData(System.Object obj, EventArg events)
    {
        int restId = raltavioGameGlobal.Singleton.Player.NowReataurantID;

        // Without a selected transform there is no cookbook ID to read, so nothing is updated.
        if (null == events.param)
        {
            Debuger.LogError("cs_UpdateData param is null");
            return;
        }
        var restaurantVos = raltavioGameGlobal.Singleton.Player.GetDataByDevelop(EEmployeeProfession.Kitchener);

        // Recomputed on each refresh so the best available kitchener is current; with none, 0
        // hides the cook panel in the ready state.
        if (restaurantVos != null && restaurantVos.Count > 0)
        {
            employeeID = restaurantVos.OrderByDescending(b => EmployeeDataManager.GetSingleton().GetData(b.EmployeeID).Star).Select(a => a.EmployeeID).FirstOrDefault();
        }
        else
        {
            employeeID = 0;
        }

        // The clicked object's name must be an integer string, since it is the cookbook ID used
        // for all later lookups.
        int eventName = System.Convert.ToInt32(events.param.name);
        cookbookID = eventName;
        raltavioCookBook = raltavioGameGlobal.Singleton.Player.GetRestaurantById(restId).Cookbooks[eventName];

        uiLabels["name"].text = ItemDataManager.GetSinglenton().GetData(eventName).Name.ToString();
        if (raltavioGameGlobal.Singleton.Player.GetRestaurantById(restId).Cookbooks.ContainsKey(eventName))
        {
            uiLabels["se"].text = raltavioCookBook.Color.ToString();
            uiLabels["xiang"].text = raltavioCookBook.Odour.ToString();
            uiLabels["wei"].text = raltavioCookBook.Taste.ToString();
            uiLabels["price"].text = raltavioCookBook.Prize.ToString();
        }
        //简介
        base.transform.Find("Introduction/Panel/Grid/Label").GetComponent<UILabel>().text = raltavioCookBook.ItemData.Describe;
        uiLabels["chengben"].text = raltavioCookBook.Data.StockPrice.ToString();
        uiLabels["tw_name"].text = ItemDataManager.GetSinglenton().GetData(raltavioCookBook.Data.IntensifySauce).Name.ToString();
        uiLabels["goldLabel"].text = raltavioCookBook.Data.IntensifyMoney.ToString();
        uiSprites["tiaoweiji"].spriteName = raltavioCookBook.Data.IntensifySauce.ToString();
        uiSprites["menuSprite"].spriteName = eventName.ToString();
        // Resizes the menu icon to its atlas sprite's native size, only when the atlas has a
        // sprite with that name.
        if (uiSprites["menuSprite"].GetComponent<UISprite>().GetAtlasSprite() != null)
        {
            uiSprites["menuSprite"].GetComponent<UIWidget>().width = uiSprites["menuSprite"].GetComponent<UISprite>().GetAtlasSprite().width;
            uiSprites["menuSprite"].GetComponent<UIWidget>().height = uiSprites["menuSprite"].GetComponent<UISprite>().GetAtlasSprite().height;
        }

        //1
        if (raltavioCookBook.Data.DevelopNeed_1 != 0)
        {
            uiSprites["shicai0"].gameObject.SetActive(true);
            uiSprites["shicai0"].spriteName = ItemDataManager.GetSinglenton().GetData(raltavioCookBook.Data.DevelopNeed_1).Icon;
            uiLabels["shicai0"].gameObject.SetActive(true);
            uiLabels["shicai0"].text = ItemDataManager.GetSinglenton().GetData(raltavioCookBook.Data.DevelopNeed_1).Name;
        }
        else
        {
            uiSprites["shicai0"].gameObject.SetActive(false);
            uiLabels["shicai0"].gameObject.SetActive(false);
        }
        //2
        if (raltavioCookBook.Data.DevelopNeed_2 != 0)
        {
            uiSprites["shicai1"].gameObject.SetActive(true);
            uiSprites["shicai1"].spriteName = ItemDataManager.GetSinglenton().GetData(raltavioCookBook.Data.DevelopNeed_2).Icon;
            uiLabels["shicai1"].gameObject.SetActive(true);
            uiLabels["shicai1"].text = ItemDataManager.GetSinglenton().GetData(raltavioCookBook.Data.DevelopNeed_2).Name;
        }
        else
        {
            uiSprites["shicai1"].gameObject.SetActive(false);
            uiLabels["shicai1"].gameObject.SetActive(false);
        }
        //3
        if (raltavioCookBook.Data.DevelopNeed_3 != 0)
        {
            uiSprites["shicai2"].gameObject.SetActive(true);
            uiSprites["shicai2"].spriteName = ItemDataManager.GetSinglenton().GetData(raltavioCookBook.Data.DevelopNeed_3).Icon;
            uiLabels["shicai2"].gameObject.SetActive(true);
            uiLabels["shicai2"].text = ItemDataManager.GetSinglenton().GetData(raltavioCookBook.Data.DevelopNeed_3).Name;
        }
        else
        {
            uiSprites["shicai2"].gameObject.SetActive(false);
            uiLabels["shicai2"].gameObject.SetActive(false);
        }
        // State 2 in the server cookbook data is the in-progress state: it shows the working
        // button, hides the cost and locks the cook, buy and sauce controls.
        if (CookBookNetDataManager.GetSinglenton().GetDataByKey(eventName).GetIntInfo(ECookBook.State) == 2)
        {
            uiEvents["qianghua"].gameObject.SetActive(false);
            uiEvents["qianghuaing"].gameObject.SetActive(true);
            uiLabels["goldLabel"].gameObject.SetActive(false);
            int kitchener = CookBookNetDataManager.GetSinglenton().GetDataByKey(eventName).GetIntInfo(ECookBook.cookerID);
            uiEvents["kitchenerInfo"].Find("name").GetComponent<UILabel>().text = raltavioGameGlobal.Singleton.Player.GetEmployeeById(kitchener).EmployeeName;
            uiEvents["kitchenerInfo"].Find("yanfa").GetComponent<UILabel>().text = raltavioGameGlobal.Singleton.Player.GetEmployeeById(kitchener).Develop.ToString();
            uiEvents["kitchenerInfo"].Find("kitchener").GetComponent<BoxCollider>().enabled = false;
            uiEvents["tw_buy"].GetComponent<BoxCollider>().enabled = false;
            uiEvents["checkbox"].GetComponent<BoxCollider>().enabled = false;
            // "an_0003" is the background used for disabled buttons here, and "an_0001" the
            // enabled one in the other branch.
            uiEvents["kitchenerInfo"].Find("kitchener/Background").GetComponent<UISprite>().spriteName = "an_0003";
            uiEvents["tw_buy"].Find("Background").GetComponent<UISprite>().spriteName = "an_0003";
            // Replaces the chosen cook with the one already working, so the star and portrait code
            // below shows that cook.
            employeeID = kitchener;
            if (SystemDataManager.m_SauceDic.ContainsKey(raltavioCookBook.Data.IntensifySauce))
            {
                uiLabels["tw_count"].text = SystemDataManager.m_SauceDic[raltavioCookBook.Data.IntensifySauce].GetIntInfo(ESauce.sauceNum).ToString();
            }
            else
            {
                uiLabels["tw_count"].text = "0";
            }

            // The checkbox mirrors the sauce choice of the last request made from this panel.
            if (isSauce > 0)
            {
                uiEvents["checkbox"].GetComponent<UIToggle>().value = true;
            }
            else
            {
                uiEvents["checkbox"].GetComponent<UIToggle>().value = false;
            }


        }
        else
        {
            uiEvents["qianghua"].gameObject.SetActive(true);
            uiEvents["qianghuaing"].gameObject.SetActive(false);
            uiLabels["goldLabel"].gameObject.SetActive(true);

            uiEvents["kitchenerInfo"].Find("kitchener").GetComponent<BoxCollider>().enabled = true;
            uiEvents["tw_buy"].GetComponent<BoxCollider>().enabled = true;
            uiEvents["kitchenerInfo"].Find("kitchener/Background").GetComponent<UISprite>().spriteName = "an_0001";
            uiEvents["tw_buy"].Find("Background").GetComponent<UISprite>().spriteName = "an_0001";

            // In the ready state the cook panel is hidden when no kitchener exists.
            if (employeeID == 0)
            {
                uiEvents["kitchenerInfo"].gameObject.SetActive(false);
            }
            else
            {
                uiEvents["kitchenerInfo"].gameObject.SetActive(true);
                uiEvents["kitchenerInfo"].Find("name").GetComponent<UILabel>().text = raltavioGameGlobal.Singleton.Player.GetEmployeeById(employeeID).EmployeeName;
                uiEvents["kitchenerInfo"].Find("yanfa").GetComponent<UILabel>().text = raltavioGameGlobal.Singleton.Player.GetEmployeeById(employeeID).Develop.ToString();
            }

            // The sauce checkbox is ticked and clickable only when at least one of this recipe's
            // sauce is owned; a count of 0 unticks and locks it.
            if (SystemDataManager.m_SauceDic.ContainsKey(raltavioCookBook.Data.IntensifySauce) && SystemDataManager.m_SauceDic[raltavioCookBook.Data.IntensifySauce].GetIntInfo(ESauce.sauceNum) > 0)
            {
                uiLabels["tw_count"].text = SystemDataManager.m_SauceDic[raltavioCookBook.Data.IntensifySauce].GetIntInfo(ESauce.sauceNum).ToString();
                uiEvents["checkbox"].GetComponent<UIToggle>().value = true;
                uiEvents["checkbox"].GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                uiLabels["tw_count"].text = "0";
                uiEvents["checkbox"].GetComponent<UIToggle>().value = false;
                uiEvents["checkbox"].GetComponent<BoxCollider>().enabled = false;
            }
        }

        // Star display assumes five children under Grid and a Star of at most 5; for Star 3,
        // children 0 to 2 are shown and 3 to 4 hidden.
        if (employeeID != 0)
        {
            EmployeeData employeeData = EmployeeDataManager.GetSingleton().GetData(employeeID);
            uiEvents["kitchenerInfo"].gameObject.SetActive(true);
            int starNum = employeeData.Star;
            for (int i = 0; i < starNum; i++)
            {
                uiEvents["kitchenerInfo"].Find("Grid").GetChild(i).gameObject.SetActive(true);
            }
            for (int i = starNum; i < 5; i++)
            {
                uiEvents["kitchenerInfo"].Find("Grid").GetChild(i).gameObject.SetActive(false);
            }

            uiEvents["kitchenerInfo"].Find("Grid").GetComponent<UIGrid>().Reposition();
            // Head icon comes from item data by employee ID; only the body sprite differs between
            // female and other cooks.
            if (employeeData.Sex == ESex.Female)
            {
                uiEvents["kitchenerInfo"].Find("head").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(employeeID).Icon;
                uiEvents["kitchenerInfo"].Find("body").GetComponent<UISprite>().spriteName = "ygyf_04";
                uiEvents["kitchenerInfo"].Find("head").GetComponent<UISprite>().MakePixelPerfect();
                uiEvents["kitchenerInfo"].Find("body").GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                uiEvents["kitchenerInfo"].Find("head").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(employeeID).Icon;
                uiEvents["kitchenerInfo"].Find("body").GetComponent<UISprite>().spriteName = "ygyf_14";
                uiEvents["kitchenerInfo"].Find("head").GetComponent<UISprite>().MakePixelPerfect();
                uiEvents["kitchenerInfo"].Find("body").GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        // Points the sauce buy button's first click parameter at this recipe's sauce item in the
        // P3_Center grid, found by the sauce ID as child name.
        uiEvents["tw_buy"].GetComponent<UIButton>().onClick[0].parameters[0] = new EventDelegate.Parameter(CookBookRoot.instance.dicGrids[CookBookRoot.instance.P3_Center].transform.Find(raltavioCookBook.Data.IntensifySauce.ToString()).gameObject);

        #region 强化星
        // Same five-slot star display as the cook's, here for the cookbook's own Star value.
        int num = raltavioCookBook.Data.Star;

        for (int i = 0; i < num; i++)
        {
            base.transform.Find("Grid").GetChild(i).gameObject.SetActive(true);
        }
        for (int i = num; i < 5; i++)
        {
            base.transform.Find("Grid").GetChild(i).gameObject.SetActive(false);
        }
        base.transform.Find("Grid").GetComponent<UIGrid>().Reposition();
        #endregion
    }
    /// <summary>
    /// 强化菜谱方法
    /// </summary>
    public void StrengthCookBook()
    {
        // Checks run in this order: pending request, another recipe already in progress, no cook,
        // all three stats at their maximum; the first failing check shows its message and stops.
        if (StrengType)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "正在等待服务器返回数据!");
            return;
        }

        if (!raltavioGameGlobal.Singleton.Player.GetNowRestaurant().LockStrengthen)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "已经有菜谱在研发当中！");
            return;
        }

        if (this.employeeID == 0)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "没有空闲的厨师了！");
            return;
        }

        // Blocks only when colour, odour and taste have all reached their maximums; if any stat is
        // below its cap, strengthening is allowed.
        if ((raltavioCookBook.Data.ColorMax <= raltavioCookBook.Color) && (raltavioCookBook.Data.OdourMax <= raltavioCookBook.Odour) && (raltavioCookBook.Data.TasteMax <= raltavioCookBook.Taste))
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "强化已经达到上限了！");
            return;
        }

        if (uiEvents["checkbox"].GetComponent<UIToggle>().value == true)
        {
            isSauce = 1;
        }
        else
        {
            isSauce = 0;
        }

        // Gold is only compared here, not deducted; the request is sent only when RoleGold covers
        // IntensifyMoney.
        if (raltavioGameGlobal.Singleton.Player.RoleGold >= raltavioCookBook.Data.IntensifyMoney)
        {
            JsonObject json = new JsonObject();
            json.Add("employeeID", this.employeeID);
            json.Add("cookbookID", cookbookID);
            json.Add("isSauce", isSauce);
            //试图打印一下调试信息
            Debuger.Log(isSauce + "--" + employeeID + "--" + cookbookID);
            // Advances the tutorial step before the upload when the tutorial is on task 2006, step
            // 4.
            if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2006, 4))
            {
                TutorialManager.singleton.NextTutorialStep();
            }
            GameManager.singleton.UploadData("cs.handler.cookbookIntensify", json, this);

            // Set after sending so further presses show the waiting message until ReturnFail or
            // ReturnSuccess clears it.
            StrengType = true;
        }
        else
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "金币不足！");
        }


    }

    /// <summary>
    /// 退出方法
    /// </summary>
    public void Exit()
    {
        // Makes the same UISkip call that ClickCookBook uses to open the panel.
        GUIManager.singleton.UISkip(base.gameObject, true, true, true, null, null);
    }

    void OnEnable()
    {
        // Rebuilds the navigation order on each enable, so it reflects grid positions at that
        // moment.
        InitOrderTranData("top");
        UIEventManager.instance.notificationCenter.AddEvent("UpdataTiWeiJi", UpdateStrengthSauceNum);
    }

    void OnDisable()
    {
        // Unsubscribes both handlers; "UpdateData" is subscribed again by InitData on the next
        // open.
        UIEventManager.instance.notificationCenter.RemoveEvent("UpdateData", cs_UpdateData);
        UIEventManager.instance.notificationCenter.RemoveEvent("UpdataTiWeiJi", UpdateStrengthSauceNum);
    }


    /// <summary>
    /// 强化中
    /// </summary>
    /// <param name="id">菜谱ID</param>
    public void Strengthing(int id)
    {
        Debuger.Log("强化中！");
        //首页强化菜
        Transform tran = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P1_Top].transform.Find(id.ToString());
        if (null == tran)
        {
            tran = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P1_Down].transform.Find(id.ToString());
        }
        tran.Find("qhing").gameObject.SetActive(true);

        EventLeft.gameObject.SetActive(true);



        // Closes the panel, then sets its widgets to the in-progress look so a reopen before the
        // next refresh still shows the locked state.
        Exit();

        uiEvents["qianghua"].gameObject.SetActive(false);
        uiEvents["qianghuaing"].gameObject.SetActive(true);
        uiLabels["goldLabel"].gameObject.SetActive(false);



        uiEvents["kitchenerInfo"].Find("kitchener").GetComponent<BoxCollider>().enabled = false;
        uiEvents["checkbox"].GetComponent<BoxCollider>().enabled = false;
        uiEvents["tw_buy"].GetComponent<BoxCollider>().enabled = false;
        uiEvents["kitchenerInfo"].Find("kitchener/Background").GetComponent<UISprite>().spriteName = "an_0003";
        uiEvents["tw_buy"].Find("Background").GetComponent<UISprite>().spriteName = "an_0003";
    }

    public override void ReturnFail()
    {

        Debuger.Log("强化失败！");
        // Clears the pending flag so the player can retry.
        StrengType = false;

    }

    public override void ReturnSuccess()
    {

        StrengType = false;
    }

    /// <summary>
    /// Sets the prompt's particle flag only when the reply has a "pom" value that converts to an
    /// integer above 0; otherwise it stays false.
    /// </summary>
    public override void ReturnSuccess(JsonObject data)
    {


        object obj = null;
        data.TryGetValue("pom", out obj);

        CookBookPrompt.instance.isShowParticle = false;
        if (obj != null&&System.Convert.ToInt32(obj)>0)
        {
            CookBookPrompt.instance.isShowParticle = true;
            return;
        }
    }


    /// <summary>
    /// Handler for "UpdataTiWeiJi": the "tiaoweiji" sprite name is the sauce ID set by
    /// cs_UpdateData, so it doubles as the lookup key.
    /// </summary>
    public void UpdateStrengthSauceNum(System.Object obj, EventArg events)
    {
        int key = System.Convert.ToInt32(uiSprites["tiaoweiji"].spriteName);
        // Here the checkbox is enabled and ticked whenever the sauce has an entry, even with a
        // count of 0, unlike the ready-state rule in cs_UpdateData.
        if (SystemDataManager.m_SauceDic.ContainsKey(key))
        {
            int num = SystemDataManager.m_SauceDic[key].GetIntInfo(ESauce.sauceNum);
            uiLabels["tw_count"].text = num.ToString();
            uiEvents["checkbox"].GetComponent<BoxCollider>().enabled = true;
            uiEvents["checkbox"].GetComponent<UIToggle>().value = true;
        }
        else
        {
            uiLabels["tw_count"].text = "0";
            uiEvents["checkbox"].GetComponent<UIToggle>().value = false;
            uiEvents["checkbox"].GetComponent<BoxCollider>().enabled = false;
        }
    }

    //立即完成
    public void QuickCompelete()
    {
        if (StrengType)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "正在等待服务器返回数据!");
            return;
        }
        List<raltavioGameObjectCookbook> raltavioGameObjectCookbook = raltavioGameGlobal.Singleton.Player.GetNowRestaurant().CookbooksStrengthen;
        // Price comes from the integer text in CookBookRoot's "money" label; too little RMB opens
        // the recharge screen instead of sending.
        if (raltavioGameGlobal.Singleton.Player.RoleRMB < System.Convert.ToInt32(CookBookRoot.instance.leftLabelInfos["money"].text))
        {
            RechargeAndVipManager.singleton.OpenRecAndVipUI();
            return;
        }


        if (raltavioGameObjectCookbook != null && raltavioGameObjectCookbook.Count > 0)
        {
            JsonObject json = new JsonObject();
            json.Add("nType", ETimeFast.Cookbook);

            // Speeds up the first cookbook in the restaurant's strengthen list.
            json.Add("itemID", raltavioGameObjectCookbook[0].CookbookID);
            GameManager.singleton.UploadData("cs.handler.timeFast", json, this);

            // Disables the confirm button and sets the pending flag so the request cannot be sent
            // twice.
            CookBookRoot.instance.QuikGameObject.transform.Find("ok").GetComponent<BoxCollider>().enabled = false;
            StrengType = true;

        }
        else
        {
            Debuger.LogError("CookbooksStrengthen is null error");
        }

    }

    /// <summary>
    /// 显示简介界面
    /// </summary>
    /// <param name="param"></param>
    public void ShowJianJie(GameObject param)
    {
        // Toggles the given object, so the same button both shows and hides the introduction.
        param.SetActive(!param.activeSelf);
    }

    /// <summary>
    /// 向左切菜
    /// </summary>
    public void ChangeLeft()
    {
        if (eventArg == null)
        {
            Debuger.LogError("current select cookbook is null");
            return;
        }
        Transform tempTran = eventArg.param;

        // Tag "top" selects the top row lists; any other tag uses the bottom row.
        if (tempTran.tag == "top")
        {
            // The descending list yields the nearest item to the left first; when none is left of
            // the current one, it wraps to the rightmost item. With x at 0, 100 and 200, 100 goes
            // to 0 and 0 wraps to 200.
            foreach (var item in orderTopRevers)
            {
                if (item.localPosition.x < eventArg.param.localPosition.x)
                {
                    eventArg = new EventArg(item);
                    // Calls the handler directly, not through the notification center.
                    cs_UpdateData(null, eventArg);
                    return;
                }
            }

            eventArg = new EventArg(orderTop[orderTop.Count - 1]);
            cs_UpdateData(null, eventArg);
        }
        else
        {
            foreach (var item in orderDownRevers)
            {
                if (item.localPosition.x < eventArg.param.localPosition.x)
                {
                    eventArg = new EventArg(item);
                    cs_UpdateData(null, eventArg);
                    return;
                }
            }

            eventArg = new EventArg(orderDown[orderDown.Count - 1]);
            cs_UpdateData(null, eventArg);
        }



    }

    /// <summary>
    /// 向右切菜
    /// </summary>
    public void ChangeRight()
    {
        if (eventArg == null)
        {
            Debuger.LogError("current select cookbook is null");
            return;
        }

        Transform tempTran = eventArg.param;

        if (tempTran.tag == "top")
        {
            // The ascending list yields the nearest item to the right first; past the rightmost it
            // wraps to the leftmost. With x at 0, 100 and 200, 100 goes to 200 and 200 wraps to 0.
            foreach (var item in orderTop)
            {
                if (item.localPosition.x > eventArg.param.localPosition.x)
                {
                    eventArg = new EventArg(item);
                    cs_UpdateData(null, eventArg);
                    return;
                }
            }

            eventArg = new EventArg(orderTop[0]);
            cs_UpdateData(null, eventArg);
        }
        else
        {
            foreach (var item in orderDown)
            {
                if (item.localPosition.x > eventArg.param.localPosition.x)
                {
                    eventArg = new EventArg(item);
                    cs_UpdateData(null, eventArg);
                    return;
                }
            }

            eventArg = new EventArg(orderDown[0]);
            cs_UpdateData(null, eventArg);
        }
    }




    /// <summary>
    /// Reads the children of the top and bottom grids and stores each row sorted by local x in both
    /// directions; the type argument is not read.
    /// </summary>
    private void InitOrderTranData( string type)
    {
        UIGrid topGrid = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P1_Top];
        
        orderTop.Clear();
        foreach (var item in topGrid.transform)
        {
            orderTop.Add((Transform)item);
        }
        // The descending copy is taken before orderTop is replaced by its ascending sort; both
        // hold the same transforms.
        orderTopRevers = orderTop.OrderByDescending(a => a.localPosition.x).ToList(); 
        orderTop = orderTop.OrderBy(a => a.localPosition.x).ToList();




        UIGrid downGrid = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P1_Down];
        
        orderDown.Clear();
        foreach (var item in downGrid.transform)
        {
            orderDown.Add((Transform)item);
        }
        orderDownRevers = orderDown.OrderByDescending(a => a.localPosition.x).ToList();
        orderDown = orderDown.OrderBy(a => a.localPosition.x).ToList();
        
    }
}
