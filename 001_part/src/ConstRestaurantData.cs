public class ConstRestaurantData
{
    /// <summary>
    /// Maximum restaurant level.
    /// </summary>
    public static int MaxLevel = 5;//餐厅等级上限
}
