using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs right after UISkip has opened a panel.
/// </summary>
public delegate void WhenUIOpenDo();

/// <summary>
/// Runs right after UISkip has closed a panel.
/// </summary>
public delegate void WhenUICloseDo();

/// <summary>
/// Opens and closes the game's panels. UISkip opens a panel that is closed and closes one that is
/// open, so the same call both shows and hides a screen. Every panel opened here is kept in
/// opening order: the last one is the top (IsTopGameObject), and its UIPanels are raised above the
/// panels already open (PanelDepthIsTop). Passive panels (event, festival and party tips ...) wait
/// in a queue and show one at a time once the main UI is back.
/// </summary>
public class GUIManager : MonoBehaviour
{
    public static GUIManager singleton;

    /// <summary>The main screen's HUD (UI Root/Camera/Panel/MainUI).</summary>
    public GameObject MainUIGo;
    /// <summary>Full-screen mask laid under a panel opened with mask, so what lies beneath takes no clicks.</summary>
    public GameObject mask;
    /// <summary>The new-mail mark on the main UI; its label shows the unread count.</summary>
    public GameObject emailTip;
    /// <summary>The promotion figure on the main UI, played when a promotion starts.</summary>
    public GameObject hotSaleNumber;
    /// <summary>The main UI's name and level of the restaurant shown.</summary>
    public UILabel restaurantName;
    public UILabel restaurantLevel;

    class Panel
    {
        public GameObject go;
        public bool hideMainUI;
        public bool mask;
        public bool tween;
        public int level;
        public bool overPanels;
        public WhenUIOpenDo open;
        public WhenUICloseDo close;

        public Panel(GameObject go, bool hideMainUI, bool mask, bool tween, WhenUIOpenDo open)
        {
            this.go = go;
            this.hideMainUI = hideMainUI;
            this.mask = mask;
            this.tween = tween;
            this.open = open;
        }

        public bool Shown
        {
            get { return go != null && go.activeSelf; }
        }
    }

    /// <summary>Open panels, in the order they were opened.</summary>
    List<Panel> opened = new List<Panel>();
    /// <summary>Passive panels waiting to show, lowest level first.</summary>
    List<Panel> passiveQueue = new List<Panel>();
    GameObject passiveShowing;
    /// <summary>False while the game hides the whole main UI itself (visiting, decorating).</summary>
    bool mainUIWanted = true;
    bool closingAll;
    raltavioGameObjectRestaurant shownRestaurant;

    void Awake()
    {
        singleton = this;
    }

    void Update()
    {
        if (Prune())
        {
            RefreshMainUI();
            RefreshMask();
        }
        ShowNextPassive();
    }

    void OnDestroy()
    {
        if (singleton == this)
        {
            singleton = null;
        }
    }

    /// <summary>
    /// Opens go if it is closed, else closes it.
    /// hideMainUI: the main UI is hidden while the panel is open and comes back when the last such
    /// panel closes. mask: the mask lies under the panel while it is open (clicks below are
    /// blocked). tween: the panel's own tweens play from their start when it opens.
    /// open runs after opening, close after closing.
    /// </summary>
    public void UISkip(GameObject go, bool hideMainUI = true, bool mask = true, bool tween = true, WhenUIOpenDo open = null, WhenUICloseDo close = null)
    {
        if (go == null)
        {
            Debuger.LogError("UISkip: the panel is null");
            return;
        }
        if (go.activeSelf)
        {
            Close(go, close);
        }
        else
        {
            Open(new Panel(go, hideMainUI, mask, tween, open));
        }
    }

    /// <summary>
    /// Queues a passive panel (one the game pops up by itself). It shows when no other passive
    /// panel is showing and the main UI is on display, or at once over other panels when
    /// overPanels is set. Lower levels show first; equal levels in arrival order. A panel already
    /// showing or queued is left as it is. The other flags are those of the first form.
    /// </summary>
    public void UISkip(GameObject go, int level, bool hideMainUI = true, bool mask = true, bool tween = true, bool overPanels = false, WhenUIOpenDo open = null, WhenUICloseDo close = null)
    {
        if (go == null)
        {
            Debuger.LogError("UISkip: the passive panel is null");
            return;
        }
        if (go.activeSelf || IndexInQueue(go) >= 0)
        {
            return;
        }
        Panel p = new Panel(go, hideMainUI, mask, tween, open);
        p.level = level;
        p.overPanels = overPanels;
        p.close = close;
        int at = passiveQueue.Count;
        while (at > 0 && passiveQueue[at - 1].level > level)
        {
            at--;
        }
        passiveQueue.Insert(at, p);
        ShowNextPassive();
    }

