/*
 * Runs a five-tier cooking contest panel: Street, City, Province, Country and World. Each time the
 * panel is enabled, every tier entry is refreshed from SystemDataManager.m_foodMatch; unlocked
 * tiers either show a start button or run a cooldown coroutine that counts down and lowers a skip
 * price. Choosing a tier rebuilds the owned-cookbook list and selects a default cookbook, and
 * StartGame or ResetTime uploads a request while islocked blocks repeat clicks. ReturnSuccess and
 * ReturnFail use m_requestType to tell the replies apart. A successful start feeds GetMyScoreData,
 * which fills the score list and prize slots and then opens the animated result view. When the
 * player's bar finishes it sets addgradeend, and ShowPrize waits for that flag.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// 美食大赛
/// </summary>
public class FoodContest : INetWork
{
    /// <summary>
    /// 三种请求类型
    /// </summary>
    private enum RequestType
    {
        /// <summary>
        /// startGame marks an openMatch upload and resetTime a timeFast upload; Default matches no
        /// case in ReturnSuccess, and ReturnFail treats it like startGame.
        /// </summary>
        startGame,
        resetTime,
        Default,
    }

    //定义当前操作请求类型
    private RequestType m_requestType = RequestType.Default;

    /// <summary>
    /// lightBG becomes the CanDo button's normal sprite once a tier unlocks. The two money sprites
    /// are picked by the currency type read from each tier's OffMoney[0].
    /// </summary>
    private const string lightBG = "an_0004";
    private const string moneyGold = "ggzy_00011";
    private const string moneyRMB = "ggzy_00013";
    /// <summary>
    /// 比赛勋章
    /// </summary>
    private const string goldMedal = "gy_00089";
    /// <summary>
    /// SetCookBookMedalAndStar maps medal value 1 to goldMedal and 2 to sliverMedal, and any other
    /// value that passes its 1..3 filter to copperMedal.
    /// </summary>
    private const string sliverMedal = "gy_00090";
    private const string copperMedal = "gy_00091";
    /// <summary>
    /// Awake keys these tier-word sprites by match id 1..5 in matchTypeWord, and they are drawn as
    /// the child sprite under each medal.
    /// </summary>
    private const string streetMatch = "gy_00092";
    private const string cityMatch = "gy_00093";
    private const string provinceMatch = "gy_00094";
    private const string countryMatch = "gy_00095";
    private const string worldMatch = "gy_00096";
    /// <summary>
    /// 菜谱列表grid
    /// </summary>
    private GameObject grid;
    /// <summary>
    /// 当前菜谱id
    /// </summary>
    private int choicedCookBook = 1;
    /// <summary>
    /// 当前参加的比赛
    /// </summary>
    private int currentTest = 0;
    /// <summary>
    /// 默认菜谱id,等级最高的菜谱
    /// </summary>
    private int defaultCookbookID = 0;
    /// <summary>
    /// 当前菜谱的服务器返回数据--  分数 
    /// </summary>
    private int myCookBookScore = 0;
    /// <summary>
    /// 本地 好友数据列表
    /// </summary>
    private List<FriendFoodMatchData> friendScoreList = new List<FriendFoodMatchData>();
    /// <summary>
    /// 本地菜谱列表
    /// </summary>
    private List<raltavioGameObjectCookbook> allCookBookData = new List<raltavioGameObjectCookbook>();
    /// <summary>
    /// 本地餐馆列表
    /// </summary>
    private List<raltavioGameObjectRestaurant> allRest = new List<raltavioGameObjectRestaurant>();
    /// <summary>
    /// 比赛对应专业词汇
    /// </summary>
    private Dictionary<int, string> matchTypeWord = new Dictionary<int, string>();
    /// <summary>
    /// 倍速对应比赛
    /// </summary>
    private Dictionary<int, string> matchName = new Dictionary<int, string>();

    /// <summary>
    /// 防止用户连续点击的锁
    /// </summary>
    private bool islocked = false;
    /// <summary>
    /// 动画是否结束标准值
    /// </summary>
    private bool addgradeend = false;
    /// <summary>
    /// 跳转cd
    /// </summary>
    private GameObject switchMatch;
    /// <summary>
    /// Holds the medal word that AddGrade sets for the player's result, which WeiShare puts into
    /// the share text. It is only assigned when a medal is won, so after a result with no medal it
    /// keeps the value from an earlier result.
    /// </summary>
    private string modelName = string.Empty;
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so these tables are filled once per instance here.
    /// The matchName values must equal the child object names, because ChoiceContest, ResetTime,
    /// AfterClickContest and ShowMatchResault look entries up by those names.
    /// </summary>
    void Awake()
    {
        grid = transform.Find("RightInfo").Find("CookBookView").Find("Grid").gameObject;
        matchTypeWord.Add(1, streetMatch);
        matchTypeWord.Add(2, cityMatch);
        matchTypeWord.Add(3, provinceMatch);
        matchTypeWord.Add(4, countryMatch);
        matchTypeWord.Add(5, worldMatch);

        matchName.Add(1, "Street");
        matchName.Add(2, "City");
        matchName.Add(3, "Province");
        matchName.Add(4, "Country");
        matchName.Add(5, "World");
    }
    /// <summary>
    /// Re-reads every tier's state each time the panel is shown, so unlocks and cooldowns reflect
    /// the latest m_foodMatch data.
    /// </summary>
    void OnEnable()
    {
        LoadInformation();
    }
    /// <summary>
    /// 刷新列表
    /// </summary>
    public void LoadInformation()
    {
        // The five coroutines run independently, and each one waits a frame before it reads data
        // and touches its entry.
        StartCoroutine(LoadStreet());
        StartCoroutine(LoadCity());
        StartCoroutine(LoadProvince());
        StartCoroutine(LoadCountry());
        StartCoroutine(LoadWorld());
    }

    /// <summary>
    /// 参加按钮倒计时
    /// </summary>
    /// <param name="cdprocess"></param>
    /// <param name="lastTime"></param>
    /// <returns></returns>
    IEnumerator CDTimego(GameObject cdprocess, int matchID,ERoleMatch info, int lastTime)
    {
        // Seeds the bar and the skip price from the remaining seconds. Example: NeedTime 3600 and
        // lastTime 900 give persent = 1 - 900/3600 = 0.75; with totalMoney 40, money = (int)(40 *
        // 0.25) + 1 = 11.
        Transform butt = cdprocess.transform.parent;
        UILabel prize = butt.Find("Label_Prize").GetComponent<UILabel>();

        // OffMoney[1] is the full skip amount for this match id, while OffMoney[0] is the currency
        // type used by the Load coroutines.
        int totalMoney = FoodMatchDataManager.GetSinglenton().GetDataByKey(matchID).OffMoney[1];

        float persent = 1 - (float)lastTime / (float)FoodMatchDataManager.GetSinglenton().GetDataByKey(matchID).NeedTime;

        int money = (int)(totalMoney * (1 - persent)) + 1;
        prize.text = money.ToString();

        // perAdd is one second's share of NeedTime, so each one-second tick of the loop moves the
        // bar by 1/NeedTime.
        float perAdd = 1f / FoodMatchDataManager.GetSinglenton().GetDataByKey(matchID).NeedTime;

        cdprocess.GetComponent<UIProgressBar>().value = persent;
        int hour = 0;
        int minite = 0;
        int seconds = 0;
        // The loop ends when m_foodMatch reports a value below 1 for this match's cooldown field,
        // not when lastTime reaches zero. lastTime is clamped at 0, so the label can read 0:0:0
        // while the loop keeps waiting.
        while (SystemDataManager.m_foodMatch.GetData(info) >= 1)
        {
            cdprocess.GetComponent<UIProgressBar>().value += perAdd;
            persent = cdprocess.GetComponent<UIProgressBar>().value;

            money = (int)(totalMoney * (1 - persent)) + 1;
            // Floors the price at 1 in case the bar value goes past 1 and the product turns
            // negative.
            if (money < 1)
            {
                money = 1;
            }
            prize.text = money.ToString();

            // Example: lastTime 3725 gives hour 1, minite 2 and seconds 5, shown as "1:2:5" with
            // no zero padding.
            hour = lastTime / 3600;
            minite = (lastTime % 3600) / 60;
            seconds = lastTime % 60;
            cdprocess.transform.Find("Label").GetComponent<UILabel>().text = "下次比赛时间" + hour.ToString() + ":" + minite.ToString() + ":" + seconds.ToString();
            yield return new WaitForSeconds(1f);
            if (lastTime > 0)
            {
                lastTime--;
            }
            else
            {
                lastTime = 0;
            }
        }
        // Reloads only the entry whose cooldown ended, so it switches back to CanDo. An id outside
        // 1..5 reloads nothing.
        switch (matchID)
        {
            case 1:
                StartCoroutine(LoadStreet());
                break;
            case 2:
                StartCoroutine(LoadCity());
                break;
            case 3:
                StartCoroutine(LoadProvince());
                break;
            case 4:
                StartCoroutine(LoadCountry());
                break;
            case 5:
                StartCoroutine(LoadWorld());
                break;
            default:
                break;
        }

        // Clears the click lock so a new start or skip request can be sent after a cooldown
        // finishes.
        islocked = false;

        yield return null;
    }
    /// <summary>
    /// 初始化 5大比赛
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadStreet()
    {
        // Street unlocks on intensifyNum >= 4, whereas the other tiers compare openNum with their
        // own id. When the tier is still locked, the early yield break leaves the Condation node,
        // background color and button sprite as they are.
        yield return null;
        Transform street = transform.Find("Street");
        int num = SystemDataManager.m_foodMatch.GetData(ERoleMatch.intensifyNum);
        int cd = SystemDataManager.m_foodMatch.GetData(ERoleMatch.matchTime_1);
        if (num < 4)
        {
            yield break;
        }
        // Unlocking hides the condition text, shows the background at full color and switches the
        // button to the bright sprite.
        street.Find("Condation").gameObject.SetActive(false);
        street.Find("BGSprite").GetComponent<UISprite>().color = Color.white;
        street.Find("CanDo").GetComponent<UIButton>().normalSprite = lightBG;
        // A cd above 0 means the tier is cooling down. TimeManager.singlenton.CountCDTime turns it
        // into the second count that CDTimego starts from.
        if (cd > 0)
        {
            street.Find("CanDo").gameObject.SetActive(false);
            street.Find("CanNotDo").gameObject.SetActive(true);

            //倒计时
            int second = TimeManager.singlenton.CountCDTime(cd);
            Transform buttonCD = street.Find("CanNotDo").Find("Button_Clean");

            // Reads the skip cost from match 1's config. The label first shows the full price, and
            // CDTimego overwrites it on its first step.
            int moneyType = FoodMatchDataManager.GetSinglenton().GetDataByKey(1).OffMoney[0];

            int moneyNum = FoodMatchDataManager.GetSinglenton().GetDataByKey(1).OffMoney[1];

            buttonCD.Find("Label_Prize").GetComponent<UILabel>().text = moneyNum.ToString();
            string spriteName = string.Empty;

            // Currency type 6 shows the moneyRMB icon, and any other type shows moneyGold.
            if (moneyType == 6)
            {
                spriteName = moneyRMB;
            }
            else
            {
                spriteName = moneyGold;
            }
            buttonCD.Find("Sprite").GetComponent<UISprite>().spriteName = spriteName;

            GameObject process = buttonCD.Find("CD").gameObject;

            // Passes match id 1 and its cooldown field, so CDTimego can poll the right value and
            // reload Street when it ends.
            StartCoroutine(CDTimego(process, 1, ERoleMatch.matchTime_1, second));
        }
        else
        {
            street.Find("CanDo").gameObject.SetActive(true);
            street.Find("CanNotDo").gameObject.SetActive(false);
        }

        yield return null;
    }

    /// <summary>
    /// Same flow as LoadStreet for City: unlocked when openNum &gt;= 2, cooldown from matchTime_2,
    /// cost from config key 2.
    /// </summary>
    IEnumerator LoadCity()
    {
        yield return null;

        Transform city = transform.Find("City");
        int openNum = SystemDataManager.m_foodMatch.GetData(ERoleMatch.openNum);
        int cd = SystemDataManager.m_foodMatch.GetData(ERoleMatch.matchTime_2);
        if (openNum < 2)
        {
            yield break;
        }
        city.Find("Condation").gameObject.SetActive(false);

        city.Find("BGSprite").GetComponent<UISprite>().color = Color.white;
        city.Find("CanDo").GetComponent<UIButton>().normalSprite = lightBG;

        if (cd > 0)
        {
            city.Find("CanDo").gameObject.SetActive(false);
            city.Find("CanNotDo").gameObject.SetActive(true);
            //倒计时
            int second = TimeManager.singlenton.CountCDTime(cd);
            Transform buttonCD = city.Find("CanNotDo").Find("Button_Clean");

            int moneyType = FoodMatchDataManager.GetSinglenton().GetDataByKey(2).OffMoney[0];

            int moneyNum = FoodMatchDataManager.GetSinglenton().GetDataByKey(2).OffMoney[1];


            buttonCD.Find("Label_Prize").GetComponent<UILabel>().text = moneyNum.ToString();
            string spriteName = string.Empty;

            if (moneyType == 6)
            {
                spriteName = moneyRMB;
            }
            else
            {
                spriteName = moneyGold;
            }
                buttonCD.Find("Sprite").GetComponent<UISprite>().spriteName = spriteName;
            GameObject process = city.Find("CanNotDo").Find("Button_Clean").Find("CD").gameObject;

            StartCoroutine(CDTimego(process,2, ERoleMatch.matchTime_2, second));
        }
        else
        {
            city.Find("CanDo").gameObject.SetActive(true);
            city.Find("CanNotDo").gameObject.SetActive(false);
        }

        yield return null;
    }

    /// <summary>
    /// Same flow for Province: unlocked when openNum &gt;= 3, cooldown from matchTime_3, cost from
    /// config key 3.
    /// </summary>
    IEnumerator LoadProvince()
    {
        yield return null;

        Transform province = transform.Find("Province");
        int openNum = SystemDataManager.m_foodMatch.GetData(ERoleMatch.openNum);
        int cd = SystemDataManager.m_foodMatch.GetData(ERoleMatch.matchTime_3);
        if (openNum < 3)
        {
            yield break;
        }
        province.Find("Condation").gameObject.SetActive(false);

        province.Find("BGSprite").GetComponent<UISprite>().color = Color.white;
        province.Find("CanDo").GetComponent<UIButton>().normalSprite = lightBG;

        if (cd > 0)
        {
            province.Find("CanDo").gameObject.SetActive(false);
            province.Find("CanNotDo").gameObject.SetActive(true);
            //倒计时
            int second = TimeManager.singlenton.CountCDTime(cd);
            Transform buttonCD = province.Find("CanNotDo").Find("Button_Clean");

            int moneyType = FoodMatchDataManager.GetSinglenton().GetDataByKey(3).OffMoney[0];

            int moneyNum = FoodMatchDataManager.GetSinglenton().GetDataByKey(3).OffMoney[1];
            buttonCD.Find("Label_Prize").GetComponent<UILabel>().text = moneyNum.ToString();
            string spriteName = string.Empty;

            if (moneyType == 6)
            {
                spriteName = moneyRMB;
            }
            else
            {
                spriteName = moneyGold;
            }
            buttonCD.Find("Sprite").GetComponent<UISprite>().spriteName = spriteName;

            GameObject process = province.Find("CanNotDo").Find("Button_Clean").Find("CD").gameObject;

            StartCoroutine(CDTimego(process, 3, ERoleMatch.matchTime_3, second));
        }
        else
        {
            province.Find("CanDo").gameObject.SetActive(true);
            province.Find("CanNotDo").gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Same flow for Country: unlocked when openNum &gt;= 4, cooldown from matchTime_4, cost from
    /// config key 4.
    /// </summary>
    IEnumerator LoadCountry()
    {
        yield return null;

        Transform country = transform.Find("Country");
        int openNum = SystemDataManager.m_foodMatch.GetData(ERoleMatch.openNum);
        int cd = SystemDataManager.m_foodMatch.GetData(ERoleMatch.matchTime_4);
        if (openNum < 4)
        {
            yield break;
        }
        country.Find("Condation").gameObject.SetActive(false);

        country.Find("BGSprite").GetComponent<UISprite>().color = Color.white;
        country.Find("CanDo").GetComponent<UIButton>().normalSprite = lightBG;
        if (cd > 0)
        {
            country.Find("CanDo").gameObject.SetActive(false);
            country.Find("CanNotDo").gameObject.SetActive(true);

            //倒计时
            int second = TimeManager.singlenton.CountCDTime(cd);
            Transform buttonCD = country.Find("CanNotDo").Find("Button_Clean");

            int moneyType = FoodMatchDataManager.GetSinglenton().GetDataByKey(4).OffMoney[0];

            int moneyNum = FoodMatchDataManager.GetSinglenton().GetDataByKey(4).OffMoney[1];

            buttonCD.Find("Label_Prize").GetComponent<UILabel>().text = moneyNum.ToString();

            string spriteName = string.Empty;

            if (moneyType == 6)
            {
                spriteName = moneyRMB;
            }
            else
            {
                spriteName = moneyGold;
            }
            buttonCD.Find("Sprite").GetComponent<UISprite>().spriteName = spriteName;
            GameObject process = country.Find("CanNotDo").Find("Button_Clean").Find("CD").gameObject;

            StartCoroutine(CDTimego(process, 4, ERoleMatch.matchTime_4, second));
        }
        else
        {
            country.Find("CanDo").gameObject.SetActive(true);
            country.Find("CanNotDo").gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// Same flow for World: unlocked when openNum &gt;= 5, cooldown from matchTime_5, cost from
    /// config key 5.
    /// </summary>
    IEnumerator LoadWorld()
    {
        yield return null;
        Transform world = transform.Find("World");
        int openNum = SystemDataManager.m_foodMatch.GetData(ERoleMatch.openNum);
        int cd = SystemDataManager.m_foodMatch.GetData(ERoleMatch.matchTime_5);
        if (openNum < 5)
        {
            yield break;
        }
        world.Find("Condation").gameObject.SetActive(false);

        world.Find("BGSprite").GetComponent<UISprite>().color = Color.white;
        world.Find("CanDo").GetComponent<UIButton>().normalSprite = lightBG;
        if (cd > 0)
        {
            world.Find("CanDo").gameObject.SetActive(false);
            world.Find("CanNotDo").gameObject.SetActive(true);

            //倒计时
            int second = TimeManager.singlenton.CountCDTime(cd);
            Transform buttonCD = world.Find("CanNotDo").Find("Button_Clean");

            int moneyType = FoodMatchDataManager.GetSinglenton().GetDataByKey(5).OffMoney[0];

            int moneyNum = FoodMatchDataManager.GetSinglenton().GetDataByKey(5).OffMoney[1];

            buttonCD.Find("Label_Prize").GetComponent<UILabel>().text = moneyNum.ToString();
            string spriteName = string.Empty;
            if (moneyType == 6)
            {
                spriteName = moneyRMB;
            }
            else
            {
                spriteName = moneyGold;
            }
            buttonCD.Find("Sprite").GetComponent<UISprite>().spriteName = spriteName;

            GameObject process = world.Find("CanNotDo").Find("Button_Clean").Find("CD").gameObject;

            StartCoroutine(CDTimego(process, 5, ERoleMatch.matchTime_5, second));
        }
        else
        {
            world.Find("CanDo").gameObject.SetActive(true);
            world.Find("CanNotDo").gameObject.SetActive(false);
        }
        yield return null;
    }

    /// <summary>
    /// 初始化菜谱列表
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadCookBook()
    {
        // Unity's Destroy is deferred to the end of the frame, so the old rows are still children
        // of the grid while the new rows are added in this same frame.
        foreach (Transform temp in grid.transform)
        {
            GameObject.Destroy(temp.gameObject);
        }

        allCookBookData.Clear();
        allRest.Clear();
        // After the Clear, allRest is replaced by the list the player object returns, and only
        // cookbooks marked IsOwned are copied out of it.
        allRest = raltavioGameGlobal.Singleton.Player.GetRestaurantsList();

        // The default is the owned cookbook with the highest Prize over all restaurants. Nothing
        // resets defaultCookbookID here, so with no owned cookbooks it keeps its previous value.
        int prize = 0;
        // The Prize comparison is strict. Example: owned prizes 3, 7, 7 give prize 7, and
        // defaultCookbookID is the first cookbook that reached 7.
        for (int i = 0; i < allRest.Count; i++)
        {
            raltavioGameObjectRestaurant tempRest = allRest[i];
            foreach (KeyValuePair<int, raltavioGameObjectCookbook> temp in tempRest.Cookbooks)
            {
                if (temp.Value.IsOwned)
                {
                    allCookBookData.Add(temp.Value);
                    if (temp.Value.Prize > prize)
                    {
                        prize = temp.Value.Prize;
                        defaultCookbookID = temp.Value.CookbookID;
                    }
                }
            }
        }

        foreach (raltavioGameObjectCookbook iter in allCookBookData)
        {
            // Each row is named after its CookbookID. ChoiceCookBook parses that name back from a
            // click, and ShowPrize finds the row by it.
            GameObject cookbook = (GameObject)GameObject.Instantiate(Resources.Load("UI/Operation/CookBookItem"));
            cookbook.transform.parent = grid.transform;
            cookbook.transform.localScale = Vector3.one;
            cookbook.transform.localPosition = Vector3.zero;
            cookbook.name = iter.CookbookID.ToString();

            // Clicks land on the BGSprite child, which is why ChoiceCookBook reads the id from the
            // clicked object's parent.
            UIEventListener.Get(cookbook.transform.Find("BGSprite").gameObject).onClick = ChoiceCookBook;

            // UIDragScrollView lets a drag that starts on a row scroll the surrounding list view.
            cookbook.transform.Find("BGSprite").gameObject.AddComponent<UIDragScrollView>();
            cookbook.transform.Find("BGSprite").GetComponent<UIDragScrollView>().scrollView = grid.transform.parent.GetComponent<UIScrollView>();

            // Type 1 draws the medals this cookbook has earned across all five tiers.
            SetCookBookMedalAndStar(cookbook.transform, iter.CookbookID, 1);
        }
        // Resets the scroll position and asks UIGrid to lay out the new rows on its next update.
        grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        grid.GetComponent<UIGrid>().repositionNow = true;
        yield return null;
    }
    /// <summary>
    /// 点击菜谱的回调
    /// </summary>
    /// <param name="gobj"></param>
    private void ChoiceCookBook(GameObject gobj)
    {
        // Passing the panel's own gameObject selects defaultCookbookID. Any other object must be a
        // row's BGSprite whose parent name parses as an int, otherwise Convert.ToInt32 throws.
        Transform choiceCB = transform.Find("RightInfo").Find("CookBookChoiced");

        int cookbookItemID = 0;

        if (gobj == gameObject)
        {
            cookbookItemID = defaultCookbookID;
        }
        else
        {
           cookbookItemID = Convert.ToInt32(gobj.transform.parent.name);
        }
        // choicedCookBook is the id that StartGame sends, that AddGrade names in the tip, and that
        // ShowPrize uses to find the row.
        choicedCookBook = cookbookItemID;
        SetCookBookMedalAndStar(choiceCB, cookbookItemID, 1);
    }

    /// <summary>
    /// 选择比赛项目的回调
    /// </summary>
    /// <param name="gobj"></param>
    public void ChoiceContest(GameObject gobj)
    {
        // The clicked object's name must equal one of the matchName values. If none matches,
        // currentTest keeps its previous value.
        foreach (KeyValuePair<int, string > item in matchName)
        {

            if (item.Value.Equals(gobj.name))
            {
                currentTest = item.Key;
                break;
            }
        }
        // Example: openNum 2 with World (5) chosen gives 2 < 5, so only the message shows. Street
        // (1) is checked against openNum here too, not intensifyNum.
        if (SystemDataManager.m_foodMatch.GetData(ERoleMatch.openNum) < currentTest)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "当前比赛未达到开启条件！", null, null);
            return;
        }
        // Work goes through a coroutine so the cookbook list is rebuilt before the default
        // cookbook is selected.
        StartCoroutine(AfterClickContest());
    }

    /// <summary>
    /// 点击比赛后
    /// </summary>
    /// <returns></returns>
    IEnumerator AfterClickContest()
    {
        // StartCoroutine runs LoadCookBook at once up to its first yield, which comes after the
        // rows are built. So allCookBookData and defaultCookbookID are already updated when
        // ChoiceCookBook(gameObject) runs below.
        StartCoroutine(LoadCookBook());

        Transform right = transform.Find("RightInfo");
        // Finds the chosen tier entry by its matchName so its background sprite can be copied into
        // ContestSp.
        Transform choicedMatch = transform.Find(matchName[currentTest]);
        
        right.Find("ContestSp").GetComponent<UISprite>().spriteName = choicedMatch.Find("BGSprite").GetComponent<UISprite>().spriteName;

        ChoiceCookBook(gameObject);
        // NeedMoney[1] is the entry price shown for the chosen tier.
        right.Find("Label_Price").GetComponent<UILabel>().text = FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).NeedMoney[1].ToString();
        
        // ReturnSuccess makes the same UISkip call on RightInfo after a successful start.
        GUIManager.singleton.UISkip(right.gameObject,true,true,true,null,null);
        yield return null;
    }
    /// <summary>
    /// 开始比赛
    /// </summary>
    public void StartGame()
    {
        // Drops the click while an earlier start or skip request is still pending.
        if (islocked)
        {
            return;
        }
        int medalnum = 0;
        raltavioGameObjectCookbook cookbookdata = null;
        // The selected id must belong to an owned cookbook in allCookBookData; otherwise the error
        // is logged and nothing is sent.
        for (int i = 0; i < allCookBookData.Count; i++)
        {
            if (choicedCookBook == allCookBookData[i].CookbookID)
            {
                cookbookdata = allCookBookData[i];
                break;
            }
        }
        if (cookbookdata == null)
        {
            Debuger.LogError("ChoiceCookBook data Wrong! choicedCookBook id = "+choicedCookBook);
            return;
        }
        // Picks the medal field for the current tier. A currentTest outside 1..5 leaves medalnum
        // at 0, which does not block the start.
        switch (currentTest)
        {
            case 1:
                medalnum = cookbookdata.medal1;
                break;
            case 2:
                medalnum = cookbookdata.medal2;
                break;
            case 3:
                medalnum = cookbookdata.medal3;
                break;
            case 4:
                medalnum = cookbookdata.medal4;
                break;
            case 5:
                medalnum = cookbookdata.medal5;
                break;
            default:
                break;
        }
        // Only value 1, the gold medal in SetCookBookMedalAndStar, blocks a new entry in this
        // tier. Silver, copper or no medal may try again.
        if (medalnum == 1)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "该菜谱已获得当前赛区的金牌，不能再次参加本赛区比赛！", null, null);
            return;
        }
        // The lock and the request type are set before the upload so the reply handlers know which
        // request answered and can release the lock.
        islocked = true;
        m_requestType = RequestType.startGame;

        JsonObject DataBuff = new JsonObject();
        // The server receives the tier id as matchID and the selected cookbook as cookbookID.
        DataBuff.Add("matchID", currentTest);
        DataBuff.Add("cookbookID", choicedCookBook);
        GameManager.singleton.UploadData("cs.handler.openMatch", DataBuff, this);
    }


    /// <summary>
    /// A two-step confirm that uses the IsQuickOff dialog. When the dialog is not active in the
    /// hierarchy, this call opens it and fills it in. When it is already open, the call either
    /// closes it or sends the skip request.
    /// </summary>
    public void ResetTime(GameObject match)
    {
        if (islocked)
        {
            return;
        }
        if (!transform.Find("IsQuickOff").gameObject.activeInHierarchy)
        {
            GUIManager.singleton.UISkip(transform.Find("IsQuickOff").gameObject, true, true, true, null, null);
            // The match argument is the Button_Clean under an entry's CanNotDo node, so its
            // grandparent is the tier entry whose name identifies currentTest.
            switchMatch = match.transform.parent.parent.gameObject;
            foreach (KeyValuePair<int, string> temp in matchName)
            {

                if (temp.Value.Equals(switchMatch.name))
                {
                    currentTest = temp.Key;
                    break;
                }
            }
            Transform match_CD = match.transform;
            // Copies the prize label as it stands, and CDTimego keeps lowering that label every
            // second, so the dialog shows the price at the moment it opened.
            transform.Find("IsQuickOff").Find("Label_Cast").GetComponent<UILabel>().text = match_CD.Find("Label_Prize").GetComponent<UILabel>().text;
            transform.Find("IsQuickOff").Find("MatchName").GetComponent<UILabel>().text = switchMatch.transform.Find("CanDo").Find("Label_Name").GetComponent<UILabel>().text;
            transform.Find("IsQuickOff").Find("MatchSprite").GetComponent<UISprite>().spriteName = switchMatch.transform.Find("BGSprite").GetComponent<UISprite>().spriteName;
        }
        else
        {
            // When the dialog object itself is passed in, it is just closed and no request is
            // sent.
            if (match.name.Equals("IsQuickOff"))
            {
                GUIManager.singleton.UISkip(transform.Find("IsQuickOff").gameObject, true, true, true, null, null);
                return;
            }

            islocked = true;
            m_requestType = RequestType.resetTime;
            JsonObject DataBuff = new JsonObject();
            // nType 2 and the tier id as itemID form the timeFast payload for this skip.
            DataBuff.Add("nType", 2);
            DataBuff.Add("itemID", currentTest);
            GameManager.singleton.UploadData("cs.handler.timeFast", DataBuff, this);
        }
    }

    /// <summary>
    /// itemID is used as an item id for the name and attribute lookups and also as the cookbook
    /// sprite name. Stars: a star count of 3 turns on children 1..3 and turns off 4..5. Type 1
    /// draws earned medals for an owned cookbook, and any other type draws a score-based medal for
    /// a result row.
    /// </summary>
    private void SetCookBookMedalAndStar(Transform cookbook, int itemID, int type = 1)
    {
        int attrID = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
        string name = ItemDataManager.GetSinglenton().GetData(itemID).Name;
        CookBookData cbdata = CookBookDataManager.GetSinglenton().GetData(attrID);
        int star = cbdata.Star;
        cookbook.Find("Label_Name").GetComponent<UILabel>().text = name;
        for (int i = 1; i <= 5; i++)
        {
            if (i <= star)
            {
                cookbook.Find("Star").Find(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                cookbook.Find("Star").Find(i.ToString()).gameObject.SetActive(false);
            }
        }
        cookbook.Find("CookBook").GetComponent<UISprite>().spriteName = itemID.ToString();


        // Type 1 needs the id in allCookBookData; if it is missing, the error is logged and the
        // medal nodes are left as they were.
        if (type == 1)
        {
            raltavioGameObjectCookbook cookbookdata = null;
            for (int i = 0; i < allCookBookData.Count; i++)
            {
                if (itemID == allCookBookData[i].CookbookID)
                {
                    cookbookdata = allCookBookData[i];
                    break;
                }
            }
            if (cookbookdata == null)
            {
                Debuger.LogError("ChoiceCookBook data Wrong! choicedCookBook id = " + itemID);
                return;
            }
            // medalPos collects zero-based tier indexes whose medal value is 1..3. medalType
            // stores all five values by tier index, so medalType[medalPos[i]] gives that tier's
            // medal.
            List<int> medalPos = new List<int>();
            List<int> medalType = new List<int>();

            if (cookbookdata.medal1 > 0 && cookbookdata.medal1 < 4)
            {
                medalPos.Add(0);
            }
            medalType.Add(cookbookdata.medal1);
            if (cookbookdata.medal2 > 0 && cookbookdata.medal2 < 4)
            {
                medalPos.Add(1);
            }
            medalType.Add(cookbookdata.medal2);
            if (cookbookdata.medal3 > 0 && cookbookdata.medal3 < 4)
            {
                medalPos.Add(2);
            }
            medalType.Add(cookbookdata.medal3);
            if (cookbookdata.medal4 > 0 && cookbookdata.medal4 < 4)
            {
                medalPos.Add(3);
            }
            medalType.Add(cookbookdata.medal4);

            if (cookbookdata.medal5 > 0 && cookbookdata.medal5 < 4)
            {
                medalPos.Add(4);
            }
            medalType.Add(cookbookdata.medal5);
            if (medalPos.Count > 0)
            {
                // With an even count, slots start at 4 / count. Example: 2 medals give weigth 2
                // and use slots 2 and 3; 4 medals give weigth 1 and use slots 1 to 4.
                if (medalPos.Count % 2 == 0)
                {
                    cookbook.transform.Find("Medal").Find("Odd").gameObject.SetActive(false);

                    Transform EvenPos = cookbook.transform.Find("Medal").Find("Even");

                    foreach (Transform tra in EvenPos)
                    {
                        tra.gameObject.SetActive(false);
                    }

                    // Integer division relies on the count being 2 or 4, the only even counts up
                    // to five tiers.
                    int weigth = 4 / (medalPos.Count);
                    for (int i = 0; i < medalPos.Count; i++)
                    {
                        Transform per = EvenPos.Find(weigth.ToString());
                        int medalty = medalType[medalPos[i]];
                        if (medalty == 1)
                        {
                            per.GetComponent<UISprite>().spriteName = goldMedal;
                        }
                        else if (medalty == 2)
                        {
                            per.GetComponent<UISprite>().spriteName = sliverMedal;
                        }
                        else
                        {
                            per.GetComponent<UISprite>().spriteName = copperMedal;
                        }
                        // matchTypeWord is keyed by tier id, which is the zero-based index plus 1.
                        per.GetChild(0).GetComponent<UISprite>().spriteName = matchTypeWord[medalPos[i] + 1];
                        per.gameObject.SetActive(true);
                        weigth++;
                    }
                    EvenPos.gameObject.SetActive(true);

                }
                else
                {
                    cookbook.transform.Find("Medal").Find("Even").gameObject.SetActive(false);
                    Transform OddPos = cookbook.transform.Find("Medal").Find("Odd");

                    foreach (Transform tra in OddPos)
                    {
                        tra.gameObject.SetActive(false);
                    }

                    // With an odd count, the start slot centers the row. Example: 1 medal uses
                    // slot 3, 3 medals use slots 2 to 4, and 5 medals use slots 1 to 5.
                    int weigth = 0;
                    if (medalPos.Count == 1)
                    {
                        weigth = 3;
                    }
                    else if (medalPos.Count == 3)
                    {
                        weigth = 2;
                    }
                    else
                    {
                        weigth = 1;
                    }
                    for (int i = 0; i < medalPos.Count; i++)
                    {
                        Transform per = OddPos.Find(weigth.ToString());

                        int medalty = medalType[medalPos[i]];
                        if (medalty == 1)
                        {
                            per.GetComponent<UISprite>().spriteName = goldMedal;
                        }
                        else if (medalty == 2)
                        {
                            per.GetComponent<UISprite>().spriteName = sliverMedal;
                        }
                        else
                        {
                            per.GetComponent<UISprite>().spriteName = copperMedal;
                        }
                        per.GetChild(0).GetComponent<UISprite>().spriteName = matchTypeWord[medalPos[i] + 1];
                        per.gameObject.SetActive(true);
                        weigth++;
                    }

                    OddPos.gameObject.SetActive(true);
                }
            }
            else
            {
                // With no medals earned, both medal rows are hidden.
                cookbook.Find("Medal").Find("Even").gameObject.SetActive(false);
                cookbook.Find("Medal").Find("Odd").gameObject.SetActive(false);
            }
        }
        else
        {
            // The result-row score comes from the parent's name: MySelf uses myCookBookScore, and
            // any other name is a 1-based friend index. Example: parent "2" reads
            // friendScoreList[1].
            int selfScore = 0;
            if (cookbook.parent.name.Equals("MySelf"))
            {
                selfScore = myCookBookScore;
            }
            else
            {
                int index = Convert.ToInt32(cookbook.parent.name)-1;
                selfScore = friendScoreList[index].GetIntData(EFriendFoodMach.score);
            }
            // Only slot 1 of the Odd row is used here, and all of its siblings are hidden first.
            Transform medalPos = cookbook.Find("Medal").Find("Odd").Find("1");
            foreach (Transform tra in medalPos.parent)
            {
                tra.gameObject.SetActive(false);
            }

            FoodMatchData matchdata = FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest);

            // Thresholds are checked from highest to lowest. Example: MedalSco_1 100, MedalSco_2
            // 60, MedalSco_3 30 and a score of 75 show silver, while a score below 30 hides the
            // row.
            if (selfScore >= matchdata.MedalSco_1)
            {
                medalPos.GetComponent<UISprite>().spriteName = goldMedal;
            }
            else if (selfScore >= matchdata.MedalSco_2)
            {
                medalPos.GetComponent<UISprite>().spriteName = sliverMedal;
            }
            else if (selfScore >= matchdata.MedalSco_3)
            {
                medalPos.GetComponent<UISprite>().spriteName = copperMedal;
            }
            else
            {
                cookbook.Find("Medal").Find("Odd").gameObject.SetActive(false);
                return;
            }
            // The word under the medal is the current tier's sprite, not the tier the cookbook may
            // have earned elsewhere.
            medalPos.GetChild(0).GetComponent<UISprite>().spriteName = matchTypeWord[currentTest];
            cookbook.Find("Medal").Find("Odd").gameObject.SetActive(true);
            medalPos.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 显示比赛结果
    /// </summary>
    private void ShowMatchResault()
    {
        // StopAllCoroutines ends every cooldown countdown and any running bar animation before
        // LoadInformation restarts the entry coroutines. GetMyScoreData invokes this method by its
        // name string.
        StopAllCoroutines();
        LoadInformation();
        Transform match = transform.Find("Resault");

        Transform self = match.Find("MySelf");

        match.Find("Tital").GetComponent<UISprite>().spriteName = matchName[currentTest];
        foreach (Transform tra in match.Find("Tips"))
        {
            tra.gameObject.SetActive(false);
        }
        // fullScore is the highest of the player's and friends' scores, so the top bar fills
        // completely. If every score is 0, 0f/0f is NaN and AddGrade's loop condition is false
        // from the start.
        int fullScore = myCookBookScore;
        for (int i = 0; i < friendScoreList.Count; i++)
        {
            if (fullScore < friendScoreList[i].GetIntData( EFriendFoodMach.score))
            {
                fullScore = friendScoreList[i].GetIntData(EFriendFoodMach.score);
            }
        }
        self.Find("Name").GetComponent<UILabel>().text = raltavioGameGlobal.Singleton.Player.RoleName;
        self.Find("Head").GetComponent<UISprite>().spriteName = PlayerHead.GetSlt().GetFHead(raltavioGameGlobal.Singleton.Player.HeadID);
        SetCookBookMedalAndStar(self.Find("CookBookItem"), choicedCookBook, 2);

        // Example: a score of 80 against a top of 100 gives persent 0.8 and per 0.016, so the bar
        // rises in about 50 steps.
        float persent =(float) myCookBookScore / (float)fullScore;
        float per = persent / 50;
        StartCoroutine(AddGrade(self.Find("Grade").gameObject,per,persent,myCookBookScore));
        
        Transform friendGrade = match.Find("FriendGrade");
        // Shows three friend slots and hides any beyond the list's count. Padding in
        // GetMyScoreData keeps the list at three or more entries.
        for (int i = 1; i <= 3; i++)
        {
            if (i <= friendScoreList.Count)
            {
                friendGrade.Find(i.ToString()).Find("Name").GetComponent<UILabel>().text = friendScoreList[i - 1].GetName();
                int headid = friendScoreList[i - 1].GetIntData(EFriendFoodMach.headID);
                friendGrade.Find(i.ToString()).Find("Head").GetComponent<UISprite>().spriteName = PlayerHead.GetSlt().GetFHead(headid);
                SetCookBookMedalAndStar(friendGrade.Find(i.ToString()).Find("CookBookItem"), friendScoreList[i - 1].GetIntData(EFriendFoodMach.cookbookID), 2);
                friendGrade.Find(i.ToString()).gameObject.SetActive(true);
                float persents =(float) friendScoreList[i - 1].GetIntData(EFriendFoodMach.score) / (float)fullScore;
                float pers = persents / 50;
                StartCoroutine(AddGrade(friendGrade.Find(i.ToString()).Find("Grade").gameObject, pers, persents, friendScoreList[i - 1].GetIntData(EFriendFoodMach.score)));
            }
            else
            {
                friendGrade.Find(i.ToString()).gameObject.SetActive(false);
            }
        }
        islocked = false;
        GUIManager.singleton.UISkip(match.gameObject, true, true, true, null, null);
    }
    /// <summary>
    /// 进度条逐渐增加
    /// </summary>
    /// <param name="player"></param>
    /// <param name="per"></param>
    /// <returns></returns>
    IEnumerator AddGrade(GameObject player,float per,float max, int scoreNum)
    {
        // The bar restarts at 0 and adds per each step until it reaches max. A wait shorter than a
        // frame still waits until the next frame, so it advances about once per frame. The score
        // label moves with the bar to x = 10 + value * 60.
        UIProgressBar process = player.GetComponent<UIProgressBar>();
        GameObject score = player.transform.Find("Num").gameObject;
        process.value = 0;
        while (process.value < max)
        {
            process.value += per;
            UILabel scorelabal = score.GetComponent<UILabel>();
            // The number counts up to the score as the bar reaches its share max.
            int text = Mathf.RoundToInt(scoreNum * Mathf.Min(process.value / max, 1f));
            scorelabal.text = text.ToString() + "分";
            score.transform.localPosition = new Vector3(10 + process.value * 60, 0, 0);

            yield return new WaitForSeconds(0.000005f);
        }
        // Only the player's own bar picks the medal tip, and the check compares against the Grade
        // object found under Resault/MySelf.
        if (player == transform.Find("Resault").Find("MySelf").Find("Grade").gameObject)
        {
            string matchName = string.Empty;
            // This local matchName hides the dictionary field of the same name inside this block.
            switch (currentTest)
            {
                case 1:
                    matchName = "街道大赛";
                    break;
                case 2:
                    matchName = "市区大赛";
                    break;
                case 3:
                    matchName = "省市大赛";
                    break;
                case 4:
                    matchName = "全国大赛";
                    break;
                case 5:
                    matchName = "世界大赛";
                    break;
                default:
                    break;
            }
            string name = ItemDataManager.GetSinglenton().GetData(choicedCookBook).Name;
            Transform tips = transform.Find("Resault").Find("Tips");
            foreach (Transform tra in tips)
            {
                tra.gameObject.SetActive(false);
            }
            // Uses the same thresholds in the same order as SetCookBookMedalAndStar type 2, so the
            // tip agrees with the medal on the player's row.
            if (myCookBookScore >= FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_1)
            {
                tips.Find("Gold").GetComponent<UILabel>().text = name;
                tips.Find("Gold").Find("Label_Name").GetComponent<UILabel>().text = "获得" + matchName;
                tips.Find("Gold").gameObject.SetActive(true);
                modelName = "金牌";
            }
            else if (myCookBookScore >= FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_2)
            {
                tips.Find("Sliver").GetComponent<UILabel>().text = name;
                tips.Find("Sliver").Find("Label_Name").GetComponent<UILabel>().text = "获得" + matchName;
                tips.Find("Sliver").gameObject.SetActive(true);
                modelName = "银牌";
            }
            else if (myCookBookScore >= FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_3)
            {
                tips.Find("Copper").GetComponent<UILabel>().text = name;
                tips.Find("Copper").Find("Label_Name").GetComponent<UILabel>().text = "获得" + matchName;
                tips.Find("Copper").gameObject.SetActive(true);
                modelName = "铜牌";
            }
            else
            {
                tips.Find("No").GetComponent<UILabel>().text = "您的" + name + "在比赛中没有获得名次呢，请再接再厉吧！";
                tips.Find("No").gameObject.SetActive(true);
                // addgradeend is set on both paths, so ShowPrize becomes available once the
                // player's bar has finished, medal or not.
                addgradeend = true;
                yield break;
            }
            // The Texiao effect is shown only when a medal was won.
            transform.Find("Resault").Find("Texiao").gameObject.SetActive(true);
            addgradeend = true;
        }
        yield break;
    }

    /// <summary>
    /// 展示奖品
    /// </summary>
    /// <param name="data"></param>
    private void SetPrizeData(List<int[]> data)
    {
        //[ [itemid,num],[],[] ]
        Transform prize = transform.Find("Prize");
        // Four slots named "1" to "4"; realpos is always index + 1. Example: two rewards fill
        // slots 1 and 2 and hide slots 3 and 4. Entries past the fourth are ignored.
        Transform prizeType = null;
        int index = 0;
        int realpos = 1;
        while (index < 4)
        {
            prizeType = prize.Find(realpos.ToString());
            if (index >= data.Count)
            {
                prizeType.gameObject.SetActive(false);
            }
            else
            {
                prizeType.Find("Num").GetComponent<UILabel>().text = "X " + data[index][1];
                // Item id 8 shows the Money node. Any other id is shown as a cookbook piece, with
                // its name, its stars from PieceDataManager and its icon.
                if (data[index][0] == 8)
                {
                    prizeType.Find("Money").gameObject.SetActive(true);
                    prizeType.Find("CookBookChip").gameObject.SetActive(false);
                }
                else
                {
                    prizeType.Find("Money").gameObject.SetActive(false);
                    Transform piece = prizeType.Find("CookBookChip");
                    piece.Find("Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(data[index][0]).Name;
                    int attrID = ItemDataManager.GetSinglenton().GetData(data[index][0]).AttributeId;
                    int star = PieceDataManager.GetSinglenton().GetData(attrID).Star;
                    for (int k = 1; k <= 5; k++)
                    {
                        if (k <= star)
                        {
                            piece.Find("Star").Find(k.ToString()).gameObject.SetActive(true);
                        }
                        else
                        {
                            piece.Find("Star").Find(k.ToString()).gameObject.SetActive(false);
                        }
                    }

                    piece.Find("CookBookSprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(data[index][0]).Icon;
                    // MakePixelPerfect resizes the sprite to its native size after the sprite name
                    // changes.
                    piece.Find("CookBookSprite").GetComponent<UISprite>().MakePixelPerfect();

                    prizeType.Find("CookBookChip").gameObject.SetActive(true);

                }
            }
            index++;
            realpos++;
        }
    }
    /// <summary>
    /// 显示奖品
    /// </summary>
    public void ShowPrize()
    {
        // Refuses to open until the player's bar has finished. The flag is then reset, so a repeat
        // click waits for the next result.
        if (!addgradeend)
        {
            return;
        }
        addgradeend = false;
        transform.Find("Resault").Find("Texiao").gameObject.SetActive(false);
        GUIManager.singleton.UISkip(transform.Find("Resault").gameObject, true, true, true, null, null);
        transform.Find("Prize").gameObject.AddComponent<EventSpecialEffect>().Init(false, false, true);
        GUIManager.singleton.UISkip(transform.Find("Prize").gameObject, true, true, true, null, null);
        // Re-selects the played cookbook through its row's BGSprite, which ChoiceCookBook maps
        // back to the id through the parent name. This refreshes the CookBookChoiced panel.
        ChoiceCookBook(grid.transform.Find(choicedCookBook.ToString()).Find("BGSprite").gameObject);
    }

    public void ClosePrize()
    {
        // The share prompt opens only when the No tip is inactive, which means the last result
        // earned a medal.
        GUIManager.singleton.UISkip(transform.Find("Prize").gameObject, true, true, true, null, null);
        if (!transform.Find("Resault").Find("Tips").Find("No").gameObject.activeSelf)
        {
            GUIManager.singleton.UISkip(transform.Find("WeiShare").gameObject, true, true, true, null, null);
        }
    }

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="but"></param>
    public void WeiShare(GameObject but)
    {
        GUIManager.singleton.UISkip(transform.Find("WeiShare").gameObject, true, true, true, null, null);

        // The share text uses modelName, the medal word set by AddGrade.
        WXShare.singleton.ShareToTimeline(but, "我在舌尖上的中国美食大赛中获得了" + modelName + "，快来和我一起来参加美食大赛吧！", WXShare.ShareType.FoodContest);
    }

    public override void ReturnSuccess(JsonObject data)
    {
        // m_requestType was set just before the upload, so it tells which request this reply
        // answers. The resetTime branch closes the dialog and leaves islocked and m_requestType as
        // they are.
        switch (m_requestType)
        {
            case RequestType.startGame:
                GUIManager.singleton.UISkip(transform.Find("RightInfo").gameObject, true, true, true, null, null);
                islocked = false;
                GetMyScoreData(data);
                break;
            case RequestType.resetTime:
                GUIManager.singleton.UISkip(transform.Find("IsQuickOff").gameObject, true, true, true, null, null);
                break;
            default:

                break;
        }
      
    }

    public override void ReturnFail()
    {
        // Unlocks on any failure. A failed skip opens the recharge and VIP UI instead of showing
        // the generic message.
        islocked = false;
        if (m_requestType == RequestType.resetTime)
        {
            RechargeAndVipManager.singleton.OpenRecAndVipUI();
            return;
        }
        MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "请求失败！！！！", null, null);
    }
    /// <summary>
    /// 获得自己的分数
    /// </summary>
    /// <param name="data"></param>
    private void GetMyScoreData(JsonObject data)
    {
        // All three keys, sco, dataList and prizeList, must be present. Otherwise the data is
        // logged and no result is shown, while ReturnSuccess has already closed RightInfo and
        // cleared the lock.
        object sco;
        object friendscoList;
        object prizeData;
        if (data.TryGetValue("sco", out sco)
            && data.TryGetValue("dataList", out friendscoList)
            && data.TryGetValue("prizeList", out prizeData))
        {
            friendScoreList.Clear();
            myCookBookScore = Convert.ToInt32(sco);
            // Each dataList entry is a positional array read by EFriendFoodMach index from
            // roleName up to 4. The roleName slot becomes the name, and every other slot is
            // converted to an int.
            JsonArray dataArray = (JsonArray)friendscoList;
            for (int i = 0; i < dataArray.Count; i++)
            {
                JsonArray item = (JsonArray)dataArray[i];

                FriendFoodMatchData friendscore = new FriendFoodMatchData();
                for (EFriendFoodMach j = EFriendFoodMach.roleName; (int)j < 5; j++)
                {
                    if (j == EFriendFoodMach.roleName)
                    {
                        friendscore.SetName(System.Convert.ToString(item[(int)j]));
                    }
                    else
                    {
                        friendscore.SetIntData(j, System.Convert.ToInt32(item[(int)j]));
                    }
                }
                friendScoreList.Add(friendscore);
            }
            // Pads the list to three entries with fixed rows whose scores equal this tier's medal
            // thresholds. Example: 1 real entry gets 2 fixed rows added.
            if (dataArray.Count == 0)
            {
                FriendFoodMatchData a = new FriendFoodMatchData();
                a.SetName("风雪");
                a.SetIntData(EFriendFoodMach.cookbookID, 5021);
                a.SetIntData(EFriendFoodMach.headID,12);
                a.SetIntData(EFriendFoodMach.score, FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_3);

                FriendFoodMatchData b = new FriendFoodMatchData();
                b.SetName("小甜甜");
                b.SetIntData(EFriendFoodMach.cookbookID, 5003);
                b.SetIntData(EFriendFoodMach.headID,15);
                b.SetIntData(EFriendFoodMach.score, FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_1);

                FriendFoodMatchData c = new FriendFoodMatchData();
                c.SetName("韩笑笑");
                c.SetIntData(EFriendFoodMach.cookbookID, 5111);
                c.SetIntData(EFriendFoodMach.headID,3);
                c.SetIntData(EFriendFoodMach.score, FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_2);

                friendScoreList.Add(a);
                friendScoreList.Add(b);
                friendScoreList.Add(c);

            }
            else if (dataArray.Count == 1)
            {
                FriendFoodMatchData a = new FriendFoodMatchData();
                a.SetName("风雪");
                a.SetIntData(EFriendFoodMach.cookbookID, 5021);
                a.SetIntData(EFriendFoodMach.headID,12);
                a.SetIntData(EFriendFoodMach.score, FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_3);

                FriendFoodMatchData c = new FriendFoodMatchData();
                c.SetName("韩笑笑");
                c.SetIntData(EFriendFoodMach.cookbookID, 5111);
                c.SetIntData(EFriendFoodMach.headID,3);
                c.SetIntData(EFriendFoodMach.score, FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_2);

                friendScoreList.Add(a);
                friendScoreList.Add(c);
            }
            else if (dataArray.Count == 2)
            {
                FriendFoodMatchData a = new FriendFoodMatchData();
                a.SetName("风雪");
                a.SetIntData(EFriendFoodMach.cookbookID, 5021);
                a.SetIntData(EFriendFoodMach.headID,12);
                a.SetIntData(EFriendFoodMach.score, FoodMatchDataManager.GetSinglenton().GetDataByKey(currentTest).MedalSco_3);

                friendScoreList.Add(a);
            }
            // Each prizeList entry is [itemid, num], which SetPrizeData reads as data[index][0]
            // and data[index][1].
            List<int[]> reward = new List<int[]>();
            JsonArray dataArray2 = (JsonArray)prizeData;
            for (int i = 0; i < dataArray2.Count; i++)
            {
                JsonArray item = (JsonArray)dataArray2[i];
                int[] type = new int[2];
                type[0] = Convert.ToInt32(item[0]);
                type[1] = Convert.ToInt32(item[1]);
                reward.Add(type);
            }
            SetPrizeData(reward);
            // The 0.2 s delay comes before the result view. The method is found by this name
            // string, so renaming ShowMatchResault means updating this string too.
            Invoke("ShowMatchResault", 0.2f);
        }
        else
        {
            Debuger.LogError("frienddataList  wrong ! data = " + data);
        }
    }


    /// <summary>
    /// Starts at 1 and scans every friend without breaking, so the last friend whose name matches
    /// wins. If none matches, the result is 1.
    /// </summary>
    private int GetSexIDByName(string roleName)
    {
        int sexID = 1;
        foreach (KeyValuePair<int, raltavioGameObjectFriend> item in raltavioGameGlobal.Singleton.Friends)
        {
            if (item.Value.FRoleName.Equals(roleName))
            {
                sexID = item.Value.FSexID;
            }
        }
        return sexID;
    }
}
