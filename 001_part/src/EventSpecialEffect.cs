using UnityEngine;

/// <summary>
/// The coins that fly to the main UI's counters for a prize: gold, tongue coins (diamonds) and
/// food fund, as Init asks. The counters sit on the main UI, so while a prize panel hides it the
/// coins fly once the panel closes and the main UI is back. It plays once, then removes itself, so
/// a panel can be given a new one each time it opens.
/// </summary>
public class EventSpecialEffect : MonoBehaviour
{
    public bool gold;
    public bool diamond;
    public bool fund;

    /// <summary>Seconds after the panel closes, so the main UI is shown again first.</summary>
    public const float DelayAfterClose = 0.1f;

    private bool played;

    public void Init(bool InGold, bool InDiamond, bool InFund)
    {
        gold = InGold;
        diamond = InDiamond;
        fund = InFund;
        played = false;
        if (GUIManager.singleton == null || GUIManager.singleton.MainUIGo == null || GUIManager.singleton.MainUIGo.activeInHierarchy)
        {
            Play(0f);
        }
    }

    void OnDisable()
    {
        Play(DelayAfterClose);
    }

    private void Play(float InDelay)
    {
        if (played)
        {
            return;
        }
        played = true;
        if (gold && GoldControll.singleton != null)
        {
            GoldControll.singleton.Invoke("GoldInit", InDelay);
        }
        if (diamond && DiamondControll.singleton != null)
        {
            DiamondControll.singleton.Invoke("DiamondInit", InDelay);
        }
        if (fund && FundControll.singleton != null)
        {
            FundControll.singleton.Invoke("FundInit", InDelay);
        }
        Destroy(this);
    }
}
