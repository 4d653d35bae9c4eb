/*
 * Runs the random-goods shop: an owner NPC model placed at the shop building's Boss point, a
 * door-panel UI whose slots follow the ids in SystemDataManager.m_generalShop, and server requests
 * to refresh or buy. Start records the singleton and, when the first slot holds a positive id,
 * calls LoadShopOwner, which starts a once-a-second visibility check and the slot-filling
 * coroutine. Whether shopOwner exists decides whether the shop counts as open: CloseShop,
 * FlashItem and LoadShopItem all branch on it. haveClick blocks a second request until
 * ReturnSuccess or ReturnFail clears it, and isBuy with itemOrder tells ReturnSuccess whether to
 * hide a bought slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

public class GeneralShop : INetWork
{
    /// <summary>
    /// Assigned in Start, so it points at the most recently started instance.
    /// </summary>
    public static GeneralShop m_singleton;
    public GameObject npcGameObject;
    /// <summary>
    /// Shop id parsed from the clicked slot's name in BuyItem; ReturnSuccess uses it to find that
    /// slot again by name.
    /// </summary>
    private int itemOrder;

    private GameObject shopOwner;

    /// <summary>
    /// True when Start found a stocked first slot; while true, LoadShopOwner skips the tip popup.
    /// LoadShopItem sets it back to false.
    /// </summary>
    private bool isShow;
    /// <summary>
    /// Tells ReturnSuccess whether the pending reply is for a purchase (hide the slot) or a refresh
    /// (nothing to hide).
    /// </summary>
    private bool isBuy;

    /// <summary>
    /// Set before each upload and cleared by ReturnSuccess, ReturnFail or BuyItem's early exits.
    /// </summary>
    private bool haveClick;//防止数据未返回时之前重复点击请求

    private void Start()
    {
        m_singleton = this;

        // A positive id in the first slot means stock already exists, so the owner is loaded at
        // startup; otherwise nothing is loaded here.
        if (SystemDataManager.m_generalShop.GetIntInfo(EGeneralShop.ID1) > 0)
        {
            isShow = true;
            LoadShopOwner();
        }
    }

    /// <summary>
    /// 加载门口老板
    /// </summary>
    public void LoadShopOwner()
    {
        // The model is created once; later calls reuse it but still re-parent, reset its transform
        // and start both coroutines again.
        if (shopOwner == null)
        {
            UnityEngine.Object Shopowner = UnityEngine.Resources.Load("GenealShop/ShopOwner");
            this.shopOwner = UnityEngine.Object.Instantiate(Shopowner) as UnityEngine.GameObject;
            this.shopOwner.name = "ShopOwner";
            Shopowner = null;
            // The tip is shown only for a newly created owner, when isShow is false, the viewer is
            // the host of the current restaurant, and decorate mode is off.
            if (!isShow && raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer.RoleID == raltavioGameGlobal.Singleton.Player.RoleID && !ConstValue.isDecorateMode)
            {
                GUIManager.singleton.UISkip(transform.Find("GeneralShopTip").gameObject, 2, true, true);

                TranslateTo2D.GetSinglenton().LoadSelfRole(transform.Find("GeneralShopTip").gameObject);
            }
        }

        // If the restaurant object or the building path is missing, the chained access throws
        // NullReferenceException; it is logged and the owner is left unparented, but setup
        // continues.
        try
        {
            GameObject jianzhu = GameObject.Find(raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantGoName).transform.Find("CommonScene/jianzhuwu/Jianzhu/Jianzhu_Zhahuodian").gameObject;
            shopOwner.transform.parent = jianzhu.transform.Find("Boss");
        }
        catch (NullReferenceException e)
        {
            Debug.LogError("杂货店位置没找到，预设点信息有修改！" + e);
        }


        BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.generalshop);

        // Reset after parenting so the owner sits exactly on the Boss point with unit scale and no
        // rotation.
        shopOwner.transform.localPosition = Vector3.zero;
        shopOwner.transform.localScale = Vector3.one;
        shopOwner.transform.localRotation = Quaternion.Euler(0, 0, 0);

        shopOwner.GetComponent<Animator>().Play("zhanli");

        StartCoroutine(CheckRestState());
        //进入游戏刷新下物品
        StartCoroutine(LoadShopItem());
    }
    /// <summary>
    /// 判断主界面ui是否打开
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckRestState()
    {
        // Each pass waits one second, sets the owner's Lod renderer to match whether the main UI
        // is active, then starts a fresh copy of itself, so the check repeats until the owner is
        // gone.
        yield return new WaitForSeconds(1);
        if (shopOwner == null)
        {
            yield break;
        }
        if (!GUIManager.singleton.MainUIGo.activeSelf)
        {
            shopOwner.transform.Find("Lod").GetComponent<SkinnedMeshRenderer>().enabled = false;
        }
        else
        {
            shopOwner.transform.Find("Lod").GetComponent<SkinnedMeshRenderer>().enabled = true;
        }
        StartCoroutine(CheckRestState());
    }
    /// <summary>
    /// 杂货店老板自己离开
    /// </summary>
    public void ShopOwnerLeave()
    {
        StopCoroutine(CheckRestState());
        if (shopOwner != null)
        {
            // Once the owner is destroyed, the null check in CheckRestState ends its loop on the
            // next pass.
            Destroy(shopOwner);
        }
        BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.generalshop);
    }

    /// <summary>
    /// 营业结束门开启动画
    /// </summary>
    public void CloseShop()
    {
        // No owner means closed: the door tween is stopped and snapped to the local origin, every
        // buy button is hidden, the tip removed and the reopening countdown started. The panel is
        // opened in both cases.
        if (shopOwner == null)
        {
            transform.Find("Generalshop").Find("DoorPanel").Find("Door").GetComponent<TweenPosition>().enabled = false;
            transform.Find("Generalshop").Find("DoorPanel").Find("Door").localPosition = Vector3.zero;
            foreach (Transform item in transform.Find("Generalshop").Find("ShopItem"))
            {
                item.Find("Button_Buy").gameObject.SetActive(false);
            }
            BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.generalshop);
            StartCoroutine(NextTime());
        }
        GUIManager.singleton.UISkip(transform.Find("Generalshop").gameObject,true,true,true);
    }

    /// <summary>
    /// 下次杂店货打开时间
    /// </summary>
    /// <returns></returns>
    IEnumerator NextTime()
    {
        transform.Find("Generalshop").Find("Label_Time").gameObject.SetActive(true);
        DateTime nowDate = TimeManager.singlenton.GetTimeData();//今天
        int dayNum = 0;
        int monthNum = nowDate.Month;
        int yearNum = nowDate.Year;
        // Openings fall on days 4, 8, 12, 16, 20, 24 and 28 at 10:00; the first not yet reached is
        // chosen. Example: day 9 at 15:00 gives day 12; day 28 at 11:00 gives day 4 of next month,
        // and December rolls to January of the next year.
        if (nowDate.Day < 4 || (nowDate.Day == 4 && nowDate.Hour <10))
        {
            dayNum = 4;
        }
        else if (nowDate.Day < 8 || (nowDate.Day == 8 && nowDate.Hour < 10))
        {
            dayNum = 8;
        }
        else if (nowDate.Day < 12 || (nowDate.Day == 12 && nowDate.Hour < 10))
        {
            dayNum = 12;
        }
        else if (nowDate.Day < 16 || (nowDate.Day == 16 && nowDate.Hour < 10))
        {
            dayNum = 16;
        }
        else if (nowDate.Day < 20 || (nowDate.Day == 20 && nowDate.Hour < 10))
        {
            dayNum = 20;
        }
        else if (nowDate.Day < 24 || (nowDate.Day == 24 && nowDate.Hour < 10))
        {
            dayNum = 24;
        }
        else if (nowDate.Day < 28 || (nowDate.Day == 28 && nowDate.Hour < 10))
        {
            dayNum = 28;
        }
        else
        {
            dayNum = 4;
            if (monthNum < 12)
            {
                monthNum++;
            }
            else
            {
                monthNum = 1;
                yearNum++;
            }
        }
        UILabel timeLabel = transform.Find("Generalshop").Find("Label_Time").GetComponent<UILabel>();
        // Builds a zero-padded "yyyy-MM-dd 10:00:00" string for DateTime.Parse; month 3 and day 4
        // give "yyyy-03-04 10:00:00".
        string timeparse = yearNum.ToString()+"-";
        if (monthNum>=10)
        {
            timeparse = timeparse+monthNum.ToString()+"-";
        }
        else
        {
            timeparse = timeparse + "0"+monthNum.ToString() + "-";
        }
        if (dayNum >= 10)
        {
            timeparse = timeparse + dayNum.ToString();
        }
        else
        {
            timeparse = timeparse + "0" + dayNum.ToString();
        }
        timeparse = timeparse + " 10:00:00";
        DateTime nextDate = DateTime.Parse(timeparse);//假设下次开启时间
        int second = 0;
        TimeSpan span = nextDate - nowDate;
        second = Convert.ToInt32(span.TotalSeconds);
        // The real-time gap is scaled to game time by integer division. Example: 7200 seconds with
        // a divisor of 2 leaves 3600, shown as "1:0:0", since the parts are not zero-padded.
        second /= SystemDataManager.realTimeToGame;
        int hour = second / 3600;
        int minite = (second - hour * 3600) / 60;
        int sec = second % 60;
        timeLabel.text = "下次开启时间：" + hour.ToString() + ":" + minite.ToString() + ":" + sec.ToString();
        // Counts down once a second and stops early when the shop panel is no longer active.
        while (second>0)
        {
            yield return new WaitForSeconds(1);
            if (!transform.Find("Generalshop").gameObject.activeSelf)
            {
                break;
            }
            second--;
            hour = second / 3600;
            minite = (second - hour * 3600) / 60;
            sec = second % 60;
            timeLabel.text = "下次开启时间：" + hour.ToString() + ":" + minite.ToString() + ":" + sec.ToString();
        }
    }

    /// <summary>
    /// 刷新杂货店
    /// </summary>
    public void FlashItem()
    {
        // A request is already pending, so a second click is ignored.
        if (haveClick)
        {
            return;
        }
        //关门，不能刷新
        if (shopOwner == null)
        {
            // A door at the local origin gives the "not yet open" message; any other position
            // gives the "already closed" message.
            if (transform.Find("Generalshop").Find("DoorPanel").Find("Door").localPosition == Vector3.zero)
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "杂货铺营业时间未到！");
            }
            else
            {
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "杂货铺营业时间已过！");
            }
            return;
        }
        // Refreshing requires at least 10 RMB; nothing is deducted locally. With less, the panel
        // is closed and the recharge UI opened instead.
        if (raltavioGameGlobal.Singleton.Player.RoleRMB >= 10)
        {
            haveClick = true;
            isBuy = false;
            JsonObject reqContent = new JsonObject();
            // The refresh request sends an empty body; passing this routes the reply to
            // ReturnSuccess or ReturnFail.
            GameManager.singleton.UploadData("cs.handler.refreshRandom", reqContent, this);
        }
        else
        {
            GUIManager.singleton.UISkip(transform.Find("Generalshop").gameObject, true, true, true);
            RechargeAndVipManager.singleton.OpenRecAndVipUI();
        }
    }

    /// <summary>
    /// 效果模拟
    /// </summary>
    private IEnumerator LoadShopItem()
    {
        isShow = false;
        //关门，不能刷新
        if (shopOwner == null)
        {
            yield break;
        }
        transform.Find("Generalshop").Find("Label_Time").gameObject.SetActive(false);
        StopCoroutine(NextTime());
        // Every slot is hidden and its buy button re-enabled before refilling, so slots without
        // stock stay hidden.
        foreach (Transform item in transform.Find("Generalshop").Find("ShopItem"))
        {
            item.Find("Button_Buy").gameObject.SetActive(true);
            item.gameObject.SetActive(false);
        }
        // The door tween plays backwards in 0.3 s, then there is a 1.5 s pause before the slots
        // are filled and the door plays forward over 2 s.
        transform.Find("Generalshop").Find("DoorPanel").Find("Door").GetComponent<TweenPosition>().duration = .3f;
        transform.Find("Generalshop").Find("DoorPanel").Find("Door").GetComponent<TweenPosition>().PlayReverse();
        yield return new WaitForSeconds(1.5f);
        int index = 0;
        // Each EGeneralShop value from ID1 up to Max maps to the child slot of the same index.
        // Slots with id 0 stay hidden, but index still advances so the positions stay aligned.
        for (EGeneralShop type = EGeneralShop.ID1; type < EGeneralShop.Max; type++)
        {
            int id = SystemDataManager.m_generalShop.GetIntInfo(type);
            if (id > 0)
            {
                RandomShopData temp = RandomShopManager.GetSingleton().GetDataByKey(id);
                int itemID = temp.ItemId;
                int num = temp.ItemNum;
                int price = temp.Price[1];
                int priceType = temp.Price[0];
                Transform shopItem = transform.Find("Generalshop").Find("ShopItem").GetChild(index);
                // The slot is renamed to its shop id so BuyItem can parse it and ReturnSuccess can
                // find it with Find.
                shopItem.name = id.ToString();
                shopItem.Find("Price").GetComponent<UILabel>().text = price.ToString();
                // Price[0] is the currency type and Price[1] the amount; type 6 shows the RMB
                // sprite and any other type the gold sprite, matching the balance BuyItem checks.
                if (priceType == 6)
                {
                    shopItem.Find("Price").GetChild(0).GetComponent<UISprite>().spriteName = MoneySprite.RMB;
                }
                else
                {
                    shopItem.Find("Price").GetChild(0).GetComponent<UISprite>().spriteName = MoneySprite.Gold;
                }
                int itemType = ItemDataManager.GetSinglenton().GetData(itemID).ItemType;
                //菜谱
                if (itemType == (int)EItemType.CookBookChip)
                {
                    Transform cookBookChip = shopItem.Find("Item").Find("CookBookObject");
                    shopItem.Find("Item").Find("CookBookChip").gameObject.SetActive(false);
                    shopItem.Find("Item").Find("OtherItem").gameObject.SetActive(false);
                    cookBookChip.Find("Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name;
                    int attributeID = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
                    int star = CookBookDataManager.GetSinglenton().GetData(attributeID).Star;
                    // Stars 1 to 5 are shown up to the recipe's star count; a count of 5 or more
                    // shows all five, 0 or less shows none.
                    for (int i = 1; i <= 5; i++)
                    {
                        if (i <= star)
                        {
                            cookBookChip.Find("Star").Find(i.ToString()).gameObject.SetActive(true);
                        }
                        else
                        {
                            cookBookChip.Find("Star").Find(i.ToString()).gameObject.SetActive(false);
                        }
                    }
                    cookBookChip.Find("CookBookSprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(itemID).Icon;
                    cookBookChip.Find("CookBookSprite").GetComponent<UISprite>().MakePixelPerfect();
                    cookBookChip.gameObject.SetActive(true);
                    //普通道具
                    //血瓶
                }
                else if (itemType == (int)EItemType.Blood || itemType == (int)EItemType.MakeSauce)
                {
                    Transform otherItem = shopItem.Find("Item").Find("OtherItem");
                    shopItem.Find("Item").Find("CookBookChip").gameObject.SetActive(false);
                    shopItem.Find("Item").Find("CookBookObject").gameObject.SetActive(false);
                    otherItem.Find("ItemSprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(itemID).Icon;
                    otherItem.Find("ItemSprite").GetComponent<UISprite>().MakePixelPerfect();
                    otherItem.Find("Num").GetComponent<UILabel>().text = "X " + num.ToString();
                    otherItem.Find("Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name;
                    otherItem.gameObject.SetActive(true);
                    //食谱碎片
                }
                else if (itemType == (int)EItemType.PieceType)
                {
                    Transform recipeChip = shopItem.Find("Item").Find("CookBookChip");
                    shopItem.Find("Item").Find("OtherItem").gameObject.SetActive(false);
                    shopItem.Find("Item").Find("CookBookObject").gameObject.SetActive(false);
                    recipeChip.Find("Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemID).Name;
                    int attributeID = ItemDataManager.GetSinglenton().GetData(itemID).AttributeId;
                    int star = PieceDataManager.GetSinglenton().GetData(attributeID).Star;
                    for (int i = 1; i <= 5; i++)
                    {
                        if (i <= star)
                        {
                            recipeChip.Find("Star").Find(i.ToString()).gameObject.SetActive(true);
                        }
                        else
                        {
                            recipeChip.Find("Star").Find(i.ToString()).gameObject.SetActive(false);
                        }
                    }
                    recipeChip.Find("CookBookSprite").GetComponent<UISprite>().spriteName = ItemDataManager.GetSinglenton().GetData(itemID).Icon;
                    recipeChip.Find("CookBookSprite").GetComponent<UISprite>().MakePixelPerfect();
                    recipeChip.Find("Num").GetComponent<UILabel>().text = "X " + num.ToString();
                    recipeChip.gameObject.SetActive(true);
                }
                // Item types other than the three handled above leave the Item children as they
                // were and still show the slot.
                shopItem.gameObject.SetActive(true);
            }
            index++;
        }
        transform.Find("Generalshop").Find("DoorPanel").Find("Door").GetComponent<TweenPosition>().duration = 2f;
        transform.Find("Generalshop").Find("DoorPanel").Find("Door").GetComponent<TweenPosition>().PlayForward();
        // The refresh button's collider is re-enabled only after restocking finishes.
        transform.Find("Generalshop").Find("Button_Flash").GetComponent<BoxCollider>().enabled = true;
        yield return null;
    }
    /// <summary>
    /// 请求购买
    /// </summary>
    /// <param name="gobj"></param>
    public void BuyItem(GameObject gobj)
    {
        if (haveClick)
        {
            return;
        }
        haveClick = true;
        isBuy = true;
        // The object's name is the shop id written by LoadShopItem.
        itemOrder = Convert.ToInt32(gobj.name);
        RandomShopData temp = RandomShopManager.GetSingleton().GetDataByKey(itemOrder);
        if (temp!=null)
        {
            int price = temp.Price[1];
            int priceType = temp.Price[0];
            // The price is compared against RMB for type 6 and gold otherwise. The balance is only
            // checked here; the server reply decides the purchase.
            int gold = (priceType == 6 ? raltavioGameGlobal.Singleton.Player.RoleRMB : raltavioGameGlobal.Singleton.Player.RoleGold);
            if (gold < price)
            {
                haveClick = false;
                isBuy = false;
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "金钱不足！");
                return;
            }
        }
        else
        {
            // An id with no shop data clears both flags and returns silently.
            haveClick = false;
            isBuy = false;
            return;
        }
        


        JsonObject reqContent=new JsonObject();
        reqContent.Add("shopID", itemOrder);
        GameManager.singleton.UploadData("cs.handler.buyRandom", reqContent, this);
    }

    public override void ReturnSuccess()
    {
        // Only a successful purchase hides its slot; a refresh reply just clears haveClick here.
        if (isBuy)
        {
            //关闭物品位置
            transform.Find("Generalshop").Find("ShopItem").Find(itemOrder.ToString()).gameObject.SetActive(false);
        }
        haveClick = false;
    }

    public override void ReturnFail()
    {
        // isBuy is left as it was; the next request sets it anew before uploading.
        haveClick = false;
        MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "网络错误，请检查网络设置！");
    }
}
