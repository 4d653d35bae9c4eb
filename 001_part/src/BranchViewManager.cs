/*
 * Watches each of the player's restaurants for level changes. Once every restaurant is at level 3
 * or more, it loads the player's role into the start-tips panel and shows it. Subscriptions are
 * made only once in Start, so restaurants added later are not watched.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJson;

public class BranchViewManager : MonoBehaviour {

    public GameObject StartTips;
    public GameObject MainView;
	// Use this for initialization
	void Start () {
        foreach (raltavioGameObjectRestaurant restaurant in raltavioGameGlobal.Singleton.Player.GetRestaurantsList()) {
            restaurant.RegisterPropertyChanged("LevelNum", _CheckOpen_WhenLevelNumChanged);
        }
    }

    void _CheckOpen_WhenLevelNumChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue) {
        // A level below 3 cannot complete the set, so the full scan is skipped.
        if(Convert.ToInt32(InValue) < 3) {
            return;
        }
        CheckOpen();
    }

    void CheckOpen() {
        List<raltavioGameObjectRestaurant> playerRes = raltavioGameGlobal.Singleton.Player.GetRestaurantsList();
        // An empty restaurant list counts as all at level 3.
        bool isAllOpen = true;
        for(int i = 0; i < playerRes.Count; ++i) {
            if(playerRes[i].LevelNum < 3) {
                isAllOpen = false;
                break;
            }
        }
        if (isAllOpen) {
            TranslateTo2D.GetSinglenton().LoadSelfRole(StartTips);
            StartTips.SetActive(true);
        }
    }

    public void OnClickStartTips() {
        StartTips.SetActive(false);
    }

    public void OnClickCloseMainView() {
        GUIManager.singleton.UISkip(MainView, true, true, true);
    }
}
