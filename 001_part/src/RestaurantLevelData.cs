/// <summary>
/// One row of the restaurant level table (Resources/Data/RestaurantLevel.json), keyed by level:
/// the staff caps (in all, and per profession), the menu slots (UpCookbookMax) and the
/// recommended-dish slots (NominateMax) a restaurant of that level has.
/// </summary>
public class RestaurantLevelData
{
    public int ID;
    public int EmployeeMax;
    public int CookerMax;
    public int WaiterMax;
    public int CashierMax;
    public int GreeterMax;
    public int UpCookbookMax;
    public int NominateMax;
}
