/// <summary>
/// Positions of a sauce's fields in the server's array [role id, sauce id, count]: the NetSync ids of
/// raltavioGameObjectSauce and the fields of SauceNetData (sauceID, sauceNum), max 3.
/// </summary>
public enum ESauce
{
    RoleID,
    SauceID,
    Count,
    max,
    sauceID = SauceID,
    sauceNum = Count,
}
