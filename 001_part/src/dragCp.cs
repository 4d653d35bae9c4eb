/*
 * Lets the player drag cards between a lower list under CookBookCp and the slots tagged "CpKeng"
 * under "top", keeping the cards' count labels and CookBookCp.instance.tempSauceNetData in step.
 * Start caches the card's home position and the slot container. OnDragStart turns off the card's
 * scrolling and collider, OnDrag moves the card, and OnDragEnd checks what lies under the pointer
 * to place, move, swap or replace cards before sending the card home. CreateCp clones the
 * CookBookCP prefab into a slot and copies the display from the dragged card. Up_Data_myCountDe
 * and Up_Data_myCountAdd change the "mycount" label and the "down" marker.
 */
using System.Linq;
using System;
using UnityEngine;
using System.Collections.Generic;

public class dragCp : MonoBehaviour
{
    /// <summary>
    /// Used in OnDrag to turn pointer movement into UI units.
    /// </summary>
    protected UIRoot mRoot;
    Transform mTrans;
    /// <summary>
    /// Local position captured in Start. OnDragEnd returns the card here whenever the card still
    /// exists.
    /// </summary>
    Vector3 v3;
    /// <summary>
    /// Children 1 and 2 of the card root, found again at each drag start. Drops from the lower list
    /// decrement both of them together.
    /// </summary>
    Transform cp1;
    Transform cp2;
    Transform mParent;
    /// <summary>
    /// The slot container. Its children share names with the slot objects the pointer hits, so
    /// top.Find(hoveredObject.name) maps a hit to its slot.
    /// </summary>
    Transform top;

    void Start()
    {
        mTrans = transform;
        mParent = mTrans.parent;
        v3 = mTrans.localPosition;
        // Start needs CookBookCp.instance to be set already.
        top = CookBookCp.instance.transform.parent.parent.Find("top");
        mRoot = NGUITools.FindInParents<UIRoot>(mTrans);
    }

    protected void OnDragStart()
    {
        mParent = mTrans.parent;
        cp1 = mTrans.parent.GetChild(1);
        cp2 = mTrans.parent.GetChild(2);
        // With the collider off, the raycast at drop finds what lies under the card rather than
        // the card itself, and the list does not scroll while dragging.
        mTrans.GetComponent<UIDragScrollView>().enabled = false;
        mTrans.GetComponent<BoxCollider>().enabled = false;
        // Only when dragging from the lower list with mycount above 1 is child 1 shown, so a copy
        // stays in place. For example, mycount "3" shows it; a card in a slot shows nothing.
        if (!mParent.parent.CompareTag("CpKeng"))
        {
            if (Convert.ToInt32(mTrans.FindChild("mycount").GetComponent<UILabel>().text) > 1)
            {
                cp1.gameObject.SetActive(true);
            }
        }
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        mTrans.localPosition += (Vector3)delta;
    }

