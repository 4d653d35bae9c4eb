/*
 * Adds a body sound to the NPC at start. SetClickEvent points a UI object's click at a handler
 * that asks the "ShopMark" object for the ranking, but only when the current restaurant's host is
 * the local player and decorate mode is off.
 */
using UnityEngine;
public class ShopMarkNPC : MonoBehaviour
{
    void Start()
    {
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
        if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer != raltavioGameGlobal.Singleton.Player)
        {
            return;
        }

        if (ConstValue.isDecorateMode)
        {
            return;
        }
        GameObject.Find("ShopMark").GetComponent<ShopMark>().GetRank();
    }
   
}
