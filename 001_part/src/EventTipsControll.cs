using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bubbles over the event objects in the scene (the talent scout, a banana peel, a visit
/// chore) that ask the player to click them. One bubble per kind; each follows its object on
/// screen and goes when the object is destroyed.
/// </summary>
public class EventTipsControll : FloatingTips
{
    public enum EventTipType
    {
        yanqing,
        banana,
        Praise,
        thief,
        clean
    }

    public static EventTipsControll singleton;

    /// <summary>The bubble; its sprite is named after the kind of tip.</summary>
    public GameObject tipPrefab;
    /// <summary>How far above the object's origin the bubble floats.</summary>
    public float height = 2.5f;

    Dictionary<EventTipType, GameObject> tips = new Dictionary<EventTipType, GameObject>();
    Dictionary<EventTipType, GameObject> targets = new Dictionary<EventTipType, GameObject>();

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
        foreach (EventTipType type in new List<EventTipType>(tips.Keys))
        {
            if (targets[type] == null)
            {
                UnLoadTip(type);
            }
            else
            {
                Place(tips[type], targets[type]);
            }
        }
    }

    /// <summary>
    /// Puts the bubble of this kind over target (moving it there if it is already shown).
    /// </summary>
    public void InitTip(GameObject target, EventTipType type)
    {
        if (target == null)
        {
            return;
        }
        GameObject tip;
        if (!tips.TryGetValue(type, out tip) || tip == null)
        {
            if (tipPrefab == null)
            {
                Debuger.LogError("EventTipsControll: no bubble prefab");
                return;
            }
            tip = NewTip(tipPrefab, type.ToString());
            UISprite sprite = tip.GetComponentInChildren<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = type.ToString();
            }
            tips[type] = tip;
        }
        targets[type] = target;
        Place(tip, target);
    }

    /// <summary>
    /// Takes the bubble of this kind away.
    /// </summary>
    public void UnLoadTip(EventTipType type)
    {
        GameObject tip;
        if (tips.TryGetValue(type, out tip))
        {
            if (tip != null)
            {
                Destroy(tip);
            }
            tips.Remove(type);
            targets.Remove(type);
        }
    }

    void Place(GameObject tip, GameObject target)
    {
        PlaceOver(tip, target.transform.position + new Vector3(0f, height, 0f));
    }
}