    /// <summary>
    /// The pointer delta is multiplied by pixelSizeAdjustment and divided by UIScreen.uiScale, so
    /// the card follows the pointer at any resolution.
    /// </summary>
    protected void OnDrag(Vector2 delta) { OnDragDropMove(delta * mRoot.pixelSizeAdjustment * (1f / UIScreen.uiScale)); }
    protected void OnDragEnd()
    {
        mTrans.GetComponent<UIDragScrollView>().enabled = true;
        mTrans.GetComponent<BoxCollider>().enabled = true;
        // Hidden again whatever the outcome of the drop.
        cp1.gameObject.SetActive(false);
        // hoveredObject is null when nothing is under the pointer at drop; the card then just returns home.
        if (null != UICamera.hoveredObject && UICamera.hoveredObject.CompareTag("CpKeng"))
        {
            // From the lower list into an empty slot, a clone goes into the slot, both count
            // labels drop by one and the item's count goes up. Id 1203 is added with 1 if it is
            // absent, or goes from 2 to 3.
            if (!mParent.parent.CompareTag("CpKeng"))
            {
                CreateCp(mTrans, top.Find(UICamera.hoveredObject.name));
                Up_Data_myCountDe(cp1);
                Up_Data_myCountDe(cp2);
                int itemid = Convert.ToInt32(mTrans.parent.name);
                if (CookBookCp.instance.tempSauceNetData.ContainsKey(itemid))
                {
                    CookBookCp.instance.tempSauceNetData[itemid] += 1;
                }
                else
                {
                    CookBookCp.instance.tempSauceNetData.Add(itemid, 1);
                }
                
            }
            else
            {
                // Moving between slots recreates the card in the target slot and destroys the old
                // one. Nothing is counted, because the total does not change.
                CreateCp(mTrans, top.Find(UICamera.hoveredObject.name));
                GameObject.Destroy(mTrans.gameObject);
                GameObject.Destroy(mParent.transform.gameObject);
            }

        }
        else if (null != UICamera.hoveredObject)
        {
            //调整位置销毁两个
            if (UICamera.hoveredObject.transform.parent.parent.CompareTag("CpKeng"))
            {
                // Between two occupied slots, the card roots swap parents and are zeroed to their
                // new slots, with no count changes.
                if (mParent.parent.CompareTag("CpKeng"))
                {
                    if (UICamera.hoveredObject.transform.parent.parent.CompareTag("CpKeng"))
                    {
                        Transform temps = UICamera.hoveredObject.transform.parent.parent;
                        Transform tempp = mParent.parent;
                        Debuger.Log("上面和上面交换 " + temps + "--" + tempp);
                        mTrans.parent.parent = temps;
                        UICamera.hoveredObject.transform.parent.parent = tempp;
                        mTrans.parent.localPosition = Vector3.zero;
                        UICamera.hoveredObject.transform.parent.localPosition = Vector3.zero;
                    }
                }
                else
                {
                    Debuger.Log(UICamera.hoveredObject.transform.parent.name + "----" + mTrans.parent.name);
                    int itemid = 0;
                    // From the lower list onto an occupied slot with a different id, the slot card
                    // is replaced by a clone of the dragged card. The dragged id is counted up,
                    // and the replaced id is counted down and returned to the lower list. The same
                    // id does nothing.
                    if (UICamera.hoveredObject.transform.parent.name != mTrans.parent.name)
                    {
                        Transform tempp = UICamera.hoveredObject.transform.parent.parent;
                        GameObject.Destroy(UICamera.hoveredObject.transform.parent.gameObject);
                        Debuger.Log("下面和上面交换，销毁上面的然后下面的上去p_tran = " + tempp);
                        CreateCp(mTrans, tempp);
                        Up_Data_myCountDe(cp1);
                        Up_Data_myCountDe(cp2);
                        itemid = Convert.ToInt32(mTrans.parent.name);
                        if (CookBookCp.instance.tempSauceNetData.ContainsKey(itemid))
                        {
                            CookBookCp.instance.tempSauceNetData[itemid] += 1;
                        }
                        else
                        {
                            CookBookCp.instance.tempSauceNetData.Add(itemid, 1);
                        }
                        // The destroyed card's name can still be read, because Unity runs Destroy
                        // at the end of the frame.
                        int itemid1 = Convert.ToInt32(UICamera.hoveredObject.transform.parent.name);

                        // The indexer needs itemid1 to be a key, or it throws
                        // KeyNotFoundException. A count of 2 drops to 1, and a count of 1 removes
                        // the entry.
                        if (CookBookCp.instance.tempSauceNetData[itemid1] > 1)
                        {
                            CookBookCp.instance.tempSauceNetData[itemid1] -= 1;
                        }
                        else
                        {
                            CookBookCp.instance.tempSauceNetData.Remove(itemid1);
                        }

                        // If the replaced item still has a card in the lower list, both of its
                        // labels go up. Otherwise the card is recreated in the dragged card's home
                        // container.
                        if (null != CookBookCp.instance.transform.Find(itemid1.ToString()))
                        {
                            Up_Data_myCountAdd(CookBookCp.instance.transform.Find(itemid1.ToString()).GetChild(1));
                            Up_Data_myCountAdd(CookBookCp.instance.transform.Find(itemid1.ToString()).GetChild(2));
                        }
                        else
                        {
                            Debuger.Log("需要创建一个！");
                            CreateCp(UICamera.hoveredObject.transform, mParent.parent);
                        }
                    }
                }
            }
            else if        //下面的和不同的上面交换
                (null != UICamera.hoveredObject.GetComponent<dragCp>() && mTrans.parent.parent != UICamera.hoveredObject.transform.parent.parent)
            {
                Transform tempp = mParent.parent;
                int itemid = 0;
                //除去相同数据
                if (UICamera.hoveredObject.transform.parent.name != mParent.name)
                {
                    GameObject.Destroy(mParent.gameObject);
                    Debuger.Log("上面和下面交换，销毁上面的然后下面的上去p_tran = " + tempp);
                    CreateCp(UICamera.hoveredObject.transform, tempp);
                    Up_Data_myCountDe(UICamera.hoveredObject.transform.parent.GetChild(1));
                    Up_Data_myCountDe(UICamera.hoveredObject.transform.parent.GetChild(2));
                    itemid = Convert.ToInt32(UICamera.hoveredObject.transform.parent.name);
                    if (CookBookCp.instance.tempSauceNetData.ContainsKey(itemid))
                    {
                        CookBookCp.instance.tempSauceNetData[itemid] += 1;
                    }
                    else
                    {
                        CookBookCp.instance.tempSauceNetData.Add(itemid, 1);
                    }

                    int itemid1 = Convert.ToInt32(mTrans.parent.name);
                    if (CookBookCp.instance.tempSauceNetData[itemid1] > 1)
                    {
                        CookBookCp.instance.tempSauceNetData[itemid1] -= 1;
                    }
                    else
                    {
                        CookBookCp.instance.tempSauceNetData.Remove(itemid1);
                    }
                    if (null != CookBookCp.instance.transform.Find(itemid1.ToString()))
                    {
                        Up_Data_myCountAdd(CookBookCp.instance.transform.Find(itemid1.ToString()).GetChild(1));
                        Up_Data_myCountAdd(CookBookCp.instance.transform.Find(itemid1.ToString()).GetChild(2));
                    }
                    else
                    {
                        Debuger.Log("需要创建一个！");

                        // The removed slot card is recreated under the hovered card's container in
                        // the lower list.
                        CreateCp(mTrans, UICamera.hoveredObject.transform.parent.parent);
                    }

                }
            }
        }

        foreach (var itemSaData in CookBookCp.instance.tempSauceNetData)
        {
            Debuger.Log("tempSauceNetData data is itemSaData.id = " + itemSaData.Key + " itemSaData.count = " + itemSaData.Value);
        }

        // GetTempSauceCount of 4 or more turns the start collider on. At 3 it stays closed.
        if (CookBookCp.instance.GetTempSauceCount() >= 4)
        {
            CookBookCp.instance.OpenStartBoxCollider();
        }
        else
        {
            CookBookCp.instance.CloseBoxCollider();
        }

        // After a move between slots this object was destroyed. Unity's overloaded null check then
        // skips the reset.
        if (null != mTrans)
        {
            mTrans.localPosition = v3;
        }
    }

