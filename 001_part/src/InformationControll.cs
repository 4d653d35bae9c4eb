/*
 * Keeps this UI object above a tracked world object by projecting the point two units above it
 * through the main camera and the camera tagged UICamera, and hides itself once that object is
 * destroyed.
 */
using UnityEngine;

public class InformationControll : MonoBehaviour
{
    private GameObject parentObj;
    private Camera mainCamera;
    private Camera uiCamera;
    private bool isInit=false;

    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
        uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if(isInit && parentObj != null)
        {
            Vector3 position = mainCamera.WorldToScreenPoint(parentObj.transform.position + new Vector3(0, 2.0f, 0));
            // Drops the main camera's depth so it does not carry into the UI camera's conversion.
            position.z = 0;
            Vector3 objToWorld = uiCamera.ScreenToWorldPoint(position);
            transform.position = objToWorld;
        }
        else if(isInit && parentObj == null)
        {         
            // Deactivating stops further Update calls until the object is reactivated.
            OnClick();
        }
    }

    public void SetParentInfor(GameObject obj)
    {
        isInit = false;
        // Setting null here makes the next Update hide this object.
        parentObj = obj;
        isInit = true;
    }

    public void OnClick()
    {
        gameObject.SetActive(false);
    }
}
