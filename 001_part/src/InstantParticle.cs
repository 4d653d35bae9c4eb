using UnityEngine;

/// <summary>
/// Puts a particle effect on a person: the sleep bubbles over a dozing employee, or the stars
/// when a click wakes one up. Effects are prefabs under Resources/Particle/Role named after Type.
/// </summary>
public class InstantParticle
{
    /// <summary>
    /// The effects. The name is the prefab's name.
    /// </summary>
    public enum Type
    {
        Shuizhao,   //睡着
        Jingxing,   //惊醒
    }

    /// <summary>
    /// Seconds a self-destroying effect lives.
    /// </summary>
    public const float LifeTime = 2f;

    /// <summary>
    /// Creates the effect under InParent at InLocalPosition and returns it. With InAutoDestroy it
    /// removes itself after LifeTime seconds; otherwise the caller destroys it (the sleep bubbles
    /// stay until the employee wakes up). Returns null if the prefab is missing.
    /// </summary>
    public static GameObject InstantParicle(Transform InParent, Vector3 InLocalPosition, bool InAutoDestroy, Type InType)
    {
        Object prefab = Resources.Load("Particle/Role/" + InType.ToString());
        if (prefab == null)
        {
            Debuger.LogError("加载特效失败:Particle/Role/" + InType.ToString());
            return null;
        }
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go == null)
        {
            return null;
        }
        go.transform.parent = InParent;
        go.transform.localPosition = InLocalPosition;
        go.transform.localScale = Vector3.one;
        if (InAutoDestroy)
        {
            Object.Destroy(go, LifeTime);
        }
        return go;
    }
}
