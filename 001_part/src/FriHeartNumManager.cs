/*
 * Drives a widget made of the parent transform's children: a "HeartNum" progress bar, a
 * "Label_Num" counter, a pulsing "Sprite" heart and a "Butt" button that appears at full count.
 * Start seeds the count and subscribes to PromLevel changes, and each push calls AddHeartNum until
 * the count catches up. Clicking the button posts cs.handler.beginPromotion. ReturnSuccess stores
 * the gold and prize and calls ShowAwardPanel, which spawns coins for 15 seconds. CloseShadow then
 * zeroes the count and opens the prize panel. requestCount and lastCount let ReturnFail tell a
 * daily-limit refusal apart from other failures.
 */
using UnityEngine;
using System;
using SimpleJson;

/// <summary>
/// Mood meter holding 0 to 5 points, seeded from the player's PromLevel and raised by its pushes. At 5 the bar is
/// swapped for a button that starts a sales promotion on the server.
/// </summary>
public class FriHeartNumManager : INetWork
{
    /// <summary>
    /// Item id and count from the last reply; an id of 0 means no item was won.
    /// </summary>
    int[] prize = new int[2];
    private const int m_MaxHeartNum = 5;
    bool isClicked;

    private Transform m_cdTransform;
    private Transform m_labelTransform;
    private int m_friHeartNum;
    GameObject prizePanel;

    /// <summary>
    /// Both counters rise on each click. Only lastCount falls, on a complete reply, and ReturnFail
    /// resets both to zero.
    /// </summary>
    int requestCount;
    int lastCount;

    /// <summary>
    /// Gold from the last successful reply, shown on the prize panel.
    /// </summary>
    int goldNum;

    void Start()
    {
        m_friHeartNum = raltavioGameGlobal.Singleton.Player.PromLevel;
        raltavioGameGlobal.Singleton.Player.RegisterPropertyChanged("PromLevel", _UpdateHeartNum_WhenPromLevelChanged);
        isClicked = false;
        m_cdTransform = transform.parent.FindChild("HeartNum");
        m_labelTransform = transform.parent.FindChild("Label_Num");
        prizePanel = GameObject.Find("UISystem").transform.FindChild("CuXiaoPanel").gameObject;

        // Only a count of exactly 5 swaps the bar, label and heart for the button.
        if (m_friHeartNum == 5)
        {
            Transform trans = transform.parent;
            m_cdTransform.gameObject.SetActive(false);
            m_labelTransform.gameObject.SetActive(false);
            trans.FindChild("Sprite").gameObject.SetActive(false);
            trans.FindChild("Butt").gameObject.SetActive(true);
        }
        else
        {
            Transform trans = transform.parent;
            m_cdTransform.gameObject.SetActive(true);
            m_labelTransform.gameObject.SetActive(true);
            trans.FindChild("Sprite").gameObject.SetActive(true);
            trans.FindChild("Butt").gameObject.SetActive(false);
        }
        SetProcessValue();
    }

    void OnClick()
    {
        // Needs a full meter and a visible button. isClicked blocks repeat clicks until ResetState
        // runs after 3 s, or ReturnFail or CloseShadow clears it.
        if (!isClicked && m_friHeartNum >= 5 && transform.parent.FindChild("Butt").gameObject.activeSelf)
        {
            isClicked = true;
            requestCount++;
            lastCount++;
            Invoke("ResetState", 3f);
            GUIManager.singleton.ShowHotSaleNumber();
            // The sale state is toggled here. It gets a second call in CloseShadow, in ReturnFail
            // or when a reply has no gold.
            UIGoldAddNumControll.singleton.ChangeSaleState();
            JsonObject param = new JsonObject();
            GameManager.singleton.UploadData("cs.handler.beginPromotion", param, this);
        }
    }

