/*
 * Keeps this UI object over the first role in the player's current restaurant. Every 0.02 s it
 * projects the role's world position through the main camera to the screen and back through the UI
 * camera. It hides itself outside the player's own restaurant or in decorate mode, and destroys
 * itself once the role is gone.
 */
using UnityEngine;

public class FindFoodAdjustPos : MonoBehaviour {

    Camera mainCamera;
    Camera uiCamera;
    Transform role;
    void Start()
    {
        mainCamera = Camera.main;
        uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        int tep = raltavioGameGlobal.Singleton.Player.NowReataurantID;
        string goName = raltavioGameGlobal.Singleton.Player.GetRestaurantById(tep).RestaurantGoName;
        // The role is the first child of "RoleManager" under the restaurant object named by the
        // current restaurant ID.
        role = GameObject.Find(goName).transform.FindChild("RoleManager").GetChild(0);
        InvokeRepeating("AdjustPos",0,0.02f);
    }
    void AdjustPos()
    {
        if (null == role)
        {
            Destroy(gameObject);
            return;
        }
        Vector3 tempNgUIpos = mainCamera.WorldToScreenPoint(role.position);
        // Depth is dropped so the point is placed on the UI camera's plane, not at the role's
        // distance from the main camera.
        tempNgUIpos.z = 0;
        Vector3 positing = uiCamera.ScreenToWorldPoint(tempNgUIpos);
        transform.position = positing;

        //非自己餐厅不显示
        if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer.RoleID != raltavioGameGlobal.Singleton.Player.RoleID
            || ConstValue.isDecorateMode)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

    }
}
