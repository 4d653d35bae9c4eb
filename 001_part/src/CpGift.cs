using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of recipe-piece gifts friends sent the player, one card per friend (named after the
/// friend's role id) with the friend's head, name and the number of pieces waiting. It is built
/// from SystemDataManager.m_GiftCPNetDataDic when shown, and a pushed gift updates its friend's
/// card (GiftCPNetDao); a friend with nothing left loses the card.
/// </summary>
public class CpGift : MonoBehaviour
{
    public static CpGift instance;

    /// <summary>The card prefab; "UI/CookBook/CpGiftItem" when not set.</summary>
    public GameObject itemPrefab;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        foreach (KeyValuePair<int, GiftCPNetData> kvp in SystemDataManager.m_GiftCPNetDataDic)
        {
            CreateItem(kvp.Value);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Shows one friend's gifts: fills the friend's card, making it if needed, or removes it when
    /// the friend's list is empty.
    /// </summary>
    public void CreateItem(GiftCPNetData InData)
    {
        if (InData == null)
        {
            return;
        }
        string friendId = System.Convert.ToString(InData.GetIntInfo(EPieceGift.froleId));
        int count = InData.temp_giftCP == null ? 0 : InData.getTempInfoCount();
        Transform card = transform.Find(friendId);
        if (count <= 0)
        {
            if (card != null)
            {
                Destroy(card.gameObject);
                Reposition();
            }
            return;
        }
        if (card == null)
        {
            GameObject prefab = itemPrefab != null ? itemPrefab : Resources.Load("UI/CookBook/CpGiftItem") as GameObject;
            if (prefab == null)
            {
                Debuger.LogError("加载礼物预设失败");
                return;
            }
            GameObject go = Instantiate(prefab) as GameObject;
            card = go.transform;
            card.parent = transform;
            card.localPosition = Vector3.zero;
            card.localScale = Vector3.one;
            card.name = friendId;
        }
        SetLabel(card, "name", System.Convert.ToString(InData.GetIntInfo(EPieceGift.froleName)));
        SetLabel(card, "count", "x" + count);
        Transform head = card.Find("head");
        if (head != null && head.GetComponent<UISprite>() != null)
        {
            head.GetComponent<UISprite>().spriteName = PlayerHead.GetSlt().GetFHead(System.Convert.ToInt32(InData.GetIntInfo(EPieceGift.fheadId)));
        }
        Reposition();
    }

    private void SetLabel(Transform InCard, string InChild, string InText)
    {
        Transform t = InCard.Find(InChild);
        if (t != null && t.GetComponent<UILabel>() != null)
        {
            t.GetComponent<UILabel>().text = InText;
        }
    }

    private void Reposition()
    {
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.repositionNow = true;
        }
    }
}