    void ShowAwardPanel()
    {
        Transform trans = transform.parent;
        trans.FindChild("Butt").gameObject.SetActive(false);
        trans.FindChild("Sprite").gameObject.SetActive(true);
        m_cdTransform.gameObject.SetActive(true);
        // Cancels a pending heart reset from AddHeartNum so it cannot stop the faster 0.5 s pulse
        // started next.
        CancelInvoke("ReSetHeartStart");
        transform.parent.FindChild("Sprite").GetComponent<TweenScale>().duration = 0.5f;
        transform.parent.FindChild("Sprite").GetComponent<TweenScale>().enabled = true;
        // Spawns coins every 0.1 s until CloseShadow cancels them 15 s later, which is about 150
        // calls.
        InvokeRepeating("CreatCoin", 0, 0.1f);
        Invoke("CloseShadow", 15f);
        raltavioDrawGameObject.Singleton.CurrentRestaurant.CusManager.ChangePromotionState();
    }

    void CloseShadow()
    {
        CancelInvoke("CreatCoin");
        //reset
        transform.parent.FindChild("Sprite").GetComponent<TweenScale>().enabled = false;
        transform.parent.FindChild("Sprite").GetComponent<TweenScale>().ResetToBeginning();
        transform.parent.FindChild("Sprite").localScale = Vector3.one;
        // The count drops back to zero here; later PromLevel pushes raise it again through the
        // handler.
        m_friHeartNum = 0;
        isClicked = false;

        //弹出面板
        Transform goldTrans = prizePanel.transform.FindChild("GoldGobj");
        goldTrans.FindChild("Label_Coin").GetComponent<UILabel>().text = goldNum.ToString();
        Transform itemTrans = prizePanel.transform.FindChild("ItemGobj");
        // A nonzero item id shows the item count and moves the gold row up to y = -5. Without an
        // item, the gold row sits alone at y = -60.
        if (prize[0] != 0)
        {
            itemTrans.FindChild("Label_Item").GetComponent<UILabel>().text = "X " + prize[1].ToString();
            goldTrans.localPosition = new Vector3(0, -5, 0);
            itemTrans.gameObject.SetActive(true);
        }
        else
        {
            goldTrans.localPosition = new Vector3(0, -60, 0);
            itemTrans.gameObject.SetActive(false);
        }
        UIGoldAddNumControll.singleton.ChangeSaleState();
        raltavioDrawGameObject.Singleton.CurrentRestaurant.CusManager.PromotionStateOver();
        GUIManager.singleton.UISkip(prizePanel);
        m_labelTransform.gameObject.SetActive(true);
        SetProcessValue();
        
    }

    void CreatCoin()
    {
        // Turns the heart pulse back on each tick, even in friend or decorate mode, where no coin
        // is made.
        if (!transform.parent.FindChild("Sprite").GetComponent<TweenScale>().enabled)
        {
            transform.parent.FindChild("Sprite").GetComponent<TweenScale>().enabled = true;
        }
        if (SystemDataManager.bFriend || ConstValue.isDecorateMode)
        {
            return;
        }
        Transform parent = GUIManager.singleton.MainUIGo.transform.FindChild("Top_Left/Information/Gold");
        float coinNumMAX = 15;
        // X = 1 / 15 / 10 = 1/150. The bar stands at 5/5 = 1 when the button appears, so about 150
        // ticks over 15 s drain it to 0. The early return above skips this drain.
        float X = 1 / coinNumMAX / 10;
        UIProgressBar cdBar = m_cdTransform.GetComponent<UIProgressBar>();
        GameObject coinGo = Instantiate(Resources.Load("Friend/Coin")) as GameObject;
        coinGo.transform.parent = parent;
        NGUITools.MarkParentAsChanged(coinGo);
        coinGo.transform.localScale = Vector3.one;
        coinGo.AddComponent<CuXiaoCoinFly>();
        cdBar.value -= X;
    }

