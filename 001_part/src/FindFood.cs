/*
 * A timed mini-game in which the player taps one target food among nine slots. Each round,
 * InitData picks the target from five kinds. It places the target one to three times, fills the
 * other slots from the remaining four kinds and shuffles the list. CreateFoodItem turns that list
 * into buttons. OnFoodClick reacts only to target items: it flies each one to its counter on the
 * right, and once the round's copies are used up it starts a new round. OnEnable resets the
 * counters and starts WaittingTime, which counts down, locks the board and uploads the total
 * found. ReturnSuccess shows the prize from the reply, and ReturnFail closes the panel with a
 * message chosen by that total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
public class FindFood : INetWork {
    
    private const int length=9;
    private const int allKind =5;
    private const int foodCount=3;

    //随机列表和随机函数;
    System.Random ran;
    /// <summary>
    /// Food IDs for the current round; entry i becomes the item under the slot named i+1 in
    /// "Middle", so it must hold exactly nine entries once InitData has run.
    /// </summary>
    List<int> foodArray;
    /// <summary>
    /// The four kinds other than the target; non-target slots are drawn from here, so they can
    /// never match the target.
    /// </summary>
    List<int> foodKind;
    List<int> kindArray;
    /// <summary>
    /// Reused in InitData: first the target's index in kindArray, then the index of each random
    /// pick from foodKind.
    /// </summary>
    int orderID;
    /// <summary>
    /// ID of the food the player must find this round; it is shown on the left and is the only ID
    /// OnFoodClick accepts.
    /// </summary>
    int randomFoodID;
    /// <summary>
    /// Target copies still on the board this round; OnFoodClick decrements it and starts the next
    /// round when it reaches 0.
    /// </summary>
    int randomCount;

    //菜肴图片。
    Dictionary<int, string> dic = new Dictionary<int, string>(){
        {11001,"dongsun"},
        {11002,"juecai"},
        {11003,"songrun"},
        {11004,"wandou"},
        {11005,"yutou"}};

    //保存图片。
    Dictionary<string, UISprite> uiSpriteInfo;

    //分别保存五个菜数量。
    Dictionary<int, int> getCount;

    /// <summary>
    /// Round length in seconds; OnEnable copies it into leftTime.
    /// </summary>
    int allTime=20;
    /// <summary>
    /// Seconds left on the timer; CreateFoodItem also reads it, and a value of 20 or more means the
    /// timer has not ticked yet.
    /// </summary>
    int leftTime=20;
    /// <summary>
    /// Total found over all kinds; it is filled only when the timer ends and is read by ReturnFail.
    /// </summary>
    int sum=0;
    public Transform TiShi;//领取奖励的展示;
    /// <summary>
    /// Effect prefab loaded once in Awake and spawned on the counter after each correct tap.
    /// </summary>
    GameObject particle;
    /// <summary>
    /// Passed to each spawned effect's SetRenderQueue so the effect draws in relation to this
    /// widget.
    /// </summary>
    public UIWidget uiwidg;
    /// <summary>
    /// Set on each correct tap; AddCount gets its own copy as a parameter, so a later tap does not
    /// redirect an earlier effect.
    /// </summary>
    Transform pos;
    /// <summary>
    /// getCount, kindArray and dic must share the same five IDs. Children of "SpriteInfo" are keyed
    /// by name, and OnEnable and UpdataRightData expect "&lt;id&gt;_0" and "&lt;id&gt;_1" for each
    /// ID.
    /// </summary>
    void Awake() {

        particle = Resources.Load("UI/Food/FindFood_Fx") as GameObject;
        foodArray = new List<int>();
        foodKind = new List<int>();
        getCount = new Dictionary<int, int>(){  
        {11001,0},
        {11002,0},
        {11003,0},
        {11004,0},
        {11005,0}};
        kindArray = new List<int>(){11001,11002,11003,11004,11005};
        ran = new System.Random();

      var tempSpritePanelTran = transform.Find("SpriteInfo");
      uiSpriteInfo = new Dictionary<string, UISprite>();
      foreach (Transform child in tempSpritePanelTran)
      {
          uiSpriteInfo.Add(child.name, child.GetComponent<UISprite>());
      }
    }

    /// <summary>
    /// Shuffles the list in place and returns that same list. k walks from 8 down to 0, and each
    /// step swaps arr[k] with an index drawn from the whole range 0..8, so the list needs at least
    /// nine entries.
    /// </summary>
    System.Collections.Generic.List<int> GetRandomList(System.Collections.Generic.List<int> arr) {
        int k = 8;
        for (int i = 0; i < 9; i++) {
            int other = ran.Next(0, 9);
            int temp = arr[other];
            arr[other] = arr[k];
            arr[k] = temp;
            k--;
        }
        return arr;
    }

    /// <summary>
    /// Order matters: leftTime is reset before CreateFoodItem so the first round sees 20 and delays
    /// the hint. The right-hand animators are switched off here and switched back on by AddCount on
    /// the first hit of each kind.
    /// </summary>
    void OnEnable() {
        sum = 0;
        for (int i = 11001; i <= 11005; i++)
        {
            getCount[i] = 0;
            uiSpriteInfo[i + "_0"].spriteName = "date_0";
            uiSpriteInfo[i + "_1"].spriteName = "date_0";
            uiSpriteInfo[i + "_0"].transform.GetComponent<UIWidget>().width = uiSpriteInfo[i + "_0"].GetAtlasSprite().width;
            uiSpriteInfo[i + "_1"].transform.GetComponent<UIWidget>().height = uiSpriteInfo[i + "_1"].GetAtlasSprite().height;
            transform.Find("Right/" + i).GetComponent<Animator>().enabled = false;
        }
        leftTime = allTime;
        CreateFoodItem();
        StartCoroutine(WaittingTime());
    }
    /// <summary>
    /// Example: Next(1,4) gives 2 and Next(0,5) gives 2. The target is then 11003, foodKind keeps
    /// the other four, foodArray gets two 11003s plus seven picks from the four (repeats allowed),
    /// and the nine are shuffled.
    /// </summary>
    public void InitData() {
        foodArray.Clear();
        foodKind.Clear();
        for (int i = 0; i < 5; i++) {
            foodKind.Add(kindArray[i]);
        }
        randomCount = ran.Next(1, 4);
        orderID = ran.Next(0, 5);
        foodKind.Remove(kindArray[orderID]);
        randomFoodID = kindArray[orderID];
        for (int i = 0; i < randomCount; i++) {
           
            foodArray.Add(randomFoodID);
        }
        for (int i = 0; i < 9 - randomCount; i++) {
            orderID = ran.Next(0, foodKind.Count);
            foodArray.Add(foodKind[orderID]);
        }
        foodArray = GetRandomList(foodArray);
    }

    /// <summary>
    /// go.name holds the food ID set in CreateFoodItem. Taps on any other ID do nothing, so wrong
    /// taps carry no penalty.
    /// </summary>
    public void OnFoodClick(GameObject go) {
            int foodID = Convert.ToInt32(go.name);
            if (foodID == randomFoodID)
            {
                //点击后不能再点击.
                go.GetComponent<BoxCollider>().enabled = false;
                // The destination is the right-hand counter named after the same ID.
                pos = transform.Find("Right").Find(go.name);
                iTween.MoveTo(go, iTween.Hash("position", pos.position, "easeType", iTween.EaseType.linear, "loopType", "none", "time", 0.2f));   //iTween动画。
                //粒子和animation。
                StartCoroutine(AddCount(0.2f, foodID, pos));
                // Index 0 is the tap scale tween; index 1 is the hint tween used in
                // CreateFoodItem, so the prefab needs both.
                go.GetComponents<TweenScale>()[0].PlayForward();
                go.GetComponent<UISprite>().depth++;
                // 0.23 s lets the 0.2 s flight finish before the item is removed.
                Destroy(go, 0.23f);
                randomCount--;
                if (randomCount <= 0) {
                    // 0.26 s is after the 0.23 s destroy, so the last tapped item is gone before
                    // the board is rebuilt.
                    StartCoroutine(WaittingSendcondCreateFood(0.26f));
                }

            }

    }

    /// <summary>
    /// Each call starts a new round: it runs InitData, shows the target picture on the left and
    /// rebuilds all nine slots.
    /// </summary>
    void CreateFoodItem() {
        InitData();

        GameObject newFood;
        Transform Food = transform.Find("Middle").transform;
        transform.Find("Left").GetChild(0).GetComponent<UISprite>().spriteName = dic[randomFoodID];

        for (int i = 0; i < 9; i++)
        {
            Transform temp = Food.Find((i + 1).ToString());
            // Only items still at their slot origin are cleared; tapped items have been moved off
            // their slot and destroyed on their own.
            if (temp.childCount > 0 && temp.GetChild(0).localPosition == Vector3.zero) {
                Destroy(temp.GetChild(0).gameObject);
            }
        }
        for (int i = 0; i < 9; i++)
        {
            newFood = Resources.Load("UI/Food/Food") as GameObject;
            newFood = Instantiate(newFood) as GameObject;
            newFood.name = foodArray[i].ToString();
            newFood.GetComponent<UISprite>().spriteName = dic[foodArray[i]];
            UIButton tempBtn = newFood.GetComponent<UIButton>();
            tempBtn.normalSprite = dic[foodArray[i]];
            // The handler is bound by method name, with the new button as its argument, so
            // OnFoodClick receives the tapped object.
            EventDelegate ed = new EventDelegate(this, "OnFoodClick");
            ed.parameters[0] = new EventDelegate.Parameter(newFood);
            tempBtn.onClick.Add(ed);
            newFood.transform.parent = Food.Find((i + 1).ToString());
            newFood.transform.localPosition = Vector3.zero;
            newFood.transform.localScale = Vector3.one;

            // Target items pulse as a hint only until the "findFood" key exists, which
            // WaittingTime sets when the first game ends.
            if (foodArray[i] == randomFoodID && !SelfPrefs.HasKey("findFood"))
            {
                // In the opening round the timer still reads 20, so the hint waits 3 s, the length
                // of the 3-2-1 countdown.
                if (leftTime >= 20) {
                    newFood.GetComponents<TweenScale>()[1].delay = 3;
                }
                newFood.GetComponents<TweenScale>()[1].PlayForward();
            }
           
        }
    }

    /// <summary>
    /// 更改右侧相对应菜肴的按钮显示.
    /// </summary>
    /// <param name="foodID">点中的菜肴ID.</param>
    void UpdataRightData(int foodID) {
        // Shows the count as two digit sprites, "_0" for ones and "_1" for tens. For example, 13
        // gives date_3 and date_1, and each widget is then resized to its atlas sprite.
        getCount[foodID]++;
        uiSpriteInfo[foodID + "_0"].spriteName = "date_" + (getCount[foodID] % 10);
        uiSpriteInfo[foodID + "_1"].spriteName = "date_" + (getCount[foodID] / 10);
        uiSpriteInfo[foodID + "_0"].transform.GetComponent<UIWidget>().width = uiSpriteInfo[foodID + "_0"].GetAtlasSprite().width;
        uiSpriteInfo[foodID + "_1"].transform.GetComponent<UIWidget>().height = uiSpriteInfo[foodID + "_1"].GetAtlasSprite().height;
        uiSpriteInfo[foodID + "_0"].transform.GetComponent<UIWidget>().height = uiSpriteInfo[foodID + "_0"].GetAtlasSprite().height;
        uiSpriteInfo[foodID + "_1"].transform.GetComponent<UIWidget>().width = uiSpriteInfo[foodID + "_1"].GetAtlasSprite().width;
    }


    /// <summary>
    /// The "go" label shows 3, 2, 1 a second apart. The timer loop shows leftTime and then
    /// decrements it while it is 0 or more, so a start of 20 shows 20 down to 0 over 21 ticks.
    /// </summary>
    IEnumerator WaittingTime() {
        GameObject go = Resources.Load("Particle/UI/Caijiyemian/CountDown/go") as GameObject;
        go = Instantiate(go, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        int gotime = 3;
        while(gotime>0) {
            go.transform.GetComponent<UILabel>().text = gotime.ToString();
            go.transform.GetComponent<UIPlayTween>().Play(true);
           
            yield return new WaitForSeconds(1f);
            gotime--;
        }
        Destroy(go);
        UISprite time_0 = transform.Find("Left").Find("time_0").GetComponent<UISprite>();
        UISprite time_1 = transform.Find("Left").Find("time_1").GetComponent<UISprite>();
        while (leftTime >= 0)
        {            
            time_0.spriteName = ("date_" + leftTime % 10);
            time_1.spriteName = ("date_" + leftTime / 10);
 
            time_0.GetComponent<UIWidget>().width = time_0.GetAtlasSprite().width;
            time_0.GetComponent<UIWidget>().height = time_0.GetAtlasSprite().height;
            time_1.GetComponent<UIWidget>().width = time_1.GetAtlasSprite().width;
            time_1.GetComponent<UIWidget>().height = time_1.GetAtlasSprite().height;
            
            leftTime--;
            yield return new WaitForSeconds(1f);
        }

        Transform Food = transform.Find("Middle").transform;
        // When time is up, every item left on the board loses its collider so no more taps count.
        for (int i = 0; i < 9; i++) {
            Transform temp = Food.Find((i + 1).ToString());
            if (temp.childCount > 0)
            {
                temp.GetChild(0).GetComponent<BoxCollider>().enabled = false;
            }
        }

        //发送找到食材到服务器,接收奖励数据.
        for (int i = 11001; i <= 11005; i++)
        {
            // sum was zeroed in OnEnable, so it holds only this game's total.
            sum += getCount[i];
        }
        // Marks the first game as played, which turns off the hint pulse in CreateFoodItem.
        SelfPrefs.SetInt("findFood", 1);
        SimpleJson.JsonObject jo = new SimpleJson.JsonObject();
        jo.Add("findNum",sum);
        // The reply comes back to ReturnSuccess or ReturnFail on this object.
        GameManager.singleton.UploadData("cs.handler.findPrize", jo, this);
    }


    IEnumerator WaittingSendcondCreateFood(float time) {
        yield return new WaitForSeconds(time);
        CreateFoodItem();
    }

    IEnumerator AddCount(float time, int foodID, Transform pos) {
        yield return new WaitForSeconds(time);
        // Runs once the item has landed: it turns on the counter's animator (switched off in
        // OnEnable), replays its default state, spawns an effect for 1 s and then raises the
        // count.
        if (!pos.GetComponent<Animator>().enabled)
        {
            pos.GetComponent<Animator>().enabled = true;
        }
        //播放一次.
        pos.GetComponent<Animator>().Play(0);
  
        GameObject temparticle = Instantiate(particle) as GameObject;
        temparticle.transform.parent = pos;
        temparticle.transform.localPosition = Vector3.zero;
        temparticle.transform.localScale = Vector3.one;
        temparticle.GetComponent<SetRenderQueue>().uiWidget = uiwidg;
        Destroy(temparticle, 1f);
        UpdataRightData(foodID);
    }

    /// <summary>
    /// 成功接收奖励数据，显示奖励界面.
    /// </summary>
    /// <param name="data">奖励数据.</param>
    public override void ReturnSuccess(SimpleJson.JsonObject data)
    {
        Debuger.Log(data);
        object JsonData = null;
        if (data.TryGetValue("prize", out JsonData) && JsonData != null)
        {
            GameObject shijiangbox = transform.Find("Huodongend").gameObject;
            shijiangbox.gameObject.SetActive(true);
            transform.Find("static/2D Sprite").GetComponent<UI2DSprite>().color = UnityEngine.Color.gray;
            try
            {
                JsonArray data2 = (JsonArray)JsonData;
                if (data2 != null)
                {
                    int num = 0;
                    int type = 0;
                    int count = 1;
                    try
                    {
                        // Index 1 of the first entry is the amount shown as money; an optional
                        // second entry gives the item type at 0 and the count at 1. For example,
                        // [[a,50],[7,2]] shows 50, sprite "7" and "×2".
                        JsonArray data3 = (JsonArray)data2[0];
                        num = Convert.ToInt32(data3[1]);
                        if (data2.Count > 1)
                        {
                            JsonArray data4 = (JsonArray)data2[1];
                            type = Convert.ToInt32(data4[0]);
                            count = Convert.ToInt32(data4[1]);
                        }
                    }
                    catch (Exception)
                    {
                        // If the inner parsing throws, the popup is still filled, with 0 for type,
                        // money and count.
                        type = 0;
                        num = 0;
                        count = 0;
                    }
                    TiShi.Find("prize").GetComponent<UISprite>().spriteName = type.ToString();
                    TiShi.Find("money").GetComponent<UILabel>().text = num.ToString();
                    TiShi.Find("count").GetComponent<UILabel>().text = "×" + count.ToString();
                    // The name is looked up by type, including type 0 when parsing failed.
                    TiShi.Find("name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(type).Name;
                }
                else
                {
                    Debuger.LogError("prize is null");
                }
                StartCoroutine(Activefalse(shijiangbox));
            }
            catch (Exception)
            {
                Debuger.LogError("data is not type JsonArray");
                shijiangbox.SetActive(false);
                SetTishiFalse();
            }
        }
    }
    /// <summary>
    /// Hides the reward box after 3 s and then shows the reward popup.
    /// </summary>
    IEnumerator Activefalse(GameObject go) {
        yield return new WaitForSeconds(3f);
        go.SetActive(false);
        TiShi.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏提示和界面.
    /// </summary>
    public void SetTishiFalse() {
        TiShi.gameObject.SetActive(false);
        gameObject.SetActive(false);
        GUIManager.singleton.UISkip(TiShi.parent.gameObject, true, true, true);
        transform.Find("static/2D Sprite").GetComponent<UI2DSprite>().color = UnityEngine.Color.white;
    }
    /// <summary>
    /// 没有寻找到食材，展示提示.
    /// </summary>
    public override void ReturnFail(SimpleJson.JsonObject data)
    {
        SetTishiFalse();
        // The dialog says nothing was found when sum is 0 and says the time is over otherwise.
        if (sum == 0)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "你寻找到的食材为数量为0,获得奖励的奖励为0。");
        }
        else
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "寻找食材时间已过，请等待下次吧。");
        }
    }
}
