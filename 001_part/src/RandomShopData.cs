/// <summary>
/// One row of the general shop's goods table (Resources/Data/RandomShop.json): ItemNum of item
/// ItemId for Price, which is [money item ID, amount].
/// </summary>
public class RandomShopData
{
    public int Id;
    public int ItemId;
    public int ItemNum;
    public int[] Price;
}
