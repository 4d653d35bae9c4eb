/*
 * Shows the new-employee dot on enable when the player has a new employee, and hides it on
 * disable.
 */
using UnityEngine;

public class UIEmployeeEntrance : MonoBehaviour
{
    /// <summary>
    /// 新员工小红点
    /// </summary>
    public GameObject newPoint;

    private void OnEnable()
    {
        newPoint.SetActive(raltavioGameGlobal.Singleton.Player.CheckHasNewEmployee());
    }

    private void OnDisable()
    {
        newPoint.SetActive(false);
    }
}
