/*
 * Lists friends for hiring in the current restaurant, sorted by closeness and then level, both
 * descending. CreateItems grows or shrinks the pool of child rows to match the friend count,
 * spreading creation over frames. It then fills each row through UIFriendItem.SetInfo and lays out
 * the grid. UIFriendItem reads restaurantId from Singleton and calls EmployedNumChange when a
 * friend's hire state changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;
//雇佣好友的界面
public class UIFriendEmployee : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake.
    /// </summary>
    public static UIFriendEmployee Singleton;

    public int restaurantId = 1;
    Transform mTran;
    UIGrid grid;

    public UILabel employSum;
    public UILabel employedNum;

    List<raltavioGameObjectFriend> friendList;
    int employedNumInt;

    public void Awake()
    {
        if (null == Singleton)
        {
            Singleton = this;
        }
        grid = GetComponent<UIGrid>();
        mTran = transform;
    }

    void OnEnable()
    {
        restaurantId =raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantID;
        friendList = raltavioGameGlobal.Singleton.GetAllFriend().OrderByDescending(a => a.FCloseNum).ThenByDescending(b => b.FLevelNum).ToList();
        StartCoroutine(CreateItems(friendList.Count));
        
        // Total slots shown: 1 base, plus ExtCookNum when VIP level is above 0, the cap
        // UIFriendItem hires to. Example: ExtCookNum 2 gives 3.
        employSum.text = (1+ (raltavioGameGlobal.Singleton.Player.VipLevel == 0 ? 0 :
            VipLevelDataManager.GetSinglenton().GetData(raltavioGameGlobal.Singleton.Player.VipLevel).ExtCookNum)).ToString();

           // Starts from the hire count of this restaurant only; EmployedNumChange adjusts it
           // afterwards.
           employedNumInt=raltavioGameGlobal.Singleton.GetEmployFriendCount(restaurantId);
        employedNum.text = employedNumInt.ToString();

    }

    /// <summary>
    /// Extra rows yield a frame before each of creations 0, 3, 6 and so on. Surplus rows are
    /// removed with DestroyImmediate so childCount drops at once and GetChild(0) reaches the next
    /// one. For example, 7 friends and 4 rows gives 3 new rows and one yield.
    /// </summary>
    IEnumerator CreateItems(int count)
    {
        int createNum = count - mTran.childCount;
        if (createNum > 0)
        {
            for (int i = 0; i < createNum; i++)
            {
                GameObject item = Instantiate(Resources.Load("UI/Employee/FriendItem")) as GameObject;
                item.transform.parent = mTran;
                item.transform.localScale = Vector3.one;

                if (i % 3 == 0)
                {
                    yield return 0;
                }
            }
        }
        else if (createNum < 0)
        {
            for (int i = 0; i < -createNum; i++)
            {
                DestroyImmediate(mTran.GetChild(0).gameObject);
            }
        }

        UpdateItem();
        grid.Reposition();
    }

    public void UpdateItem()
    {
        // Bounded by both counts, so a shortfall on either side never indexes past the end.
        for (int a = 0; a < friendList.Count&&a<mTran.childCount; a++)
        {
            UIFriendItem item = mTran.GetChild(a).GetComponent<UIFriendItem>();
            item.SetInfo(friendList[a]);
        }
    }

    /// <summary>
    /// Changes only the local count and label, with no upper or lower bound.
    /// </summary>
    public void EmployedNumChange(bool IsAdd)
    {
        if (IsAdd)
        {
            employedNumInt++;
        }
        else
        {
            employedNumInt--;
        }
        employedNum.text=employedNumInt.ToString();
    }
}
