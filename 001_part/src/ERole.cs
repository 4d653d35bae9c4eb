/// <summary>
/// Positions of a role's fields in the server's role array, and the NetSync ids of raltavioGameObjectPlayer.
/// RoleGold is 7 (ClientMoneyCount syncs the gold as field 7).
/// </summary>
public enum ERole
{
    RoleID,
    AccountID,
    RoleName,
    SexID,
    HeadID,
    VipLevel,
    RoleRMB,
    RoleGold,
    FamousNum,
    WoodNum,
    StoneNum,
    HeadModeID,
    ModeID,
    OffTime,
    GameTime,
    CookbookSco,
    EmployeeSco,
    RestSco,
    PrizeTime,
    IsShare,
    SignIn,
    SignTime,
    PromCount,
    PromTime,
    PromLevel,
    PieceCount,
}
