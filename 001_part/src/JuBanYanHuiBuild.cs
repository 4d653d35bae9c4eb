/*
 * Opens the operation panel on its third tab when this building's tip icon is clicked, for the
 * restaurant's host player outside decorate mode.
 */
using UnityEngine;

public class JuBanYanHuiBuild : MonoBehaviour
{
    private GameObject tip;

    private void Start()
    {
        base.gameObject.AddComponent<SoundYouWantPlay>().youWantPalySound = SoundManager.SoundEnum.body;
    }

    public void SetClickEvent(GameObject gobj)
    {
        UIEventListener.Get(gobj).onClick = new UIEventListener.VoidDelegate(this.ClickTip);
    }

    private void ClickTip(GameObject tipObj)
    {
        this.OnClick();
    }

    private void OnClick()
    {
        // Visitors to another player's restaurant get no response.
        if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer.RoleID == raltavioGameGlobal.Singleton.Player.RoleID)
        {
            if (!ConstValue.isDecorateMode)
            {
                Transform transform = GameObject.Find("UISystem").transform.Find("Operation");
                Transform transform2 = transform.Find("Tabs");
                // All tabs are cleared and Content 1 and 2 hidden before the panel opens, so only
                // Tab 3's content shows once it is selected.
                foreach (Transform transform3 in transform2)
                {
                    transform3.GetComponent<UIToggle>().value = false;
                }
                transform.Find("Content 1").gameObject.SetActive(false);
                transform.Find("Content 2").gameObject.SetActive(false);
                GUIManager.singleton.UISkip(transform.gameObject, true, true, true, null, null);
                transform2.Find("Tab 3").GetComponent<UIToggle>().value = true;
            }
        }
    }
}