    /// <summary>
    /// Names the clone after mtran's card root, so the name carries the item id that other code
    /// reads with Convert.ToInt32. Setting repositionNow makes the UIGrid lay out again.
    /// </summary>
    void CreateCp(Transform mtran, Transform parent)
    {
        GameObject one = Resources.Load("UI/CookBook/CookBookCP") as GameObject;
        one = UnityEngine.GameObject.Instantiate(one) as GameObject;
        one.transform.parent = parent;
        one.transform.localScale = Vector3.one;
        one.transform.localPosition = Vector3.zero;
        one.name = mtran.parent.name;

        Up_Data(one.transform.GetChild(2), mtran);
        Up_Data(one.transform.GetChild(1), mtran);

        CookBookCp.instance.GetComponent<UIGrid>().repositionNow = true;
    }

    void Up_Data(Transform tan, Transform tran)
    {
        tan.Find("name").GetComponent<UILabel>().text = tran.Find("name").GetComponent<UILabel>().text;                     //名字
        tan.Find("cookbook").GetComponent<UISprite>().spriteName = tran.Find("cookbook").GetComponent<UISprite>().spriteName;    //物品
        tan.Find("start0").GetComponent<UISprite>().spriteName = tran.Find("start0").GetComponent<UISprite>().spriteName;      //品阶1
        tan.Find("starcount").GetComponent<UISprite>().spriteName = tran.Find("starcount").GetComponent<UISprite>().spriteName;  //品阶2
        // A new clone always holds exactly one unit.
        tan.Find("mycount").GetComponent<UILabel>().text = "1";                 //自己占的个数
        tan.Find("count").GetComponent<UILabel>().text = tran.Find("count").GetComponent<UILabel>().text;                   //多少个
    }

