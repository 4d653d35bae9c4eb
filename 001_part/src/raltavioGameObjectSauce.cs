using SimpleJson;
using UnityEngine;

/// <summary>
/// 游戏中用到的酱料的GameObject.
/// </summary>
public class raltavioGameObjectSauce : raltavioGameObjectBase
{
    public raltavioGameObjectSauce()
    {
    }

    /// <summary>
    /// 酱料所属的角色.
    /// </summary>
    [NetSync((int)ESauce.RoleID)]
    public int roleID { get; private set; }

    /// <summary>
    /// 酱料Id.
    /// </summary>
    [NetSync((int)ESauce.SauceID)]
    public int sauceID { get; private set; }

    /// <summary>
    /// 酱料个数.
    /// </summary>
    [NetSync((int)ESauce.Count)]
    public int Cout { get; private set; }
}
