/*
 * Each time the tip is enabled, the player's own role is loaded onto it.
 */
using UnityEngine;

public class GeneralShopTip : MonoBehaviour {

    void OnEnable()
    {
        TranslateTo2D.GetSinglenton().LoadSelfRole(gameObject);
    }
}
