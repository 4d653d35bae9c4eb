/// <summary>
/// NetSync ids of raltavioGameObjectRestaurant: the positions of a restaurant's fields in the server's array.
/// </summary>
public enum ERestaurnat
{
    Owner,
    ResID,
    Name,
    Order,
    Level,
    Facilities,
    Notice,
    MapList,
    CarList,
    State,
    RestTime,
    CustomProfit,
    ServerNum,
}