    /// <summary>
    /// Takes a passive panel out of the queue, and closes it if it is already showing.
    /// </summary>
    public void DeletePassiveUIInQueue(GameObject go)
    {
        int i = IndexInQueue(go);
        if (i >= 0)
        {
            passiveQueue.RemoveAt(i);
        }
        if (go != null && go.activeSelf)
        {
            Close(go, null);
        }
    }

    /// <summary>
    /// Shows or hides the whole main UI. While it is hidden, passive panels wait; an open panel
    /// that hides it keeps it hidden until it closes.
    /// </summary>
    public void IsAllMainUIDisplay(bool display)
    {
        mainUIWanted = display;
        RefreshMainUI();
        ShowNextPassive();
    }

    /// <summary>
    /// Closes every open panel, newest first, and brings the main UI back.
    /// </summary>
    public void GoBackToMainUI()
    {
        closingAll = true;
        while (opened.Count > 0)
        {
            Panel p = opened[opened.Count - 1];
            if (p.Shown)
            {
                Close(p.go, null);
            }
            else
            {
                opened.RemoveAt(opened.Count - 1);
            }
        }
        closingAll = false;
        mainUIWanted = true;
        RefreshMainUI();
        ShowNextPassive();
    }

    /// <summary>
    /// True when go is the panel opened last and still open.
    /// </summary>
    public bool IsTopGameObject(GameObject go)
    {
        Prune();
        return go != null && opened.Count > 0 && opened[opened.Count - 1].go == go;
    }

    /// <summary>
    /// True when no open panel lies above the given depth.
    /// </summary>
    public bool PanelDepthIsTop(int depth)
    {
        Prune();
        return depth >= TopDepth();
    }

    /// <summary>
    /// Shows the new-mail mark when mail is unread (Islook 0), with the unread count.
    /// </summary>
    public void ShowEmailTip()
    {
        if (emailTip == null)
        {
            return;
        }
        int unread = 0;
        if (SystemDataManager.m_EmailDic != null)
        {
            foreach (KeyValuePair<int, EmailNetData> kvp in SystemDataManager.m_EmailDic)
            {
                if (kvp.Value.GetIntInfo(EEmail.Islook) == 0)
                {
                    unread++;
                }
            }
        }
        emailTip.SetActive(unread > 0);
        UILabel[] labels = emailTip.GetComponentsInChildren<UILabel>(true);
        if (labels.Length > 0)
        {
            labels[0].text = unread.ToString();
        }
    }

    /// <summary>
    /// Shows the promotion figure on the main UI and plays it, as the gold figures are played.
    /// </summary>
    public void ShowHotSaleNumber()
    {
        if (hotSaleNumber == null)
        {
            return;
        }
        hotSaleNumber.SetActive(true);
        UIPlayTween play = hotSaleNumber.GetComponent<UIPlayTween>();
        if (play != null)
        {
            play.Play(true);
        }
    }

    /// <summary>
    /// Moves the main UI from the restaurant left to the one entered: it stops following the
    /// first's level and shows the second's name and level.
    /// </summary>
    public void RegistAndUnRegist(raltavioGameObjectRestaurant quit, raltavioGameObjectRestaurant enter)
    {
        if (quit != null)
        {
            quit.UnRegisterPropertyChanged("LevelNum", _UpdateRestaurantInfo_WhenLevelChanged);
        }
        shownRestaurant = enter;
        if (enter != null)
        {
            enter.RegisterPropertyChanged("LevelNum", _UpdateRestaurantInfo_WhenLevelChanged);
        }
        ShowRestaurantInfo();
    }

    private void _UpdateRestaurantInfo_WhenLevelChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
    {
        ShowRestaurantInfo();
    }

    void ShowRestaurantInfo()
    {
        if (shownRestaurant == null)
        {
            return;
        }
        if (restaurantName != null)
        {
            restaurantName.text = shownRestaurant.RestaurantName;
        }
        if (restaurantLevel != null)
        {
            restaurantLevel.text = shownRestaurant.LevelNum.ToString();
        }
    }

