using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the owner's figure in a restaurant. It sits on the restaurant's "RoleManager" child
/// (LoadRestaurants/&lt;RoleID&gt;/&lt;RestaurantID_Level&gt;/RoleManager), so the owner is the player
/// whose role ID names the grandparent. The figure is hidden while decorating, and made once the
/// role builder has loaded its bundles.
/// </summary>
public class RoleManager : MonoBehaviour
{
    public void CreatRole()
    {
        StartCoroutine(CreatRoleWhenLoaded());
    }

    private IEnumerator CreatRoleWhenLoaded()
    {
        raltavioGameObjectPlayer owner = GetOwner();
        if (owner == null)
        {
            Debuger.LogError(name + " 找不到餐厅主人");
            yield break;
        }
        while (owner.SexID == 1 ? RoleCustomizationNan.instance != null && !RoleCustomizationNan.instance.flag : RoleCustomizationNv.instance != null && !RoleCustomizationNv.instance.flag)
        {
            yield return null;
        }
        // The figure of an earlier draw is replaced.
        List<GameObject> old = new List<GameObject>();
        foreach (Transform child in transform)
        {
            old.Add(child.gameObject);
        }
        for (int i = 0; i < old.Count; i++)
        {
            Destroy(old[i]);
        }
        // Sex 1 is male, as for the friends drawn in raltavioDrawGameObject.
        GameObject figure = null;
        if (owner.SexID == 1 && RoleCustomizationNan.instance != null)
        {
            figure = RoleCustomizationNan.instance.LoadFBX("targetLevel", owner.HeadModeID, owner.ModeID, transform);
        }
        else if (owner.SexID != 1 && RoleCustomizationNv.instance != null)
        {
            figure = RoleCustomizationNv.instance.LoadFBX("targetLevel", owner.HeadModeID, owner.ModeID, transform);
        }
        if (figure == null)
        {
            Debuger.LogError("角色模型未加载");
            yield break;
        }
        figure.name = owner.RoleID.ToString();
        figure.transform.parent = transform;
        figure.transform.localPosition = Vector3.zero;
        if (figure.GetComponent<Role>() == null)
        {
            figure.AddComponent<Role>();
        }
    }

    public void HideRole()
    {
        SetRoleActive(false);
    }

    public void ShowRole()
    {
        SetRoleActive(true);
    }

    private void SetRoleActive(bool InActive)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(InActive);
        }
    }

    private raltavioGameObjectPlayer GetOwner()
    {
        int roleID;
        if (transform.parent == null || transform.parent.parent == null || !int.TryParse(transform.parent.parent.name, out roleID))
        {
            return null;
        }
        return raltavioGameGlobal.Singleton.GetPlayerByRoleID(roleID);
    }
}
