/*
 * Handles clicks on the general shop building. Only the host player of the current restaurant,
 * outside decorate mode, gets the shop panel, and a Boss point with no children makes the click
 * close the shop instead of just showing the panel.
 */
using UnityEngine;

public class ShopClick : MonoBehaviour
{
    private Transform boss;

    private void Start()
    {
        // The first child is treated as the boss point; its child count stands for whether an
        // owner model is present.
        boss = transform.GetChild(0);
        gameObject.AddComponent<SoundYouWantPlay>().youWantPalySound = SoundManager.SoundEnum.body;
    }

    public void SetClickEvent(GameObject gobj)
    {
        UIEventListener.Get(gobj).onClick = ClickTip;
    }

    private void ClickTip(GameObject tipObj)
    {
        OnClick();
    }

    private void OnClick()
    {
        // Players are compared by reference, so a visitor's click does nothing.
        if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer != raltavioGameGlobal.Singleton.Player)
        {
            return;
        }
        if (ConstValue.isDecorateMode)
        {
            return; 
        }
        GameObject shoppanel = GameObject.Find("GeneralShopParent").transform.Find("Generalshop").gameObject;
        TranslateTo2D.GetSinglenton().LoadNPCItem("1", shoppanel);//商品
        //实际上是运营开始与关闭
        if (boss.childCount == 0)
        {
            shoppanel.transform.parent.GetComponent<GeneralShop>().CloseShop();
        }
        else
        {
            GUIManager.singleton.UISkip(shoppanel,true,true,true);
        }
    }
}