    void Open(Panel p)
    {
        int queued = IndexInQueue(p.go);
        if (queued >= 0)
        {
            passiveQueue.RemoveAt(queued);
        }
        Prune();
        RaiseDepth(p.go);
        opened.Add(p);
        p.go.SetActive(true);
        if (p.tween)
        {
            foreach (UITweener tw in p.go.GetComponents<UITweener>())
            {
                tw.PlayForward();
                tw.ResetToBeginning();
            }
        }
        if (p.hideMainUI)
        {
            RefreshMainUI();
        }
        RefreshMask();
        if (p.open != null)
        {
            p.open();
        }
    }

    void Close(GameObject go, WhenUICloseDo close)
    {
        bool hid = false;
        WhenUICloseDo passiveClose = null;
        for (int i = opened.Count - 1; i >= 0; i--)
        {
            if (opened[i].go == go)
            {
                hid |= opened[i].hideMainUI;
                if (passiveClose == null)
                {
                    passiveClose = opened[i].close;
                }
                opened.RemoveAt(i);
            }
        }
        if (passiveShowing == go)
        {
            passiveShowing = null;
        }
        go.SetActive(false);
        if (hid)
        {
            RefreshMainUI();
        }
        RefreshMask();
        if (passiveClose != null)
        {
            passiveClose();
        }
        if (close != null)
        {
            close();
        }
        ShowNextPassive();
    }

    void ShowNextPassive()
    {
        Prune();
        if (closingAll || passiveShowing != null && passiveShowing.activeSelf)
        {
            return;
        }
        passiveShowing = null;
        bool mainUIShown = MainUIShown();
        for (int i = 0; i < passiveQueue.Count; i++)
        {
            Panel p = passiveQueue[i];
            if (p.go == null)
            {
                passiveQueue.RemoveAt(i--);
                continue;
            }
            if (mainUIShown || p.overPanels)
            {
                passiveQueue.RemoveAt(i);
                passiveShowing = p.go;
                Open(p);
                return;
            }
        }
    }

    bool HiddenByPanel()
    {
        foreach (Panel p in opened)
        {
            if (p.hideMainUI && p.Shown)
            {
                return true;
            }
        }
        return false;
    }

    bool MainUIShown()
    {
        return mainUIWanted && !HiddenByPanel();
    }

    void RefreshMainUI()
    {
        Prune();
        if (MainUIGo != null)
        {
            MainUIGo.SetActive(MainUIShown());
        }
    }

    /// <summary>
    /// Lays the mask just under the newest open panel that asked for it, or hides it.
    /// </summary>
    void RefreshMask()
    {
        if (mask == null)
        {
            return;
        }
        for (int i = opened.Count - 1; i >= 0; i--)
        {
            if (opened[i].mask && opened[i].Shown)
            {
                UIPanel maskPanel = mask.GetComponent<UIPanel>();
                if (maskPanel != null && opened[i].go.GetComponentsInChildren<UIPanel>(true).Length > 0)
                {
                    maskPanel.depth = MinDepth(opened[i].go) - 1;
                }
                mask.SetActive(true);
                return;
            }
        }
        mask.SetActive(false);
    }

    /// <summary>
    /// Lifts go's UIPanels, keeping their order, so the lowest sits two above the open panels (one
    /// depth is left free for the mask).
    /// </summary>
    void RaiseDepth(GameObject go)
    {
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length == 0)
        {
            return;
        }
        int top = TopDepth();
        int min = MinDepth(go);
        if (opened.Count == 0 || min > top + 1)
        {
            return;
        }
        int shift = top + 2 - min;
        foreach (UIPanel panel in panels)
        {
            panel.depth += shift;
        }
    }

    int TopDepth()
    {
        int top = int.MinValue;
        foreach (Panel p in opened)
        {
            if (!p.Shown)
            {
                continue;
            }
            foreach (UIPanel panel in p.go.GetComponentsInChildren<UIPanel>(true))
            {
                top = System.Math.Max(top, panel.depth);
            }
        }
        return top;
    }

    static int MinDepth(GameObject go)
    {
        int min = int.MaxValue;
        foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
        {
            min = System.Math.Min(min, panel.depth);
        }
        return min;
    }

    int IndexInQueue(GameObject go)
    {
        for (int i = 0; i < passiveQueue.Count; i++)
        {
            if (passiveQueue[i].go == go)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Drops panels destroyed or hidden by other code (a tutorial hand destroyed while open);
    /// true when one of them hid the main UI.
    /// </summary>
    bool Prune()
    {
        bool hid = false;
        for (int i = opened.Count - 1; i >= 0; i--)
        {
            if (!opened[i].Shown)
            {
                hid |= opened[i].hideMainUI;
                opened.RemoveAt(i);
            }
        }
        return hid;
    }
}
