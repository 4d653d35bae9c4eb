/// <summary>
/// Ui事件汇总
/// </summary>
using UnityEngine;

/// <summary>
/// Handles the results of cookbook development, strengthening and purchase by updating the cookbook
/// panels. BuyCookBook passes this object to GameManager.UploadData, and the overridden
/// ReturnSuccess and ReturnFail finish that request.
/// </summary>
public class UIEventManager : INetWork
{
    /// <summary>
    /// Fetched in Awake. ReturnSuccess uses it to broadcast "UpdataCookBook".
    /// </summary>
    public INotificationCenter notificationCenter = null;
    /// <summary>
    /// Only the first object to run Awake is stored here; later ones leave it unchanged.
    /// </summary>
    public static UIEventManager instance;
    public GameObject EventLeft;            //左边按钮的状态
    public GameObject EventRight;           //右边按钮的状态
    public GameObject QuikGameObject;       //快捷按钮状态
    public Transform P2_top;                //上面cell的跟目录
    /// <summary>
    /// These three strings are keys into CookBookRoot.instance.dicGrids and choose which UIGrid a
    /// method edits.
    /// </summary>
    public string P1_Down = "P1_Down";
    public string P2_Down = "P2_Down";
    public string P1_Top = "P1_Top";

    /// <summary>
    /// True while a buy request is pending. BuyCookBook refuses new requests until ReturnSuccess or
    /// ReturnFail clears it, so a double click cannot send two purchases.
    /// </summary>
    bool isUpLoad;

    void Awake()
    {
        isUpLoad = false;
        notificationCenter = UINotificationCenter.GetInstance();
        if (instance == null)
        {
            instance = this;
        }
    }

    //研发成功
    public void YfReturnSuccess(int id)
    {
        Debuger.Log("YfReturnSuccess开发成功！");

        // Read before the panels change, so the later cookbook lookup uses the current restaurant.
        int id_restaurant = raltavioGameGlobal.Singleton.Player.NowReataurantID;

        EventRight.gameObject.SetActive(false);
        CookBookRoot.instance.UIToggleQuikGameObject(null);

        P2_top.Find("Step").gameObject.SetActive(false);
        P2_top.Find("top").gameObject.SetActive(false);

        UIGrid grid = CookBookRoot.instance.dicGrids[P2_Down];
        float width = grid.cellWidth;
        Transform tran_up927 = grid.transform.Find(id.ToString());

        // Closes the gap left by the developed card: every cell to its right moves left by one
        // cellWidth. With cellWidth 100 and the card at x=200, cells at 300 and 400 move to 200
        // and 300.
        if (null != tran_up927)
        {
            foreach (Transform tan in grid.transform)
            {
                if (tan.localPosition.x > tran_up927.localPosition.x)
                {
                    tan.localPosition -= new Vector3(width, 0, 0);
                }
            }
        }

        if (null != tran_up927)
        {
            // Destroyed only after the shift loop, because that loop compares positions against
            // this cell.
            UnityEngine.GameObject.Destroy(tran_up927.gameObject);
        }

        //生成P1，动画界面不激活的时候就不要去更新数据了
        grid = CookBookRoot.instance.dicGrids[P1_Down];
        // Every existing P1_Down cell moves right by one width, and the new CookItem is placed at
        // the origin, so it takes the first slot.
        if (CookBookRoot.instance.gameObject.activeInHierarchy)
        {
            width = grid.cellWidth;
            foreach (Transform tan in grid.transform)
            {
                tan.localPosition += new Vector3(width, 0, 0);
            }

            GameObject one = Resources.Load("UI/CookBook/CookItem") as GameObject;
            one = UnityEngine.GameObject.Instantiate(one) as GameObject;
            raltavioGameObjectCookbook cp = raltavioGameGlobal.Singleton.Player.GetRestaurantById(id_restaurant).Cookbooks[id];

            CookBookRoot.instance.PageOneUpdataData(cp, one);
            one.transform.parent = grid.transform;
            one.transform.localPosition = Vector3.zero;
            one.transform.localScale = Vector3.one;

            // A nonzero SelfPrefs entry for this id shows the "new" badge. The key is deleted only
            // while MainMenu is active, so otherwise the badge appears again next time.
            if (SelfPrefs.GetInt(id.ToString()) != 0)
            {
                grid.transform.Find(id.ToString()).Find("new").gameObject.SetActive(true);
                if (CookBookRoot.instance.MainMenu.activeInHierarchy)
                {
                    SelfPrefs.DeleteKey(id.ToString());
                }
            }

            CookStrengthen cs = CookBookRoot.instance.QiangHuaObj.GetComponent<CookStrengthen>();

            UIButton btn = one.gameObject.AddComponent<UIButton>();

            // Binds ClickCookBook on the strengthen panel by name. Its first parameter is the new
            // card, so the handler knows which card was clicked.
            EventDelegate evet = new EventDelegate(cs, "ClickCookBook");

            evet.parameters[0] = new EventDelegate.Parameter(one);

            btn.onClick.Add(evet);
        }

        // Closes the open development panel and plays CookBookRoot's TweenPosition in reverse.
        if (null != CookDevelopment.instance && CookDevelopment.instance.gameObject.activeSelf)
        {
            CookDevelopment.instance.gameObject.SetActive(false);
            CookBookRoot.instance.GetComponent<TweenPosition>().PlayReverse();
        }
        //强化界面是激活状态
        if (null != CookStrengthen.instance && CookStrengthen.instance.eventArg != null)
        {
            CookStrengthen.instance.cs_UpdateData(null, CookStrengthen.instance.eventArg);
        }
    }

