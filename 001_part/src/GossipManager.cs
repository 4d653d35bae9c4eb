using UnityEngine;

/// <summary>
/// The gossip building. Each week, on the weekday Global.GossipBenginDay and for
/// Global.GossipWeekNum weeks from the game's start, a new gossip comes: the building shows its
/// icon, and clicking the building opens the gossip panel with that week's gossip.
/// </summary>
public class GossipManager : MonoBehaviour
{
    public static GossipManager singleton;

    /// <summary>The gossips, one a week in turn, as set in the editor.</summary>
    public string[] gossips;
    /// <summary>The gossip panel; its label shows the gossip.</summary>
    public GameObject gossipPanel;

    int week = -1;
    bool waiting;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        if (singleton == this)
        {
            singleton = null;
        }
    }

    /// <summary>
    /// Called as game time goes on: brings the week's gossip on its day.
    /// </summary>
    public void ShowGossip()
    {
        if (TimeManager.singlenton == null || gossips == null || gossips.Length == 0)
        {
            return;
        }
        System.DateTime now = TimeManager.singlenton.GetTimeData();
        int nowWeek = (now - TimeConstValue.gameStartTime).Days / 7;
        if (nowWeek == week || nowWeek >= Global.GossipWeekNum || (int)now.DayOfWeek != (int)Global.GossipBenginDay)
        {
            return;
        }
        week = nowWeek;
        waiting = true;
        if (BuildingIconTips.singleton != null)
        {
            BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.gossip);
        }
    }

    /// <summary>
    /// Opens the gossip panel with the latest gossip, and the building's icon goes.
    /// </summary>
    public void ClickGossipBuilding()
    {
        if (week < 0 || gossipPanel == null)
        {
            return;
        }
        UILabel[] labels = gossipPanel.GetComponentsInChildren<UILabel>(true);
        if (labels.Length > 0)
        {
            labels[0].text = gossips[week % gossips.Length];
        }
        if (!gossipPanel.activeSelf)
        {
            GUIManager.singleton.UISkip(gossipPanel, true, true, true);
        }
        if (waiting && BuildingIconTips.singleton != null)
        {
            BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.gossip);
        }
        waiting = false;
    }

    /// <summary>
    /// The width of text in half-width units: a character outside ASCII counts two.
    /// </summary>
    public static int UniByteLength(string text)
    {
        if (text == null)
        {
            return 0;
        }
        int length = 0;
        foreach (char c in text)
        {
            length += c < 128 ? 1 : 2;
        }
        return length;
    }
}
