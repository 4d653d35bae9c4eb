/*
 * Runs the entry step of the food-finding event. With flag above 0, Next goes straight to the
 * FindFood panel through UISkip. With flag at 0, it plays the cloud tweens and sends
 * "cs.handler.findBegin" 0.95 s later. A success reply activates the FindFood child and a failure
 * leaves the screen. Awake sets flag to 1 and locates the restaurant role; OnDisable calls that
 * role's ActiveGanTanhHao when flag is above 0 and hides the child panels.
 */
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using System.Collections;
public class FindFoodManager :INetWork
{
    public Transform Yun;//云朵的挪出;
    public Transform FindFood;//寻找食材页面.
    List<TweenPosition> yunTweens; 
    public Transform WordTran;//对话。;

    /// <summary>
    /// Set only by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static FindFoodManager instance;
    Role role;

    /// <summary>
    /// Chooses the path in Next and whether OnDisable touches the role.
    /// </summary>
    public int flag = 0;
    string word1 = "今天天气真好啊！我们大家一起出去寻找食材吧！";
    void Awake()
    {

        if (null == instance)
        {
            instance = this;
        }
        yunTweens = new List<TweenPosition>();
        foreach (Transform child in Yun)
        {
            TweenPosition temp = child.GetComponent<TweenPosition>();
            yunTweens.Add(temp);
        }
        int tep = raltavioGameGlobal.Singleton.Player.NowReataurantID;
        string goName = raltavioGameGlobal.Singleton.Player.GetRestaurantById(tep).RestaurantGoName;
        role = GameObject.Find(goName).transform.FindChild("RoleManager").GetChild(0).GetComponent<Role>();
        flag = 1;
    }

    /// <summary>
    /// Besides setting the flag, this resets the dialogue label to word1.
    /// </summary>
    public void SetFlag(int _flag) {
        flag = _flag;
        WordTran.Find("Words").GetComponent<UILabel>().text = word1;
    }

    public void Next() {
        if (flag >0)
        {
            Transform findfoodpanel = GameObject.Find("UISystem/Event").transform.Find("FindFood");
            GUIManager.singleton.UISkip(findfoodpanel.gameObject,true,true,true);
            WordTran.gameObject.SetActive(false);
        }
        else {
            WordTran.gameObject.SetActive(false);
            ShowYun();            
            StartCoroutine(WaittingOneSecond());
        }
    }

    void OnEnable()
    {
    }
    /// <summary>
    /// The request goes out 0.95 s after the clouds start moving.
    /// </summary>
    IEnumerator WaittingOneSecond() {
        yield return new WaitForSeconds(0.95f);
        SimpleJson.JsonObject jo = new SimpleJson.JsonObject();
        GameManager.singleton.UploadData("cs.handler.findBegin", jo, this);
    }
    void OnDisable()
    {
        if (flag > 0) {
            role.ActiveGanTanhHao();
        }
        transform.Find("SayWords").gameObject.SetActive(false);
        transform.Find("TiShi").gameObject.SetActive(false);
        transform.Find("FindFood").gameObject.SetActive(false);
    }

    void ShowYun() {
        Yun.gameObject.SetActive(true);
        for (int i = 0; i < yunTweens.Count; i++)
        {
            yunTweens[i].PlayForward();
        }
        // Only the last cloud tween gets the finish callback, so Yun is hidden after that one
        // ends; Yun needs at least one child with a TweenPosition.
        yunTweens[yunTweens.Count-1].AddOnFinished(new EventDelegate(this,"UnAcitveYun"));       
    }

    void ShowFindFood() {
        this.FindFood.gameObject.SetActive(true);
    }

    public void UnAcitveYun() {
        Yun.gameObject.SetActive(false);
    }

    public override void ReturnSuccess() {
        ShowFindFood();
    }

    /// <summary>
    /// UISkip runs only while this panel is still active in the hierarchy.
    /// </summary>
    public override void ReturnFail() {
        if (gameObject.activeInHierarchy)
        {
            GUIManager.singleton.UISkip(gameObject,true,true,true);
        }
    }
}