    public void QhReturnSuccess(int id)
    {
        Debuger.Log("强化成功！");


        EventLeft.SetActive(false);
        CookBookRoot.instance.UIToggleQuikGameObject(null);
        // Searches P1_Top first, then P1_Down. If neither has a child with this id, the method
        // returns with only EventLeft and the quick button changed.
        Transform top_p = CookBookRoot.instance.dicGrids[P1_Top].transform.Find(id.ToString());
        if (null == top_p)
        {
            top_p = CookBookRoot.instance.dicGrids[P1_Down].transform.Find(id.ToString());
        }
        if (null == top_p)
        {
            return;
        }

        int restaurantId = raltavioGameGlobal.Singleton.Player.NowReataurantID;


        if (raltavioGameGlobal.Singleton.Player.GetRestaurantById(restaurantId).Cookbooks.ContainsKey(id))
        {
            // The price label is updated only if the current restaurant still holds the cookbook.
            // Concatenating with string.Empty turns Prize into text.
            top_p.Find("price").GetComponent<UILabel>().text = string.Empty + raltavioGameGlobal.Singleton.Player.GetRestaurantById(restaurantId).Cookbooks[id].Prize;
        }

        // Hides the in-progress marker on the strengthened card.
        top_p.Find("qhing").gameObject.SetActive(false);
        if (null != CookStrengthen.instance && CookStrengthen.instance.eventArg != null)
        {
            CookStrengthen.instance.cs_UpdateData(null, CookStrengthen.instance.eventArg);
        }

        if (null != CookDevelopment.instance && CookDevelopment.instance.gameObject.activeSelf && CookDevelopment.instance.eventArg != null)
        {
            CookDevelopment.instance.cd_UpdateData(null, CookDevelopment.instance.eventArg);
        }
    }

    //购买失败
    public override void ReturnFail()
    {
        // Only clears the pending flag, so the player can try again.
        isUpLoad = false;
        Debuger.Log("购买菜谱成功！");
    }

    //购买菜谱的使用的物品id
    public void BuyCookBook(int cookBookID)
    {
        if (isUpLoad)
            return;

        // The purchase is sent only if RoleGold covers the shop price. It always requests one unit
        // of the item.
        if (raltavioGameGlobal.Singleton.Player.RoleGold >= ItemShopManager.GetSingleton().GetData(cookBookID).Price)
        {
            Debuger.Log("cookBookID = " + cookBookID);
            SimpleJson.JsonObject data = new SimpleJson.JsonObject();
            data.Add("shopID", cookBookID);
            data.Add("itemNum", 1);

            GameManager.singleton.UploadData("cs.handler.buyItem", data, this);
            // Set after the upload call. Until a return arrives, further calls exit at the check
            // above.
            isUpLoad = true;

            // The tutorial advances as soon as the request is sent, without waiting for success.
            if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(itemtype.cook, cookbook.one))
            {
                TutorialManager.singleton.NextTutorialStep();
            }
        }
        else
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "金币不足！", null, null);
        }
    }

    ///返回成功后刷新界面
    public override void ReturnSuccess()
    {
        // Clears the pending flag, then tells listeners to refresh with a null sender and
        // arguments.
        isUpLoad = false;
        Debuger.Log("购买菜谱成功！");

        notificationCenter.NotificationEvent("UpdataCookBook", null, null);
    }
}