    public void AddHeartNum()
    {
        if (m_friHeartNum < 5)
        {
            m_friHeartNum++;
            SetProcessValue();
            // Reaching 5 swaps the bar for the button, as in Start. Below 5, the heart pulses for
            // 0.9 s with its first child shown, and ReSetHeartStart undoes both.
            if (m_friHeartNum == 5)
            {
                Transform trans = transform.parent;
                m_cdTransform.gameObject.SetActive(false);
                m_labelTransform.gameObject.SetActive(false);
                trans.FindChild("Sprite").gameObject.SetActive(false);
                trans.FindChild("Butt").gameObject.SetActive(true);
            }
            else
            {
                transform.parent.FindChild("Sprite").GetComponent<TweenScale>().duration = 0.9f;
                transform.parent.FindChild("Sprite").GetComponent<TweenScale>().enabled = true;
                transform.parent.FindChild("Sprite").GetChild(0).gameObject.SetActive(true);
                Invoke("ReSetHeartStart", 0.9f);
            }
        }
        else
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "心情槽已满!", null, null);
        }
    }
    /// <summary>
    /// The meter rises to the role's PromLevel as the server pushes it.
    /// </summary>
    void _UpdateHeartNum_WhenPromLevelChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        // Calls AddHeartNum once per missing point: a count of 2 and a pushed value of 4 make two
        // calls. A value at or below the count changes nothing.
        while (m_friHeartNum < Convert.ToInt32(InValue))
        {
            AddHeartNum();
        }
    }

    void ReSetHeartStart()
    {
        transform.parent.FindChild("Sprite").localScale = Vector3.one;
        transform.parent.FindChild("Sprite").GetChild(0).gameObject.SetActive(false);
        transform.parent.FindChild("Sprite").GetComponent<TweenScale>().enabled = false;
    }

    public int GetHeartNum()
    {
        // Returns one more than the stored count, for example 3 when the count is 2.
        return m_friHeartNum + 1;
    }

    private void SetProcessValue()
    {
        // A count of 3 gives a bar value of 3 / 5 = 0.6 and the label "3 / 5".
        m_cdTransform.GetComponent<UIProgressBar>().value = (float)m_friHeartNum / (float)m_MaxHeartNum;
        m_labelTransform.GetComponent<UILabel>().text = m_friHeartNum.ToString() + " / " + m_MaxHeartNum;
    }

    public override void ReturnSuccess(JsonObject data)
    {
        object o_gold = null;
        object o_prize = null;
        object o_num = null;
        object o_id = null;
        // Gold is required. Without it no panel is shown, the sale state set by the click is turned
        // back, and isClicked stays set until ResetState clears it.
        if (data.TryGetValue("gold", out o_gold))
        {
            goldNum = Convert.ToInt32(o_gold);
            JsonObject _data = new JsonObject();
            _data.Add("id", 7);
            _data.Add("num", goldNum);
        }
        else
        {
            Debuger.LogError("促销返回的数据有错，data = " + data);
            UIGoldAddNumControll.singleton.ChangeSaleState();
            return;
        }
        // A reply without a prize wins no item.
        prize = new int[2];
        if (data.TryGetValue("prize", out o_prize))
        {
            JsonObject o_p = (JsonObject)o_prize;
            // A prize missing its id or num logs an error and returns before ShowAwardPanel. No
            // award runs and lastCount stays up.
            if (o_p.TryGetValue("num", out o_num) && o_p.TryGetValue("id", out o_id))
            {
                prize[0] = Convert.ToInt32(o_id);
                prize[1] = Convert.ToInt32(o_num);
            }
            else
            {
                Debuger.LogError("促销返回的o_prize数据有错，o_prize = " + o_prize);
                return;
            }
        }
        // Lowering lastCount only on a full reply lets ReturnFail know that a request since the
        // last reset succeeded.
        lastCount--;
        ShowAwardPanel();
    }

    public override void ReturnFail()
    {
        // Equal counters mean no request since the last reset got a full reply, and only then does
        // the limit message appear. A first click that fails (1 and 1) shows it; a success
        // followed by a failure (2 and 1) does not.
        if (requestCount == lastCount)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "今日促销次数已经达到上限！", null, null);
        }
        requestCount = 0;
        lastCount = 0;
        isClicked = false;
        UIGoldAddNumControll.singleton.ChangeSaleState();
    }

    void ResetState()
    {
        isClicked = false;
    }
}
