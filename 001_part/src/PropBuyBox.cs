/*
 * Purchase popup for a shop item. Show fills in the name, icon, currency sprite and unit price for
 * itemId, and Add and Subtract change the quantity and recompute the total. Buy checks the balance
 * and sends a buyItem request. Init must run first to find the labels and sprites by child name.
 * The total is kept only as label text and parsed back in Buy, and the uploading flag blocks
 * duplicate requests until ReturnSuccess or ReturnFail.
 */
using System;
using UnityEngine;
using SimpleJson;

public class PropBuyBox : Box
{
    UILabel m_TotalCost;
    UILabel m_Num;
    UILabel m_Name;
    UISprite m_Sprite;
    UISprite m_Gold;
    /// <summary>
    /// Quantity, which stays at 1 or more: Show resets it to 1 and Subtract stops at 1.
    /// </summary>
    int m_PropNum = 1;
    /// <summary>
    /// Zero when no item is selected; Show sets it only for ids found in the item table.
    /// </summary>
    int m_Id;
    bool uploading;
    public override void Init()
    {
        Transform propertyTF = this.transform.FindChild("LabelProperty");
        if (propertyTF)
        {
            InitLabelSprite(propertyTF);
        }
        propertyTF = this.transform.FindChild("SpriteProperty");
        if (propertyTF)
        {
            InitSpriteSprite(propertyTF);
        }
    }

    public void InitLabelSprite(Transform property)
    {
        // Iterating a Transform visits its direct children; names not listed are ignored.
        foreach (Transform tf in property)
        {
            switch (tf.name)
            {
                case "TotalCost":
                    m_TotalCost = tf.GetComponent<UILabel>();
                    break;
                case "Num":
                    m_Num = tf.GetComponent<UILabel>();
                    break;
                case "Name":
                    m_Name = tf.GetComponent<UILabel>();
                    break;
                default:
                    break;
            }
        }
    }

    public void InitSpriteSprite(Transform property)
    {
        foreach (Transform tf in property)
        {
            switch (tf.name)
            {
                case "Sprite":
                    m_Sprite = tf.GetComponent<UISprite>();
                    break;
                case "Gold":
                    m_Gold = tf.GetComponent<UISprite>();
                    break;
            }
        }
    }

    public override void Show(int itemId, string context, WhenUIOpenDo openDo, WhenUICloseDo closeDo)
    {
        Debug.LogError("~~~~~~~~~~~~~@~~~~~~~~~~~~~~~~");
        // Reset first, so an unknown itemId leaves the box closed with no item selected.
        m_Id = 0;
        ItemData itemData = ItemDataManager.GetSinglenton().GetData(itemId);
        if (itemData != null)
        {
            m_Id = itemId;
            GUIManager.singleton.UISkip(this.gameObject, true, true, true, null, null);
            m_PropNum = 1;
            m_Num.text = "1";

            m_Name.text = itemData.Name;

            ItemShop itemShopData = ItemShopManager.GetSingleton().GetData(m_Id);
            // The sprite follows the price currency; a missing shop entry gets the non-gold sprite
            // and a price of 0.
            m_Gold.spriteName = itemShopData != null && itemShopData.PriceType == EMoney.Gold.GetHashCode() ? "ggzy_00011" : "ggzy_00013";
            m_TotalCost.text = itemShopData != null ? itemShopData.Price.ToString() : "0";
            // An icon of "0" falls back to a default sprite.
            m_Sprite.spriteName = itemData.Icon.Equals("0") ? "tb_0005" : itemData.Icon;
        }
    }

    public void Add()
    {
        // No upper limit; with a price of 20, going from 2 to 3 shows a total of 60.
        m_PropNum++;
        m_Num.text = (m_PropNum).ToString();

        ItemShop itemShopData = ItemShopManager.GetSingleton().GetData(m_Id);
        int price = itemShopData != null ? itemShopData.Price : 0;

        m_TotalCost.text = (price * m_PropNum).ToString();
    }

    public void Subtract()
    {
        // Decrements only above 1, so 2 becomes 1 and 1 stays 1.
        m_Num.text = m_PropNum > 1 ? (--m_PropNum).ToString() : m_PropNum.ToString();

        ItemShop itemShopData = ItemShopManager.GetSingleton().GetData(m_Id);
        int price = itemShopData != null ? itemShopData.Price : 0;
        m_TotalCost.text = (price * m_PropNum).ToString();
    }

    public void Buy()
    {
        // The cost is the last total written by Show, Add or Subtract.
        int cost = int.Parse(m_TotalCost.text);
        ItemShop itemShopData = ItemShopManager.GetSingleton().GetData(m_Id);

        if (itemShopData.PriceType == EMoney.Gold.GetHashCode() && raltavioGameGlobal.Singleton.Player.RoleGold < cost)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, Tips.lackGold);
            return;
        }
        else if (itemShopData.PriceType == EMoney.RMB.GetHashCode() && raltavioGameGlobal.Singleton.Player.RoleRMB < cost)
        {
            // Short of RMB: closes this box and opens the recharge UI instead of a dialog.
            GUIManager.singleton.UISkip(this.gameObject, true, true, true);
            RechargeAndVipManager.singleton.OpenRecAndVipUI();
            return;
        }

        // The balance is checked on every click, but a new request is sent only when no earlier
        // one is waiting for a reply.
        if (uploading == false)
        {
            JsonObject json = new JsonObject();
            json.Add("shopID", m_Id);
            json.Add("itemNum", m_PropNum);
            GameManager.singleton.UploadData("cs.handler.buyItem", json, this);
            uploading = true;
        }
    }

    public void Cancel()
    {
        GUIManager.singleton.UISkip(this.gameObject, true, true, true, null, null);
        // Clears the selection after closing.
        m_Id = 0;
    }

    public override void ReturnSuccess()
    {
        Debuger.Log("购买成功");
        // Closes the box on success and allows the next purchase.
        GUIManager.singleton.UISkip(this.gameObject, true, true, true, null, null);
        uploading = false;
    }

    public override void ReturnFail()
    {
        uploading = false;
    }
}