    void Up_Data_myCountDe(Transform tran)
    {
        if (null == tran)
        {
            return;
        }
        UILabel mycount = tran.Find("mycount").GetComponent<UILabel>();
        UILabel count = tran.Find("count").GetComponent<UILabel>();

        // The "mycount" and "count" labels must hold integers, or Convert throws FormatException.
        // mycount is clamped at 0, and reaching 0 destroys the card root.
        int n1 = Convert.ToInt32(mycount.text.Trim()) - 1;
        int n2 = Convert.ToInt32(count.text.Trim());
        mycount.text = (n1 > 0 ? n1 : 0).ToString();

        if (n1 <= 0)
        {
            GameObject.Destroy(tran.parent.gameObject);
        }

        int cpId = Convert.ToInt32(tran.parent.name);
        Debuger.Log("n1=" + n1 + " n2 =" + n2);
        // "down" is hidden while mycount is below count. It is shown when mycount reaches count
        // and no CookBookNetDataManager entry has the item's AttributeId. With mycount 3 and count
        // 3, n1 becomes 2, so it is hidden.
        if (n1 < n2)
        {
            tran.parent.Find("down").gameObject.SetActive(false);
            Debuger.Log("合成消失那么 = " + tran.parent);
        }
        var list = CookBookNetDataManager.GetSinglenton().GetAllData().Select(DanTengDeSelect);
        int pid = ItemDataManager.GetSinglenton().GetData(cpId).AttributeId;

        if (!list.Contains(pid) && n1 >= n2)
        {
            tran.parent.Find("down").gameObject.SetActive(true);
        }
    }

    void Up_Data_myCountAdd(Transform tran)
    {
        if (null == tran)
        {
            return;
        }

        UILabel mycount = tran.Find("mycount").GetComponent<UILabel>();
        UILabel count = tran.Find("count").GetComponent<UILabel>();

        // Same rules as Up_Data_myCountDe, but with no clamp and no destroy. With mycount 2 and
        // count 3, n1 is 3, so "down" shows unless the AttributeId is already listed.
        int n1 = Convert.ToInt32(mycount.text.Trim()) + 1;
        int n2 = Convert.ToInt32(count.text.Trim());
        mycount.text = (n1).ToString();
        int cpId = Convert.ToInt32(tran.parent.name);
        if (n1 < n2)
        {
            tran.parent.Find("down").gameObject.SetActive(false);
            Debuger.Log("合成消失那么 = " + tran.parent);
        }

        var list = CookBookNetDataManager.GetSinglenton().GetAllData().Select(DanTengDeSelect);
        int pid = ItemDataManager.GetSinglenton().GetData(cpId).AttributeId;
        if (!list.Contains(pid) && n1 >= n2)
        {
            tran.parent.Find("down").gameObject.SetActive(true);
        }
    }

    private int DanTengDeSelect(KeyValuePair<int, CookBookNetData> cookBookNetData)
    {
        // Maps each CookBookNetData key to its item's AttributeId through ItemDataManager.
        return ItemDataManager.GetSinglenton().GetData(cookBookNetData.Key).AttributeId;
    }
}
