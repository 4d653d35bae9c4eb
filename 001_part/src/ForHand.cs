/*
 * Shows this object's sprite, and its first child's sprite if it has one, only while its UIPanel
 * is the top panel according to GUIManager, and hides them otherwise. Start finds the panel and
 * caches the original sorting orders. Update restores or clears those orders every frame.
 */
using UnityEngine;

public class ForHand : MonoBehaviour {

    private UIPanel panel;
    private SpriteRenderer sr1;
    private SpriteRenderer sr2;

    /// <summary>
    /// These are the sorting orders read in Start and put back whenever the panel becomes the top
    /// panel again.
    /// </summary>
    private int depth1;
    private int depth2;

	// Use this for initialization
	void Start () {
        panel = gameObject.transform.GetComponent<UIPanel>();
        // The panel may sit on the parent instead of on this object.
        if (panel == null)
            panel = gameObject.transform.parent.GetComponent<UIPanel>();
        sr1 = gameObject.transform.GetComponent<SpriteRenderer>();
        // If either is missing, the fields stay unusable and Update leaves the sprites untouched.
        if (panel == null || sr1 == null) {
            Debuger.LogError("panel or sr is null");
            return;
        }
        depth1 = sr1.sortingOrder;
        if (transform.childCount > 0) {
            sr2 = transform.GetChild(0).GetComponent<SpriteRenderer>();
            depth2 = sr2.sortingOrder;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (panel != null && sr1 != null) {
            if (GUIManager.singleton.PanelDepthIsTop(panel.depth)) {
                sr1.sortingOrder = depth1;
                sr1.enabled = true;
                if (sr2 != null) {
                    sr2.sortingOrder = depth2;
                    sr2.enabled = true;
                }
            }
            else {
                // While another panel is on top, the sprites are disabled and their order is set
                // to -1.
                sr1.sortingOrder = -1;
                sr1.enabled = false;
                if (sr2 != null) {
                    sr2.sortingOrder = -1;
                    sr2.enabled = false;
                }
            }
        }
	}
}
