using UnityEngine;

/// <summary>
/// The recharge entry. Billing is not rebuilt: this only opens the recharge and VIP screen and
/// completes no purchase; nothing here raises RMB or the VIP level (only the server does).
/// </summary>
public class RechargeAndVipManager : MonoBehaviour
{
    public static RechargeAndVipManager singleton;

    /// <summary>The recharge and VIP screen (UISystem/RechargeAndVip).</summary>
    public GameObject rechargeAndVipUI;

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
    /// Opens the recharge screen, unless it is open already.
    /// </summary>
    public void OpenRecAndVipUI()
    {
        if (rechargeAndVipUI == null)
        {
            GameObject uiSystem = GameObject.Find("UISystem");
            Transform ui = uiSystem != null ? uiSystem.transform.Find("RechargeAndVip") : null;
            if (ui == null)
            {
                Debuger.LogError("RechargeAndVip screen not found");
                return;
            }
            rechargeAndVipUI = ui.gameObject;
        }
        if (!rechargeAndVipUI.activeSelf)
        {
            GUIManager.singleton.UISkip(rechargeAndVipUI, true, true, true);
        }
    }
}
