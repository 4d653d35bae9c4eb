/*
 * Keeps a friend's floating name tag and info card, both NGUI objects under the UISystem's
 * Communication node, following a character in the scene. SetRoleID looks the friend up in the
 * global Friends table and starts LoadInfoUI. That coroutine waits for the "UI" level, creates
 * both objects and fills them from the friend record. Update then projects the character's
 * position through the main and UI cameras every frame. Clicking the character swaps the tag for
 * the card; the card's background swaps back, and its visit button sends a visit request. Both
 * objects are hidden when this component is disabled and destroyed with it.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;

public class FriEmployee : MonoBehaviour {

    GameObject friend_Info_Obj;
    GameObject friend_Name_Obj;
    Camera mainCamera;
    Camera uiCamera;
    int roleID;
    /// <summary>
    /// Friend record filled by SetRoleID; LoadInfoUI and ClickVisit read it, so SetRoleID has to
    /// run first.
    /// </summary>
    raltavioGameObjectFriend temp;
    /// <summary>
    /// Set by ClickVisit and cleared two seconds later by ResetClickState, so visit clicks inside
    /// that window are dropped.
    /// </summary>
    bool isClicked;
    void Update()
    {
        if (friend_Info_Obj != null)
        {
            // The card is placed only while the local player hosts the current restaurant and the
            // main UI is up. Otherwise it is hidden, and this method does not show it again; only
            // OnClick does.
            if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer == raltavioGameGlobal.Singleton.Player &&
                GUIManager.singleton.MainUIGo.activeSelf)
            {
                // Takes a point 3.5 units above the character, turns it into screen pixels, zeroes
                // the depth and lifts it 30 pixels. It then maps the point into the UI camera's
                // world space so the card sits above the head.
                Vector3 posi = mainCamera.WorldToScreenPoint(transform.position + new Vector3(0, 3.5f, 0));
                posi.z = 0;
                posi.y += 30;//Y轴的偏移值
                Vector3 target = uiCamera.ScreenToWorldPoint(posi);
                friend_Info_Obj.transform.position = target;
            }
            else
            {
                friend_Info_Obj.SetActive(false);
            }
        }
        //控制名字随员工
        if (friend_Name_Obj != null)
        {
            // The name tag uses the same host and UI test with a lower anchor: 3 units up and 2
            // pixels.
            if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer == raltavioGameGlobal.Singleton.Player &&
                GUIManager.singleton.MainUIGo.activeSelf)
            {
                Vector3 posi = mainCamera.WorldToScreenPoint(transform.position + new Vector3(0, 3f, 0));
                posi.z = 0;
                posi.y += 2;//Y轴的偏移值
                Vector3 target = uiCamera.ScreenToWorldPoint(posi);
                friend_Name_Obj.transform.position = target;
                // The tag is shown again only while the card is closed, so this path never shows
                // both at once.
                if (!friend_Info_Obj.activeSelf)
                {
                    friend_Name_Obj.SetActive(true);
                }
            }
            else
            {
                friend_Name_Obj.SetActive(false);
            }
        }
    }

    IEnumerator LoadInfoUI()
    {
        // Polls once a second, because the UI camera and UISystem are looked up only after the
        // "UI" level is loaded.
        while (!Application.loadedLevelName.Equals("UI"))
        {
            yield return new WaitForSeconds(1f);
        }
        mainCamera = Camera.main;
        uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        isClicked = false;
        Transform commuTrans = GameObject.Find("UISystem").transform.FindChild("Communication");
        friend_Info_Obj = Instantiate(Resources.Load("Communication/FriEmpInfo")) as GameObject;
        if (friend_Info_Obj == null)
        {
            Debuger.LogError("Resources.Load(Communication/FriEmpInfo))  is wrong!!!!!!!!");
            yield break;
        }
        friend_Info_Obj.name = "FriInfo";
        // Parented at local origin and unit scale; Update overwrites the position every frame
        // afterwards.
        friend_Info_Obj.transform.parent = commuTrans;
        friend_Info_Obj.transform.localScale = Vector3.one;
        friend_Info_Obj.transform.localPosition = Vector3.zero;

        //填充数据操作
        friend_Info_Obj.transform.FindChild("Head").GetComponent<UISprite>().spriteName
            = PlayerHead.GetSlt().GetFHead(temp.FHeadID);
        friend_Info_Obj.transform.FindChild("Label_Name").GetComponent<UILabel>().text = temp.FRoleName;
        friend_Info_Obj.transform.FindChild("Label_RestName").GetComponent<UILabel>().text = temp.FRestaurantName;
        int star = temp.FLevelNum;
        // Child stars "1" to "5" are on up to FLevelNum. For example, level 3 shows stars 1 to 3
        // and hides 4 and 5. A level of 0 or below hides all five, and 5 or above shows all five.
        for (int i = 1; i <= 5; ++i)
        {
            if (i <= star)
            {
                friend_Info_Obj.transform.FindChild("Star").FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                friend_Info_Obj.transform.FindChild("Star").FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
        UIEventListener.Get(friend_Info_Obj.transform.FindChild("Button_Visit").gameObject).onClick = ClickVisit;
        UIEventListener.Get(friend_Info_Obj.transform.FindChild("BG").gameObject).onClick = CloseFriInfo;

        // A name tag that already exists is reused, not created again.
        if (null == friend_Name_Obj)
        {
            friend_Name_Obj = Instantiate(Resources.Load("Communication/FriendName")) as GameObject;
        }

        if (friend_Name_Obj == null)
        {
            Debuger.LogError("Resources.Load(Communication/FriendName))  is wrong!!!!!!!!");
            yield break;
        }
        friend_Name_Obj.name = roleID.ToString();
        friend_Name_Obj.transform.parent = commuTrans;
        friend_Name_Obj.transform.localScale = Vector3.one;
        friend_Name_Obj.transform.localPosition = Vector3.zero;
        friend_Name_Obj.GetComponentInChildren<UILabel>().text = temp.FRoleName;
    }

    public void SetRoleID(int id)
    {
        roleID = id;
        // TryGetValue fills temp. A missing key only logs an error, and no UI is built.
        if (raltavioGameGlobal.Singleton.Friends.TryGetValue(id, out temp))
        {
            StartCoroutine(LoadInfoUI());
        }
        else
        {
            Debuger.LogError("raltavioGameGlobal.Singleton.Friends 没有key = " + id);
        }
    }
    void ClickVisit(GameObject gobj)
    {
        if (!isClicked)
        {
            isClicked = true;
            friend_Info_Obj.SetActive(false);
            AddAndVisit.singleton.Visit(null, temp.FRoleID);
            Invoke("ResetClickState", 2f);
        }
    }
    void ResetClickState()
    {
        isClicked = false;
    }
    /// <summary>
    /// Called by NGUI when this character is clicked; it expects LoadInfoUI to have created both
    /// objects.
    /// </summary>
    void OnClick()
    {
        friend_Name_Obj.SetActive(false);
        friend_Info_Obj.SetActive(true);
    }
    void CloseFriInfo(GameObject gobj)
    {
        friend_Info_Obj.SetActive(false);
        friend_Name_Obj.SetActive(true);
    }

    void OnDisable()
    {
        if (friend_Info_Obj != null)
        {
            friend_Info_Obj.SetActive(false);
        }
        if (friend_Name_Obj != null)
        {
            friend_Name_Obj.SetActive(false);
        }
    }
    void OnDestroy()
    {
        if (friend_Info_Obj != null)
        {
            Destroy(friend_Info_Obj);
        }
        if (friend_Name_Obj != null)
        {
            Destroy(friend_Name_Obj);
        }
    }
}
