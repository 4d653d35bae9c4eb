/*
 * Handles taps on building icons. SetIconClickMethod binds an icon's NGUI click to the gossip or
 * advertisement handler according to its BuildName. Both handlers do nothing in decorate mode or
 * while SystemDataManager.bFriend is set; otherwise they forward to the matching manager
 * singleton, if it exists.
 */
using UnityEngine;

public class BuildingClick : MonoBehaviour
{
    private void Start()
    {
        // Every building carrying this component plays the body sound through SoundYouWantPlay.
        base.gameObject.AddComponent<SoundYouWantPlay>().youWantPalySound = SoundManager.SoundEnum.body;
    }

    private void Update()
    {
    }

    public void OnGossipBuildingClick(GameObject obj)
    {
        if (!ConstValue.isDecorateMode && !SystemDataManager.bFriend)
        {
            if (GossipManager.singleton != null)
            {
                GossipManager.singleton.ClickGossipBuilding();
            }
        }
    }

    public void OnAdvertisementBuildingClick(GameObject obj)
    {
        if (!ConstValue.isDecorateMode && !SystemDataManager.bFriend)
        {
            if (AdvertisementManager.singleton != null)
            {
                AdvertisementManager.singleton.OpenAdUI();
            }
        }
    }

    public void SetIconClickMethod(GameObject obj, BuildingIconTips.BuildName name)
    {
        // Assigning onClick replaces any earlier handler, and other BuildName values leave the
        // icon's handler unchanged.
        switch (name)
        {
            case BuildingIconTips.BuildName.gossip:
                UIEventListener.Get(obj).onClick = new UIEventListener.VoidDelegate(this.OnGossipBuildingClick);
                return;
            case BuildingIconTips.BuildName.ads:
                UIEventListener.Get(obj).onClick = new UIEventListener.VoidDelegate(this.OnAdvertisementBuildingClick);
                return;
        }

    }
}
