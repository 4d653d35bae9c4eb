/*
 * Keeps this UI object over a target object on screen. Each frame the target's world position goes
 * through the main camera to screen space, then back to world space through the UI camera. Nothing
 * moves until SetParent supplies a target.
 */
using UnityEngine;

/// <summary>
/// 新手引导手指控制
/// </summary>
public class HelpHandControll : MonoBehaviour {

    private GameObject parent;
    private Camera mainCamera;
    private Camera uiCamera;
    private bool cameraIsNotNull = true;

    public void SetParent(GameObject obj) {
        parent = obj;
    }

	// Use this for initialization
	void Start () {
        mainCamera = Camera.main;
        uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        if (uiCamera == null || mainCamera == null)
        {
            Debuger.LogError("camera is null");
            // This is set only here, so a missing camera stops all movement for the object's
            // lifetime.
            cameraIsNotNull = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (parent != null && cameraIsNotNull) {
        Vector3 pos = mainCamera.WorldToScreenPoint(parent.transform.position);
        pos.z = 0;
        Vector3 newPos = uiCamera.ScreenToWorldPoint(pos);
        transform.position = newPos;
        }
	}
}
