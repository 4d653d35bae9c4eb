/*
 * Drives the restaurant advertising panel. It copies the player and server ad state into local
 * fields, picks the four ad slots for the restaurant's level, and draws each slot either as a
 * startable offer or as the running ad's progress view; it also shows tips and a guide hand.
 * RefreshAdData has to run before the slot-drawing methods, because it sets uData, serverAdData,
 * flag and currentAdData, which they all read. When AdvertID and AdvertTime are both zero, no ad
 * is running; otherwise the running ad's id and end time drive the per-frame progress bar and
 * remaining-days label in Update. SendToServer handles a slot button press, and InitAdData redraws
 * everything from the current SystemDataManager.adData.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdvertisementManager : MonoBehaviour
{
    public static AdvertisementManager singleton;
    public AdvertNetData serverAdData;
    public GameObject AdUIFlag;
    public int isFirstPlay;
    public GameObject adTips;
    public GameObject operateUI;
    public GameObject adUI;
    /// <summary>
    /// Four slots indexed by PosNum - 1, filled by GetLevelNumData.
    /// </summary>
    private AdvertisementData[] currentAdData;
    public UILabel tipContent;
    /// <summary>
    /// Set when SendToServer sends a start request; InitAdData reads it to play the start effect
    /// once, then clears it.
    /// </summary>
    private bool isAdReady;
    /// <summary>
    /// Lets Update play the "damuzhi" animation once, when the flag is next shown after a start
    /// effect.
    /// </summary>
    private bool isDamuzhiCanShow;
    /// <summary>
    /// -1 means no ad id is known; FinishTips stops early on it.
    /// </summary>
    public int currentAdId = -1;
    public int currentFamousNum;
    /// <summary>
    /// True while an ad runs; Update shows AdUIFlag and the progress view only in this state, and
    /// SendToServer refuses new ads.
    /// </summary>
    public bool isAdvertisrmenting;
    private Animator animator;
    public GameObject adSpecialEffect;
    public UISlider advertisrmentingSlider;
    /// <summary>
    /// End time of the running ad on the same scale as TimeManager.NowGameSeconds, copied from
    /// serverAdData.AdvertTime in InitHaveAdData.
    /// </summary>
    public int lastAdTime;
    /// <summary>
    /// Running ad's StillTime; Update multiplies it by SystemDataManager.realTimeToGame to get the
    /// full span on the game-seconds scale.
    /// </summary>
    public int currentAdStillTime;
    public UILabel lastAdTimeNum;
    private raltavioGameObjectPlayer uData;
    /// <summary>
    /// Slot roots taken from adUI's children in hierarchy order; slot i's widgets are found under
    /// AdContent[i].
    /// </summary>
    private Transform[] AdContent;
    public bool isAdGuideModel;
    public GameObject adGuideStep_1;
    public GameObject adGuideStep_2;
    public GameObject adGuideStep_3;
    private GameObject guideHand;
    /// <summary>
    /// Guide stage from 1 to 3; each step method advances only from the stage just before it.
    /// </summary>
    private int step;
    /// <summary>
    /// Per-slot copy of AdvertFirst_0..3; 1 shows the slot as unlocked and lets SendToServer start
    /// it, 0 rejects the press.
    /// </summary>
    private int[] flag;

    private void Start()
    {
        // The arrays must exist before RefreshAdData, which writes into flag and currentAdData.
        flag = new int[4];
        singleton = this;
        animator = AdUIFlag.transform.Find("Damuzhi").GetComponent<Animator>();
        animator.Play("laba02");
        currentAdData = new AdvertisementData[4];
        int num = 0;
        AdContent = new Transform[4];
        // AdContent holds four entries, so adUI needs at most four children; their order decides
        // which slot each one is.
        foreach (Transform transform in adUI.transform)
        {
            AdContent[num] = transform;
            num++;
        }
        this.RefreshAdData();
        // Both zero means no running ad, so only the building icon is updated, depending on
        // whether some slot's requirements are met.
        if ((serverAdData.AdvertID == 0) && (serverAdData.AdvertTime == 0))
        {
            if (this.IsAdAvaliable())
            {
                BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.ads);
            }
            else
            {
                BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.ads);
            }
        }
        else
        {
            // A running ad found at startup is marked so that Update shows the flag; the slot
            // widgets are not drawn here.
            this.isAdvertisrmenting = true;
            this.currentAdId = this.serverAdData.AdvertID;
            raltavioDrawGameObject.Singleton.CurrentRestaurant.CusManager.GetCustomerData();
        }
    }

    private void Update()
    {
        if (this.isAdvertisrmenting)
        {
            if (!this.AdUIFlag.activeSelf)
            {
                this.AdUIFlag.SetActive(true);
                if (this.isDamuzhiCanShow)
                {
                    this.animator.Play("damuzhi");
                    this.isDamuzhiCanShow = false;
                }
            }
            // The slider is bound only once InitHaveAdData has found the running slot, so until
            // then nothing here updates.
            if (this.advertisrmentingSlider != null)
            {
                int timeTick = TimeManager.singlenton.NowGameSeconds();
                // Fraction elapsed: with a full span of 100 and 25 remaining, the value is 1 -
                // 25/100 = 0.75.
                this.advertisrmentingSlider.value = 1f - (((float)(this.lastAdTime - timeTick)) / ((float)(this.currentAdStillTime * SystemDataManager.realTimeToGame)));
                AdvertisementData data = AdvertisementDataManager.GetSingleton().GetData(this.currentAdId);
                if (data != null)
                {
                    if (timeTick < this.lastAdTime)
                    {
                        // Whole remaining units of 0x15180 are shown, rounded up except when they
                        // equal the full duration's unit count. For a 3-unit ad, exactly 3 units
                        // left shows 3; 2.5 left gives 2, which differs from 3, so 2 + 1 = 3 is
                        // shown.
                        if ((this.lastAdTime - timeTick) / 0x15180 == ((data.StillTime * SystemDataManager.realTimeToGame) / 0x15180))
                        {
                            this.lastAdTimeNum.text = "剩余时间：" + (((this.lastAdTime - timeTick) / 0x15180)) + "天";
                        }
                        else
                        {
                            this.lastAdTimeNum.text = "剩余时间：" + (((this.lastAdTime - timeTick) / 0x15180) + 1) + "天";
                        }
                    }
                }
                else
                {
                    Debuger.LogError("currentAdData is NUll");
                }
            }
        }
        else if (this.AdUIFlag.activeSelf)
        {
            this.AdUIFlag.SetActive(false);
        }
    }

    /// <summary>
    /// IsNewAdAvailable compares the previous snapshot in serverAdData with the live
    /// SystemDataManager.adData, so it must run before RefreshAdData replaces that snapshot.
    /// </summary>
    public void JudgeShowTipOrNot()
    {
        if (this.IsNewAdAvailable())
        {
            this.ShowFirstTip();
        }
        this.RefreshAdData();
    }

    /// <summary>
    /// Spawns the guide hand and parents it to step 1 with its local transform reset, so it sits
    /// exactly on that anchor.
    /// </summary>
    public void OpenAdGuide()
    {
        this.isAdGuideModel = true;
        this.guideHand = UnityEngine.Object.Instantiate(Resources.Load("Advertisement/AdGuideHand"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        this.guideHand.transform.parent = this.adGuideStep_1.transform;
        this.guideHand.transform.localPosition = new Vector3(0f, 0f, 0f);
        this.guideHand.transform.localScale = new Vector3(1f, 1f, 1f);
        this.step = 1;
    }

    public void IsAdGuideStepTwo()
    {
        if (((this.isAdGuideModel && (this.guideHand != null)) && (this.step == 1)))
        {
            this.guideHand.transform.parent = this.adGuideStep_2.transform;
            this.guideHand.transform.localPosition = new Vector3(0f, 0f, 0f);
            this.guideHand.transform.localScale = new Vector3(1f, 1f, 1f);
            this.step = 2;
        }
    }

    public void IsAdGuideStepThree()
    {
        if (((this.isAdGuideModel && (this.guideHand != null)) && (this.step == 2)))
        {
            this.guideHand.transform.parent = this.adGuideStep_3.transform;
            this.guideHand.transform.localPosition = Vector3.zero;
            this.guideHand.transform.localScale = Vector3.one;
            this.step = 3;
        }
    }

    /// <summary>
    /// If the operation panel is closed it is opened; if it is open but the ad view is hidden, Tab
    /// 1 is selected to switch to it.
    /// </summary>
    public void OpenAdUI()
    {
        if (!this.operateUI.activeInHierarchy)
        {
            GUIManager.singleton.UISkip(this.operateUI, true, true, true, null, null);
        }
        else if (this.operateUI.activeInHierarchy && (!this.adUI.activeInHierarchy))
        {
            this.operateUI.transform.Find("Tabs/Tab 1").gameObject.GetComponent<UIToggle>().value = true;
        }
    }

    /// <summary>
    /// Opens the tip only when it is not already shown, so repeated calls do not stack it.
    /// </summary>
    public void ShowFirstTip()
    {
        if (this.adTips.activeInHierarchy)
        {
            Debuger.Log("已经有广告提示了");
        }
        else
        {
            GUIManager.singleton.UISkip(this.adTips, 0, true, true, true, false, null, null);
        }
    }

    public void CloseFirstTip()
    {
        if (this.adTips.activeInHierarchy)
        {
            GUIManager.singleton.UISkip(this.adTips, true, true, true, null, null);
        }
        else
        {
            Debuger.Log("广告提示界面调用错误！");
        }
    }

    /// <summary>
    /// Closes the tip and then brings the user to the ad view, either by selecting Tab 1 or by
    /// opening the operation panel.
    /// </summary>
    public void TipComfirmButton()
    {
        GUIManager.singleton.UISkip(this.adTips, true, true, true, null, null);
        if (this.operateUI.activeInHierarchy)
        {
            this.operateUI.transform.Find("Tabs/Tab 1").GetComponent<UIToggle>().value = true;
        }
        else
        {
            GUIManager.singleton.UISkip(this.operateUI, true, true, true, null, null);
        }
    }

    public void TipCloseButton()
    {
        GUIManager.singleton.UISkip(this.adTips, true, true, true, null, null);
    }

    /// <summary>
    /// Scans the 20 ids starting at 0x3e9 and keeps those whose RestaurantLevel matches, storing
    /// each at PosNum - 1; an entry with PosNum 2 goes to currentAdData[1]. PosNum must be 1 to 4.
    /// Slots that get no match keep what they held before.
    /// </summary>
    private void GetLevelNumData(int level)
    {
        for (int i = 0; i < 20; i++)
        {
            if (AdvertisementDataManager.GetSingleton().GetData(i + 0x3e9).RestaurantLevel == level)
            {
                this.currentAdData[AdvertisementDataManager.GetSingleton().GetData(i + 0x3e9).PosNum - 1] = AdvertisementDataManager.GetSingleton().GetData(i + 0x3e9);
            }
        }
    }

    /// <summary>
    /// JudgeShowTipOrNot runs first, so the data is refreshed before either branch reads it.
    /// </summary>
    public void InitAdData()
    {
        this.JudgeShowTipOrNot();
        if ((serverAdData.AdvertID == 0) && (serverAdData.AdvertTime == 0))
        {
            // A local run with no ad reported by the server means the ad has ended, so the end tip
            // is shown once before the slots are redrawn.
            if (this.isAdvertisrmenting)
            {
                this.isAdvertisrmenting = false;
                this.FinishTips();
            }
            this.InitNoAdData();
        }
        else
        {
            this.isAdvertisrmenting = true;
            // isAdReady is set only by SendToServer, so the start effect plays only for an ad
            // started from this client while the operation panel is open. The panel is closed, and
            // the effect is sized to the screen and removed by DestoryEffect after 4 seconds.
            if (this.isAdReady && this.operateUI.activeInHierarchy)
            {
                GUIManager.singleton.UISkip(this.operateUI, true, true, true, null, null);
                this.adSpecialEffect = UnityEngine.Object.Instantiate(Resources.Load("Advertisement/Guanggao"), Vector3.one, Quaternion.identity) as GameObject;
                this.adSpecialEffect.transform.parent = GameObject.Find("UI Root/Camera/Panel").transform;
                this.adSpecialEffect.transform.Find("Daguanggao_Guang/Texture").GetComponent<UITexture>().width = Screen.width;
                this.adSpecialEffect.transform.Find("Daguanggao_Guang/Texture").GetComponent<UITexture>().height = Screen.height;
                this.adSpecialEffect.transform.Find("Daguanggao_Guang/Texture").gameObject.SetActive(false);
                this.adSpecialEffect.transform.localPosition = new Vector3(0f, 0f, 0f);
                this.adSpecialEffect.transform.localScale = new Vector3(1f, 1f, 1f);
                base.Invoke("DestoryEffect", 4f);
                this.isDamuzhiCanShow = true;
                this.isAdReady = false;
            }
            this.currentAdId = this.serverAdData.AdvertID;
            this.InitHaveAdData();
            if (this.IsAdAvaliable())
            {
                BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.ads);
            }
            else
            {
                BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.ads);
            }
        }
        // Customer data is reloaded in both branches, whether or not an ad is running.
        raltavioDrawGameObject.Singleton.CurrentRestaurant.CusManager.GetCustomerData();
    }

    /// <summary>
    /// Returns the flag animator to "laba02" and removes the effect; if the effect is already gone,
    /// nothing happens.
    /// </summary>
    private void DestoryEffect()
    {
        if (this.adSpecialEffect != null)
        {
            this.animator.Play("laba02");
            UnityEngine.Object.Destroy(this.adSpecialEffect);
        }
    }

    private void FinishTips()
    {
        // Visitors and decorate mode use the longer UISkip overload to show the tip.
        if ((raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer.RoleID != raltavioGameGlobal.Singleton.Player.RoleID) || ConstValue.isDecorateMode)
        {
            GUIManager.singleton.UISkip(this.adTips, 0, true, true, true, false, null, null);
        }
        else
        {
            GUIManager.singleton.UISkip(this.adTips, true, true, true, null, null);
        }
        // With no known ad id there is no end text to show, so the icon refresh below is skipped
        // as well.
        if (this.currentAdId != -1)
        {
            this.tipContent.text = AdvertisementDataManager.GetSingleton().GetData(this.currentAdId).EndStr;
        }
        else
        {
            return;
        }
        if (this.IsAdAvaliable())
        {
            BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.ads);
        }
        else
        {
            BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.ads);
        }
    }

    /// <summary>
    /// Draws each non-null slot as an offer: the progress view is hidden and the button area shown.
    /// Unlocked slots show the description; locked ones show the unlock conditions on a black
    /// background.
    /// </summary>
    private void InitNoAdData()
    {
        for (int i = 0; i < 4; i++)
        {
            if (this.currentAdData[i] != null)
            {
                string str = null;
                string str2 = null;
                AdContent[i].transform.Find("Up/ConditionsBg/Discribe").GetComponent<UILabel>().text = this.currentAdData[i].Production;
                AdContent[i].transform.Find("Yanjiuzhong").gameObject.SetActive(false);
                AdContent[i].transform.Find("Down").gameObject.SetActive(true);
                if (this.flag[i] == 1)
                {
                    Debuger.Log(this.uData.VipLevel + "---111------------->" + this.currentAdData[i].VipLevel);
                    AdContent[i].transform.Find("Up/ConditionsBg/Conditions").gameObject.SetActive(false);
                    AdContent[i].transform.Find("Up/ConditionsBg/Discribe").gameObject.SetActive(true);
                    AdContent[i].transform.Find("Up/ContentBg").GetComponent<UISprite>().color = Color.white;
                    AdContent[i].transform.Find("Down/Start_Btn/Name").GetComponent<UISprite>().spriteName = "jygg_" + this.currentAdData[i].Id;
                    AdContent[i].transform.Find("Down/Start_Btn/BtnBg").GetComponent<UISprite>().spriteName = "an_0004";
                }
                else
                {
                    AdContent[i].transform.Find("Up/ConditionsBg/Conditions").gameObject.SetActive(true);
                    AdContent[i].transform.Find("Up/ConditionsBg/Discribe").gameObject.SetActive(false);
                    // Zero requirements are left out: Famous 500 with VipLevel 0 gives "美食基金：500
                    // 开启".
                    if (this.currentAdData[i].Famous != 0)
                    {
                        str = "美食基金：" + this.currentAdData[i].Famous + " ";
                    }
                    if (this.currentAdData[i].VipLevel != 0)
                    {
                        str2 = "VIP" + this.currentAdData[i].VipLevel + " ";
                    }
                    AdContent[i].transform.Find("Up/ConditionsBg/Conditions").GetComponent<UILabel>().text = str + str2 + "开启";
                    AdContent[i].transform.Find("Up/ContentBg").GetComponent<UISprite>().color = Color.black;
                    AdContent[i].transform.Find("Down/Start_Btn/Name").GetComponent<UISprite>().spriteName = "jygg_" + this.currentAdData[i].Id;
                    AdContent[i].transform.Find("Down/Start_Btn/BtnBg").GetComponent<UISprite>().spriteName = "an_0007";
                }
                // NeedMoney[0] picks the cost icon, matching SendToServer, which checks RoleGold
                // for 7 and RoleRMB for 6; the sprite is then resized to its atlas size.
                if (this.currentAdData[i].NeedMoney[0] == 7)
                {
                    UISprite component = AdContent[i].transform.Find("Down/Start_Btn/Gold_Icon").GetComponent<UISprite>();
                    component.spriteName = "ggzy_00011";
                    component.width = component.GetAtlasSprite().width;
                    component.height = component.GetAtlasSprite().height;
                }
                else
                {
                    UISprite component2 = AdContent[i].transform.Find("Down/Start_Btn/Gold_Icon").GetComponent<UISprite>();
                    component2.spriteName = "ggzy_00013";
                    component2.width = component2.GetAtlasSprite().width;
                    component2.height = component2.GetAtlasSprite().height;
                }
                // NeedMoney[1] is the price shown on the button.
                AdContent[i].transform.Find("Down/Start_Btn/HuaFei_Num").GetComponent<UILabel>().text = this.currentAdData[i].NeedMoney[1].ToString();
            }
            else
            {
                Debuger.Log("当前广告数据为空----->" + i);
            }
        }
    }

    /// <summary>
    /// The slot whose index matches the running ad's PosNum becomes the progress view and binds the
    /// slider, label, end time and duration that Update reads. Other slots are drawn like
    /// InitNoAdData, except that their progress and button visibility is left as it was and the
    /// icon is not resized.
    /// </summary>
    private void InitHaveAdData()
    {
        for (int i = 0; i < 4; i++)
        {
            if (this.currentAdData[i] != null)
            {
                string str = null;
                string str2 = null;
                AdContent[i].transform.Find("Up/ConditionsBg/Discribe").GetComponent<UILabel>().text = this.currentAdData[i].Production;
                if (AdvertisementDataManager.GetSingleton().GetData(this.serverAdData.AdvertID).PosNum != (i + 1))
                {
                    if (this.flag[i] == 1)
                    {
                        AdContent[i].transform.Find("Up/ConditionsBg/Conditions").gameObject.SetActive(false);
                        AdContent[i].transform.Find("Up/ConditionsBg/Discribe").gameObject.SetActive(true);
                        AdContent[i].transform.Find("Up/ContentBg").GetComponent<UISprite>().color = Color.white;
                        AdContent[i].transform.Find("Down/Start_Btn/Name").GetComponent<UISprite>().spriteName = "jygg_" + this.currentAdData[i].Id;
                        AdContent[i].transform.Find("Down/Start_Btn/BtnBg").GetComponent<UISprite>().spriteName = "an_0004";
                    }
                    else
                    {
                        Debuger.Log(this.uData.FamousNum + "---222------------->" + this.currentAdData[i].Famous);
                        AdContent[i].transform.Find("Up/ConditionsBg/Conditions").gameObject.SetActive(true);
                        AdContent[i].transform.Find("Up/ConditionsBg/Discribe").gameObject.SetActive(false);
                        if (this.currentAdData[i].Famous != 0)
                        {
                            str = "美食基金：" + this.currentAdData[i].Famous + " ";
                        }
                        if (this.currentAdData[i].VipLevel != 0)
                        {
                            str2 = "VIP" + this.currentAdData[i].VipLevel + " ";
                        }
                        AdContent[i].transform.Find("Up/ConditionsBg/Conditions").GetComponent<UILabel>().text = str + str2 + "开启";
                        AdContent[i].transform.Find("Up/ContentBg").GetComponent<UISprite>().color = Color.black;
                        AdContent[i].transform.Find("Down/Start_Btn/Name").GetComponent<UISprite>().spriteName = "jygg_" + this.currentAdData[i].Id;
                        AdContent[i].transform.Find("Down/Start_Btn/BtnBg").GetComponent<UISprite>().spriteName = "an_0007";
                    }
                    if (this.currentAdData[i].NeedMoney[0] == 7)
                    {
                        AdContent[i].transform.Find("Down/Start_Btn/Gold_Icon").GetComponent<UISprite>().spriteName = "ggzy_00011";
                    }
                    else
                    {
                        AdContent[i].transform.Find("Down/Start_Btn/Gold_Icon").GetComponent<UISprite>().spriteName = "ggzy_00013";
                    }
                    AdContent[i].transform.Find("Down/Start_Btn/HuaFei_Num").GetComponent<UILabel>().text = this.currentAdData[i].NeedMoney[1].ToString();
                }
                else
                {
                    AdContent[i].transform.Find("Up/ConditionsBg/Conditions").gameObject.SetActive(false);
                    AdContent[i].transform.Find("Yanjiuzhong").gameObject.SetActive(true);
                    AdContent[i].transform.Find("Down").gameObject.SetActive(false);
                    this.advertisrmentingSlider = AdContent[i].transform.Find("Yanjiuzhong/Progress Bar").GetComponent<UISlider>();
                    this.lastAdTime = this.serverAdData.AdvertTime;
                    this.lastAdTimeNum = AdContent[i].transform.Find("Yanjiuzhong/LastTime/Text").GetComponent<UILabel>();
                    this.currentAdStillTime = this.currentAdData[i].StillTime;
                }
            }
        }
    }

    /// <summary>
    /// The button object's name is the 1-based slot number, so "2" gives index 1.
    /// </summary>
    public void SendToServer(GameObject obj)
    {
        int index = int.Parse(obj.name) - 1;
        // Refreshed first so that flag, the running state and the player's money checked below are
        // current.
        this.RefreshAdData();
        BoxCollider collider = obj.transform.Find("Down/Start_Btn").gameObject.GetComponent<BoxCollider>();
        // The button is disabled for one second by OpenCollider so that quick repeated taps do not
        // send twice.
        collider.enabled = false;
        base.StartCoroutine(this.OpenCollider(collider));
        Debuger.Log(this.currentAdData[index].Id);
        if (this.flag[index] == 0)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "没到达到广告开启条件哦~", null, null);
        }
        else if (this.isAdvertisrmenting)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, MentionContent.OnlyOneAtSameTime, null, null);
        }
        else if (this.currentAdData[index].NeedMoney[0] == 7)
        {
            if (this.uData.RoleGold >= this.currentAdData[index].NeedMoney[1])
            {
                this.currentAdId = this.currentAdData[index].Id;
                // Starting the first ad, id 0x3e9, ends the guide and removes the hand.
                if (this.isAdGuideModel && ((this.currentAdId == 0x3e9) && (this.guideHand != null)))
                {
                    UnityEngine.Object.Destroy(this.guideHand);
                    this.isAdGuideModel = false;
                }
                AdSendToServer.singleton.OnStartButtonDown(this.currentAdId);
                // Marks that a request is pending, so the next InitAdData with a running ad plays
                // the start effect.
                this.isAdReady = true;
                Debuger.Log("广告已经发了" + obj.name + "----------->" + this.currentAdData[index].Id);
            }
            else
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, MentionContent.GoldIsNotEnough, null, null);
            }
        }
        else if (this.currentAdData[index].NeedMoney[0] == 6)
        {
            if (this.uData.RoleRMB >= this.currentAdData[index].NeedMoney[1])
            {
                this.currentAdId = this.currentAdData[index].Id;
                AdSendToServer.singleton.OnStartButtonDown(this.currentAdId);
                this.isAdReady = true;
                Debuger.Log("广告已经发了" + obj.name + "----------->" + this.currentAdData[index].Id);
            }
            else
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, MentionContent.RMBIsNotEnough, null, null);
            }
        }
    }

    /// <summary>
    /// True when no ad runs and at least one slot's Famous and VipLevel thresholds are both met; a
    /// player with FamousNum 300 meets a slot needing Famous 200 and VipLevel 0. All four slots are
    /// read.
    /// </summary>
    public bool IsAdAvaliable()
    {
        if (this.isAdvertisrmenting)
        {
            return false;
        }
        for (int i = 0; i < 4; i++)
        {
            if ((this.uData.FamousNum >= this.currentAdData[i].Famous) && (this.uData.VipLevel >= this.currentAdData[i].VipLevel))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reports a slot whose flag went from 0 in the last snapshot to 1 in the live data. For slot 0
    /// holding ad 0x3e9, the guide is started instead and false is returned, so no tip is shown.
    /// </summary>
    private bool IsNewAdAvailable()
    {
        if ((this.serverAdData.AdvertFirst_0 == 0) && (SystemDataManager.adData.AdvertFirst_0 == 1))
        {
            if (this.currentAdData[0].Id == 0x3e9)
            {
                if (!this.isAdGuideModel)
                {
                    this.OpenAdGuide();
                }
                return false;
            }
            return true;
        }
        if ((this.serverAdData.AdvertFirst_1 == 0) && (SystemDataManager.adData.AdvertFirst_1 == 1))
        {
            return true;
        }
        if ((this.serverAdData.AdvertFirst_2 == 0) && (SystemDataManager.adData.AdvertFirst_2 == 1))
        {
            return true;
        }
        if ((this.serverAdData.AdvertFirst_3 == 0) && (SystemDataManager.adData.AdvertFirst_3 == 1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes the snapshot every slot method relies on: the player, the server ad state, the
    /// per-slot flags and the slots for the current restaurant level.
    /// </summary>
    public void RefreshAdData()
    {
        this.uData = raltavioGameGlobal.Singleton.Player;
        this.serverAdData = SystemDataManager.adData;
        this.flag[0] = this.serverAdData.AdvertFirst_0;
        this.flag[1] = this.serverAdData.AdvertFirst_1;
        this.flag[2] = this.serverAdData.AdvertFirst_2;
        this.flag[3] = this.serverAdData.AdvertFirst_3;
        int level = raltavioGameGlobal.Singleton.Player.GetNowRestaurant().LevelNum;
        this.GetLevelNumData(level);
    }

    /// <summary>
    /// WaitForSeconds counts scaled game time, so a paused time scale delays re-enabling the
    /// button.
    /// </summary>
    private IEnumerator OpenCollider(BoxCollider boxCollider)
    {
        yield return new WaitForSeconds(1f);
        boxCollider.enabled = true;
    }
}
