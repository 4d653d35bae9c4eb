/*
 * Drives a recipe-development panel. It fills labels and sprites from the item, recipe and
 * employee tables, and picks the chef with the highest Star value as the developer. It also sends
 * a develop request or a speed-up request to the server, then plays the development steps one at a
 * time. ClickCookBook opens the panel, builds the name-keyed lookups once in InitData and
 * broadcasts "UpdateData"; cd_UpdateData handles that broadcast, and OnDisable unregisters it.
 * DevelopCookBook and QuickCompelete set DevelopType to block repeat requests until ReturnSuccess
 * or ReturnFail clears it. DeveLoping starts the step display: DevelopStart collects the step
 * texts, DevelopNext shows one per call, and Complected ends the sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;
using System.Linq;

/// <summary>
/// The ReturnSuccess and ReturnFail overrides receive the server's answer to the UploadData calls,
/// which pass this object as the receiver.
/// </summary>
public class CookDevelopment : INetWork
{

    /// <summary>
    /// Set in Awake only while it is null, so the first instance to wake keeps the slot and later
    /// instances do not replace it.
    /// </summary>
    public static CookDevelopment instance;
    /// <summary>
    /// Keyed by child object name under "Lableinfo". cd_UpdateData looks up fixed keys such as
    /// "price" and "shicai0", so those children must exist.
    /// </summary>
    public Dictionary<string, UILabel> uiLabels;
    public Dictionary<string, UISprite> uiSprites;
    /// <summary>
    /// Holds every child of "Events", whether or not it has a component, keyed by name.
    /// </summary>
    public Dictionary<string, Transform> uiEvents;
    Transform labelsInfo;
    Transform spritesInfo;
    public EventArg eventArg;
    CookBookData cookBookData;
    void Awake()
    {

        // Sorts by the employee's Star value from the data table, highest first. OrderByDescending
        // is stable, so with Stars 2, 4, 4 the first employee with 4 is chosen.
        List<raltavioGameObjectEmployee> list = raltavioGameGlobal.Singleton.Player.GetDataByDevelop(EEmployeeProfession.Kitchener);
        //排序后开发能力最高的厨师
        if (list.Count > 0)
        {
            employeeNetData = list.OrderByDescending(b => EmployeeDataManager.GetSingleton().GetData(b.EmployeeID).Star).FirstOrDefault();
            employeeID = employeeNetData.EmployeeID;
        }


        if (instance == null)
        {
            instance = this;
        }

        // Find is called on p2_Top, so that field must already refer to an object when Awake runs.
        step = p2_Top.Find("Step");


    }

    /// <summary>
    /// Registers cd_UpdateData on every call. OnDisable removes it, which keeps the registrations
    /// paired each time the panel is shown and hidden.
    /// </summary>
    void InitData()
    {
        UIEventManager.instance.notificationCenter = UINotificationCenter.GetInstance();
        UIEventManager.instance.notificationCenter.AddEvent("UpdateData", cd_UpdateData);
        // The dictionaries are built only on the first call. Later calls reuse them, so children
        // added to the panel afterwards are not picked up.
        if (uiSprites == null && uiLabels == null && uiEvents == null)
        {
            uiLabels = new Dictionary<string, UILabel>();
            uiSprites = new Dictionary<string, UISprite>();
            uiEvents = new Dictionary<string, Transform>();
            labelsInfo = transform.Find("Lableinfo");
            spritesInfo = transform.Find("Spriteinfo");
            events = transform.Find("Events");
            // Children without a UILabel are skipped. Two children with the same name would make
            // Add throw.
            foreach (Transform item in labelsInfo)
            {
                if (item.GetComponent<UILabel>() != null)
                {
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
    /// If the panel is hidden, it is shown and InitData runs before the broadcast below, so the
    /// handler is registered before the event fires.
    /// </summary>
    public void ClickCookBook(GameObject paramObj)
    {
        //点击菜谱进入菜谱开发页面
        if (!gameObject.activeSelf)
        {
            GUIManager.singleton.UISkip(gameObject, true, true, true, null, null);
            InitData();
        }
        // A null argument only opens the panel and leaves its contents as they were.
        if (null == paramObj)
        {
            return;
        }

        // The clicked object's name must parse as an integer item ID, because cd_UpdateData
        // converts it with Convert.ToInt32.
        eventArg = new EventArg(paramObj.transform);
        UIEventManager.instance.notificationCenter.NotificationEvent("UpdateData", null, eventArg);
    }

    //点击研发界面的菜谱详情
    public void ClickShowCookBookMesg(GameObject paramObj)
    {
        // Shows the detail panel first, so a null argument still opens it, just without refreshing
        // its contents.
        GUIManager.singleton.UISkip(CookBookRoot.instance.CookBookMesg, true, true, true, null, null);
        if (null == paramObj)
        {
            return;
        }
        int ID = System.Convert.ToInt32(paramObj.name);
        // The item ID maps to an AttributeId, which is the key into the recipe table.
        int attributeId = ItemDataManager.GetSinglenton().GetData(ID).AttributeId;
        cookBookData = CookBookDataManager.GetSinglenton().GetData(attributeId);
        Transform lableInfo = CookBookRoot.instance.CookBookMesg.transform.Find("Lableinfo");
        Transform spriteInfo = CookBookRoot.instance.CookBookMesg.transform.Find("Spriteinfo/Grid");
        lableInfo.Find("name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(ID).Name.ToString();
        lableInfo.Find("price").GetComponent<UILabel>().text = cookBookData.PriceBegin.ToString();
        lableInfo.Find("se").GetComponent<UILabel>().text = cookBookData.ColorBegin.ToString();
        lableInfo.Find("xiang").GetComponent<UILabel>().text = cookBookData.OdourBegin.ToString();
        lableInfo.Find("wei").GetComponent<UILabel>().text = cookBookData.TasteBegin.ToString();

        //菜谱星级
        int starCount = cookBookData.Star;
        // The first five children of Grid act as star icons. For Star 3, children 0 to 2 are shown
        // and 3 and 4 are hidden.
        for (int i = 0; i < starCount; i++)
        {
            spriteInfo.GetChild(i).gameObject.SetActive(true);
        }
        for (int i = starCount; i < 5; i++)
        {
            spriteInfo.GetChild(i).gameObject.SetActive(false);
        }
        // Re-lays out the grid after the stars are toggled.
        spriteInfo.GetComponent<UIGrid>().Reposition();

    }
    //更新菜谱信息

    public int employeeID;
    public int cookbookID;
    raltavioGameObjectEmployee employeeNetData;
    public void cd_UpdateData(object sender, EventArg events)
    {
        // The clicked object's name doubles as the item ID of the recipe.
        int ID = System.Convert.ToInt32(events.param.name);
        cookbookID = ID;
        int attributeID = ItemDataManager.GetSinglenton().GetData(ID).AttributeId;
        cookBookData = CookBookDataManager.GetSinglenton().GetData(attributeID);

        //开发能力最高的厨师
        List<raltavioGameObjectEmployee> list = raltavioGameGlobal.Singleton.Player.GetDataByDevelop(EEmployeeProfession.Kitchener);
        //排序后开发能力最高的厨师
        if (list.Count > 0)
        {
            // Recomputed on every refresh because the available chefs may have changed since
            // Awake. With none available, employeeNetData becomes null and the chef block below is
            // hidden.
            employeeNetData = list.OrderByDescending(b => EmployeeDataManager.GetSingleton().GetData(b.EmployeeID).Star).FirstOrDefault();
            employeeID = employeeNetData.EmployeeID;
        }
        else
        {
            employeeNetData = null;
        }


        //更新菜谱信息
        uiLabels["name"].text = ItemDataManager.GetSinglenton().GetData(ID).Name.ToString();
        uiLabels["price"].text = cookBookData.PriceBegin.ToString();
        uiLabels["se"].text = cookBookData.ColorBegin.ToString();
        uiLabels["xiang"].text = cookBookData.OdourBegin.ToString();
        uiLabels["wei"].text = cookBookData.TasteBegin.ToString();
        uiLabels["goldLabel"].text = cookBookData.DevelopMoney.ToString();
        transform.Find("Introduction/Panel/Grid/Label").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(ID).Describe;
        uiLabels["chengben"].text = cookBookData.StockPrice.ToString();
        // The sprite name is the item ID itself.
        uiSprites["menuSprite"].spriteName = ID.ToString();
        // Resizes the widget to the atlas sprite's own size only when a sprite with that name
        // exists in the atlas.
        if (uiSprites["menuSprite"].GetComponent<UISprite>().GetAtlasSprite() != null)
        {
            uiSprites["menuSprite"].GetComponent<UIWidget>().width = uiSprites["menuSprite"].GetComponent<UISprite>().GetAtlasSprite().width;
            uiSprites["menuSprite"].GetComponent<UIWidget>().height = uiSprites["menuSprite"].GetComponent<UISprite>().GetAtlasSprite().height;
        }


        // A DevelopNeed value of 0 means the ingredient slot is empty, so its icon and name are
        // hidden. Otherwise the value is an item ID whose Icon and Name are shown.
        if (cookBookData.DevelopNeed_1 != 0)
        {
            uiSprites["shicai0"].gameObject.SetActive(true);
            uiSprites["shicai0"].spriteName = ItemDataManager.GetSinglenton().GetData(cookBookData.DevelopNeed_1).Icon;
            uiLabels["shicai0"].gameObject.SetActive(true);
            uiLabels["shicai0"].text = ItemDataManager.GetSinglenton().GetData(cookBookData.DevelopNeed_1).Name;
        }
        else
        {
            uiSprites["shicai0"].gameObject.SetActive(false);
            uiLabels["shicai0"].gameObject.SetActive(false);
        }
        if (cookBookData.DevelopNeed_2 != 0)
        {
            uiSprites["shicai1"].gameObject.SetActive(true);
            uiSprites["shicai1"].spriteName = ItemDataManager.GetSinglenton().GetData(cookBookData.DevelopNeed_2).Icon;
            uiLabels["shicai1"].gameObject.SetActive(true);
            uiLabels["shicai1"].text = ItemDataManager.GetSinglenton().GetData(cookBookData.DevelopNeed_2).Name;
        }
        else
        {
            uiSprites["shicai1"].gameObject.SetActive(false);
            uiLabels["shicai1"].gameObject.SetActive(false);
        }
        if (cookBookData.DevelopNeed_3 != 0)
        {
            uiSprites["shicai2"].gameObject.SetActive(true);
            uiSprites["shicai2"].spriteName = ItemDataManager.GetSinglenton().GetData(cookBookData.DevelopNeed_3).Icon;
            uiLabels["shicai2"].gameObject.SetActive(true);
            uiLabels["shicai2"].text = ItemDataManager.GetSinglenton().GetData(cookBookData.DevelopNeed_3).Name;
        }
        else
        {
            uiSprites["shicai2"].gameObject.SetActive(false);
            uiLabels["shicai2"].gameObject.SetActive(false);
        }

        // With no server record for this recipe, the chef selector, the "yf" button and the cost
        // label are hidden. Otherwise all three are shown.
        if (CookBookNetDataManager.GetSinglenton().GetDataByKey(ID) == null)
        {
            uiEvents["kitchenerInfo"].Find("kitchener").gameObject.SetActive(false);
            this.events.Find("yf").gameObject.SetActive(false);
            uiLabels["goldLabel"].gameObject.SetActive(false);
        }
        else
        {
            uiEvents["kitchenerInfo"].Find("kitchener").gameObject.SetActive(true);
            this.events.Find("yf").gameObject.SetActive(true);
            uiLabels["goldLabel"].gameObject.SetActive(true);
        }
        // Same five-icon star pattern as in ClickShowCookBookMesg, applied to this panel's own
        // Grid.
        int star = cookBookData.Star;
        for (int i = 0; i < star; i++)
        {
            transform.Find("Grid").GetChild(i).gameObject.SetActive(true);
        }
        for (int i = star; i < 5; i++)
        {
            transform.Find("Grid").GetChild(i).gameObject.SetActive(false);
        }
        transform.Find("Grid").GetComponent<UIGrid>().Reposition();
        if (CookBookNetDataManager.GetSinglenton().GetAllData().ContainsKey(ID))
        {
            // For State 1, the chef comes from the record's stored cookerID instead of the
            // best-Star chef. The panel then shows "yanfaing" instead of "yf", hides the cost and
            // disables the chef collider so it cannot be clicked.
            if (CookBookNetDataManager.GetSinglenton().GetDataByKey(ID).GetIntInfo(ECookBook.State) == 1)
            {
                employeeID = CookBookNetDataManager.GetSinglenton().GetDataByKey(ID).GetIntInfo(ECookBook.cookerID);
                // If no current employee has that ID, employeeNetData becomes null and the chef
                // block is hidden further down.
                employeeNetData = raltavioGameGlobal.Singleton.Player.GetAllEmployee().Where(a => a.EmployeeID == employeeID).FirstOrDefault();
                uiEvents["yf"].gameObject.SetActive(false);
                uiEvents["yanfaing"].gameObject.SetActive(true);
                uiLabels["goldLabel"].gameObject.SetActive(false);
                uiEvents["kitchenerInfo"].Find("kitchener").GetComponent<BoxCollider>().enabled = false;
                uiEvents["kitchenerInfo"].Find("kitchener/Background").GetComponent<UISprite>().spriteName = "an_0003";
            }
            else
            {
                uiEvents["yf"].gameObject.SetActive(true);
                uiEvents["yanfaing"].gameObject.SetActive(false);
                uiLabels["goldLabel"].gameObject.SetActive(true);
                uiEvents["kitchenerInfo"].Find("kitchener").GetComponent<BoxCollider>().enabled = true;
                uiEvents["kitchenerInfo"].Find("kitchener/Background").GetComponent<UISprite>().spriteName = "an_0001";
            }
        }
        else
        {
            // This hide is undone by the chef block below whenever employeeNetData is not null,
            // because that block runs later and sets the same object active.
            uiEvents["kitchenerInfo"].gameObject.SetActive(false);
        }


        //厨师信息
        if (employeeNetData != null)
        {
            uiEvents["kitchenerInfo"].gameObject.SetActive(true);
            uiEvents["kitchenerInfo"].Find("cs_name").GetComponent<UILabel>().text = employeeNetData.EmployeeName;
            uiEvents["kitchenerInfo"].Find("cs_yf").GetComponent<UILabel>().text = employeeNetData.Develop.ToString();

            // employeeID is always set together with employeeNetData in the branches above, so
            // this looks up the Star of the chef being shown.
            int ssss = EmployeeDataManager.GetSingleton().GetData(employeeID).Star;
            for (int i = 0; i < ssss; i++)
            {
                uiEvents["kitchenerInfo"].Find("Grid").GetChild(i).gameObject.SetActive(true);
            }
            for (int i = ssss; i < 5; i++)
            {
                uiEvents["kitchenerInfo"].Find("Grid").GetChild(i).gameObject.SetActive(false);
            }
            uiEvents["kitchenerInfo"].Find("Grid").GetComponent<UIGrid>().Reposition();
            // The body sprite depends on the chef's Sex, while the head icon comes from the item
            // table keyed by employeeID. MakePixelPerfect then resizes both widgets to their
            // sprites.
            if (EmployeeDataManager.GetSingleton().GetData(employeeID).Sex == ESex.Female)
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
        else
        {
            uiEvents["kitchenerInfo"].gameObject.SetActive(false);
        }

    }

    //添加立即研发按钮功能
    bool DevelopType;
    public void DevelopCookBook()
    {
        // A request is already waiting for the server's answer.
        if (DevelopType) return;

        // Re-reads the recipe for cookbookID so that the gold check uses the recipe shown by the
        // last refresh.
        int item = ItemDataManager.GetSinglenton().GetData(cookbookID).AttributeId;
        cookBookData = CookBookDataManager.GetSinglenton().GetData(item);
        // Checks run in order, and the first one that fails shows its message and returns before
        // DevelopType is set. A restaurant whose LockDevelop is false is reported as already
        // developing a recipe.
        if (!raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).LockDevelop)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "已经有菜谱在研发当中！");
            return;
        }
        if (raltavioGameGlobal.Singleton.Player.GetDataByDevelop(EEmployeeProfession.Kitchener) == null)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "没有空闲的厨师了！");
            return;
        }
        if (raltavioGameGlobal.Singleton.Player.RoleGold < cookBookData.DevelopMoney)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "金币不足！");
            return;
        }
        if (this.employeeNetData == null)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "没有可以选择的厨师了!");
            return;
        }

        Debuger.Log("准备研发！");

        JsonObject jd = new JsonObject();

        jd["employeeID"] = employeeID;
        jd["cookbookID"] = cookbookID;


        // Set before UploadData so that clicking again cannot send a second request. ReturnSuccess
        // or ReturnFail clears it.
        DevelopType = true;
        Debuger.Log(employeeID + "--" + cookbookID);

        // The tutorial advances as soon as the request is sent, without waiting for the server
        // reply.
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2004, 4))
        {
            TutorialManager.singleton.NextTutorialStep();

        }
        GameManager.singleton.UploadData("cs.handler.cookbookDevelop", jd, this);

    }
    public void Exit()
    {
        GUIManager.singleton.UISkip(gameObject, true, true, true, null, null);
    }

    void OnDisable()
    {
        // Pairs with the AddEvent in InitData, so reopening the panel does not register the
        // handler twice.
        UIEventManager.instance.notificationCenter.RemoveEvent("UpdateData", cd_UpdateData);
    }


    Transform events;

    /// <summary>
    /// Shown when development starts.
    /// </summary>
    public Transform EventRight;
    /// <summary>
    /// 开始研发成功相关
    /// </summary>
    /// <param name="id">研发项</param>
    public void DeveLoping(int id)
    {
        // Logs the recipe's end time next to the current time.
        Debuger.Log("开发中！" + CookBookNetDataManager.GetSinglenton().GetDataByKey(id).GetIntInfo(ECookBook.EndTime) + "--" + TimeManager.singlenton.NowRealSeconds());
        EventRight.gameObject.SetActive(true);
        // The recipe's row in the list is the grid child named after the recipe ID. It is looked
        // up before Exit hides this panel, and then marked with "yfing".
        Transform temp = CookBookRoot.instance.dicGrids[CookBookRoot.instance.P2_Down].transform.Find(id.ToString());
        Exit();
        temp.Find("yfing").gameObject.SetActive(true);
        temp.Find("down").gameObject.SetActive(false);

        p2_Top.Find("top").gameObject.SetActive(true);

        p2_Top.Find("top/qianghua/Sprite").gameObject.SetActive(false);
        p2_Top.Find("top/name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(id).Name;
        p2_Top.Find("top/cookbook").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(id).Icon;

        Transform star = p2_Top.Find("top/Grid");
        //菜谱星级
        int cookStarCount = CookBookDataManager.GetSinglenton().GetData(ItemDataManager.GetSinglenton().GetData(id).AttributeId).Star;
        for (int i = 0; i < cookStarCount; i++)
        {
            star.GetChild(i).gameObject.SetActive(true);
        }
        for (int i = cookStarCount; i < 5; i++)
        {
            star.GetChild(i).gameObject.SetActive(false);
        }
        // Sets repositionNow, which asks the grid to re-lay itself out on its next update instead
        // of at once.
        star.GetComponent<UIGrid>().repositionNow = true;

        // DevelopStart reads cookbookID, not the id passed in here, so cookbookID should still
        // hold the same recipe.
        DevelopStart();
    }

    public override void ReturnFail()
    {
        // Clears both flags so the player can send a new develop or speed-up request.
        DevelopType = false;

        isQuickCompelete = false;

        Debuger.Log("开发失败！");
    }
    bool isQuickCompelete = false;
    public override void ReturnSuccess()
    {

        DevelopType = false;

        // isQuickCompelete is true only after QuickCompelete has sent a speed-up, so only that
        // reply advances this tutorial task.
        if (isQuickCompelete && TutorialManager.isInTutorialMode && TutorialManager.singleton && TutorialManager.singleton.isTheTask(2005, 1))
        {
            TutorialManager.singleton.NextTutorialStep();
        }
        isQuickCompelete = false;

    }

    //开发
    Transform step;

    /// <summary>
    /// 切换
    /// </summary>
    public void DevelopNext()
    {

        // Shows the text at index stepStrs.Count - cookStep. With 3 steps, the calls show indices
        // 0, 1 and 2 with sprites "ctcd_step0" to "ctcd_step2", and the fourth call, at cookStep
        // 0, hides the step and calls Complected.
        if (cookStep > 0)
        {
            step.Find("Label").GetComponent<UILabel>().text = stepStrs[stepStrs.Count - cookStep];
            step.Find("qianghua/Sprite").GetComponent<UISprite>().spriteName = "ctcd_step" + (stepStrs.Count - cookStep);
        }
        else
        {
            step.gameObject.SetActive(false);
            Complected();
        }

        // During that tutorial task, every call creates a new hand helper under "qianghua" and
        // stores it as the tutorial's lastHand.
        if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2004, 4))
        {
            GameObject prefabHelper = (GameObject)Resources.Load("TaskGuid/14001");
            GameObject helpObj = (GameObject)Object.Instantiate(prefabHelper);
            helpObj.transform.parent = step.transform.FindChild("qianghua");
            helpObj.transform.localPosition = Vector3.zero;
            helpObj.transform.localScale = Vector3.one;
            // 存储一下
            helpObj.transform.name = "HandHelp";

            // Gives the helper its own UIPanel at depth 0 before it is shown.
            helpObj.AddComponent<UIPanel>();
            helpObj.GetComponent<UIPanel>().depth = 0;
            GUIManager.singleton.UISkip(helpObj, false, false, true, null, null);

            TutorialManager.singleton.lastHand = helpObj;
        }
        // Decremented after the display, and also on the completing call, so cookStep goes below
        // zero. Any further calls stay on the completion branch.
        cookStep -= 1;
        // The "zuofan" animation plays on every call, including the completing one.
        temp_Animator.Play("zuofan");
    }
    int cookStep = 0;

    //开发步骤
    List<string> stepStrs = new List<string>();
    /// <summary>
    /// Rebuilds the step list from the restaurant's recipe entry for cookbookID. Empty step texts
    /// are skipped: if steps 1, 2 and 4 have text, stepStrs holds three entries and cookStep starts
    /// at 3.
    /// </summary>
    public void DevelopStart()
    {
        stepStrs.Clear();
        cookStep = 0;
        CookBookData cookbookData = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Cookbooks[cookbookID].Data;
        if (cookbookData.DevelopStep_1 != string.Empty)
        {
            stepStrs.Add(cookbookData.DevelopStep_1);
            cookStep++;
        }
        if (cookbookData.DevelopStep_2 != string.Empty)
        {
            stepStrs.Add(cookbookData.DevelopStep_2);
            cookStep++;
        }
        if (cookbookData.DevelopStep_3 != string.Empty)
        {
            stepStrs.Add(cookbookData.DevelopStep_3);
            cookStep++;
        }
        if (cookbookData.DevelopStep_4 != string.Empty)
        {
            stepStrs.Add(cookbookData.DevelopStep_4);
            cookStep++;
        }

        step.gameObject.SetActive(true);
        // Shows the first step right away, so the first DevelopNext call comes from here rather
        // than from the player.
        DevelopNext();
    }
    public Transform p2_Top = null;
    public Animator temp_Animator = null;
    public void Complected()
    {
        // Shows the top bar with the "ctcd_yanfazhong" sprite, resized to its atlas size.
        Transform qianghua = p2_Top.Find("top/qianghua");


        step.gameObject.SetActive(false);
        p2_Top.Find("top").gameObject.SetActive(true);
        p2_Top.Find("top/qianghua/Sprite").gameObject.SetActive(true);

        qianghua.Find("Sprite").gameObject.SetActive(true);
        qianghua.Find("Sprite").GetComponent<UISprite>().spriteName = "ctcd_yanfazhong";

        qianghua.Find("Sprite").GetComponent<UIWidget>().width = qianghua.Find("Sprite").GetComponent<UISprite>().GetAtlasSprite().width;
        qianghua.Find("Sprite").GetComponent<UIWidget>().height = qianghua.Find("Sprite").GetComponent<UISprite>().GetAtlasSprite().height;

    }

    public void QuickCompelete()
    {
        // Cleared before the checks, so an early return leaves no speed-up marked as pending.
        isQuickCompelete = false;
        if (DevelopType) return;
        List<raltavioGameObjectCookbook> cbData = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).CookbooksDeveloping;
        // The price is read back from the text of the "money" label and parsed as an integer. If
        // RoleRMB is lower, the recharge screen opens and nothing is sent.
        if (raltavioGameGlobal.Singleton.Player.RoleRMB < System.Convert.ToInt32(CookBookRoot.instance.leftLabelInfos["money"].text))
        {
            RechargeAndVipManager.singleton.OpenRecAndVipUI();
            return;
        }
        if (cbData != null && cbData.Count > 0)
        {
            JsonObject jd = new JsonObject();
            jd["nType"] = ETimeFast.Cookbook;
            // Only the first recipe in the restaurant's developing list is sped up.
            jd["itemID"] = cbData[0].CookbookID;
            //发送消息
            DevelopType = true;

            if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2004, 4))
            {
                TutorialManager.singleton.NextTutorialStep();
            }
            GameManager.singleton.UploadData("cs.handler.timeFast", jd, this);
            // Set after the request is sent. ReturnSuccess reads it to decide on the tutorial
            // step.
            isQuickCompelete = true;

            // Disables the confirm button's collider so the speed-up cannot be clicked again.
            CookBookRoot.instance.QuikGameObject.transform.Find("ok").GetComponent<BoxCollider>().enabled = false;
        }
        else
        {

            Debuger.LogError("QuickCompelete cbData is null");
        }
    }

    public void ShowJianJie(GameObject param)
    {
        // Toggles the given object between shown and hidden.
        param.SetActive(!param.activeSelf);
    }

}
