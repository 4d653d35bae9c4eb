/// <summary>
/// NetSync ids of raltavioGameObjectEmployee: the positions of an employee's fields in the server's array,
/// the same order as EEmployee.
/// </summary>
public enum EVarID
{
    var_RoleID,
    var_EmployeeID,
    var_RestaurantID,
    var_LoyalNum,
    var_LevelNum,
    var_ExpNum,
    var_Cook,
    var_Develop,
    var_Charm,
    var_Speed,
    var_State,
    var_UpOrder,
    var_DevelopID,
    var_Power,
}
