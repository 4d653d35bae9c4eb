/// <summary>
/// One row of the restaurant table (Resources/Data/Restaurant.json): a restaurant the player can
/// own, by ID, and the address it stands at.
/// </summary>
public class RestaurantData
{
    public int ID;
    public string AddressName;
}
