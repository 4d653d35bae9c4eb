using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The icons floating over the restaurant's buildings (gossip, ads, food contest, general shop,
/// party, prize) that tell the player something waits there. Each follows its building on screen.
/// </summary>
public class BuildingIconTips : FloatingTips
{
    public enum BuildName
    {
        gossip,
        ads,
        foodcontest,
        generalshop,
        party,
        prize
    }

    public static BuildingIconTips singleton;

    /// <summary>The icon put over a building; named after the building once shown.</summary>
    public GameObject tipPrefab;
    /// <summary>Per BuildName, the building's path under the restaurant drawn.</summary>
    public string[] buildingPaths;
    /// <summary>Gives the gossip and ads icons their click.</summary>
    public BuildingClick buildingClick;
    /// <summary>How far above the building's origin the icon floats.</summary>
    public float height = 3f;

    Dictionary<BuildName, GameObject> tips = new Dictionary<BuildName, GameObject>();
    Dictionary<BuildName, Transform> buildings = new Dictionary<BuildName, Transform>();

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

    void LateUpdate()
    {
        foreach (KeyValuePair<BuildName, GameObject> kvp in tips)
        {
            Place(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// Shows the building's icon; an icon already shown stays as it is.
    /// </summary>
    public void InitBuildingTips(BuildName name)
    {
        GameObject tip;
        if (tips.TryGetValue(name, out tip) && tip != null)
        {
            return;
        }
        if (tipPrefab == null)
        {
            Debuger.LogError("BuildingIconTips: no icon prefab");
            return;
        }
        tip = NewTip(tipPrefab, name.ToString());
        if (buildingClick != null)
        {
            buildingClick.SetIconClickMethod(tip, name);
        }
        tips[name] = tip;
        buildings[name] = FindBuilding(name);
        if (buildings[name] != null)
        {
            // The building's own script (ClickFoodContest, ShopClick, JuBanYanHuiBuild, ShopMarkNPC) makes the
            // icon act as the building.
            buildings[name].gameObject.SendMessage("SetClickEvent", tip, SendMessageOptions.DontRequireReceiver);
        }
        Place(name, tip);
    }

    /// <summary>
    /// Takes the building's icon away.
    /// </summary>
    public void UnLoadTip(BuildName name)
    {
        GameObject tip;
        if (tips.TryGetValue(name, out tip))
        {
            if (tip != null)
            {
                Destroy(tip);
            }
            tips.Remove(name);
            buildings.Remove(name);
        }
    }

    /// <summary>
    /// Finds every shown icon's building again after the restaurant was drawn anew, and puts the
    /// icons over them.
    /// </summary>
    public void ResetAllPosition()
    {
        foreach (BuildName name in new List<BuildName>(tips.Keys))
        {
            buildings[name] = FindBuilding(name);
            Place(name, tips[name]);
        }
    }

    Transform FindBuilding(BuildName name)
    {
        int i = (int)name;
        if (buildingPaths == null || i >= buildingPaths.Length || string.IsNullOrEmpty(buildingPaths[i]))
        {
            return null;
        }
        if (raltavioDrawGameObject.Singleton == null || raltavioDrawGameObject.Singleton.CurrentRestaurant == null)
        {
            return null;
        }
        GameObject restaurant = GameObject.Find(raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantGoName);
        return restaurant != null ? restaurant.transform.Find(buildingPaths[i]) : null;
    }

    void Place(BuildName name, GameObject tip)
    {
        Transform building;
        if (tip == null || !buildings.TryGetValue(name, out building) || building == null)
        {
            return;
        }
        PlaceOver(tip, building.position + new Vector3(0f, height, 0f));
    }
}
