using UnityEngine;

/// <summary>
/// Base of the scripts that float UI tips (icons, bubbles, name tags) over objects of the scene:
/// a tip stands on the UI camera's plane where the scene point shows on screen.
/// </summary>
public class FloatingTips : MonoBehaviour
{
    Camera mainCamera;
    Camera uiCamera;

    /// <summary>
    /// A copy of InPrefab under this object, named InName and shown.
    /// </summary>
    protected GameObject NewTip(GameObject InPrefab, string InName)
    {
        GameObject tip = Instantiate(InPrefab) as GameObject;
        tip.name = InName;
        tip.transform.parent = transform;
        tip.transform.localScale = Vector3.one;
        tip.SetActive(true);
        return tip;
    }

    /// <summary>
    /// Puts tip over the scene point InWorldPos; it stays where it is while the main camera or the
    /// UI camera (tagged "UICamera") is missing.
    /// </summary>
    protected void PlaceOver(GameObject tip, Vector3 InWorldPos)
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        if (uiCamera == null)
        {
            GameObject ui = GameObject.FindGameObjectWithTag("UICamera");
            uiCamera = ui != null ? ui.GetComponent<Camera>() : null;
        }
        if (mainCamera == null || uiCamera == null)
        {
            return;
        }
        Vector3 pos = mainCamera.WorldToScreenPoint(InWorldPos);
        pos.z = 0f;
        tip.transform.position = uiCamera.ScreenToWorldPoint(pos);
    }
}
