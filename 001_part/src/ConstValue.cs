using UnityEngine;

/// <summary>
/// Values the screens share: whether the decorate mode is on, and the materials that mark a floor cell where an
/// item can or cannot be put (raltavioDrawGameObject loads them).
/// </summary>
public class ConstValue
{
    public static bool isDecorateMode = false;

    public static Material matCan;

    public static Material matNotCan;
}
