/// <summary>
/// One row of the shop table (Resources/Data/ItemShop.json). Id is the shop ID, which is the ID
/// of the item it sells (ItemId). PriceType is the money item paid (6 RMB, 7 gold). ShopType is
/// the decorate tab that lists it (the item's table TypeId; 0 for goods sold elsewhere), BuyType 4
/// marks a recipe on sale in restaurant Production. CanBuy false is a non-sale item that is shown
/// only while the depot holds it; VipLevel is the VIP level a purchase needs.
/// </summary>
public class ItemShop
{
    public int Id;
    public int ItemId;
    public int Price;
    public int PriceType;
    public int BuyType;
    public int ShopType;
    public bool CanBuy;
    public int VipLevel;
    public int Production;
    public string icon;
    public string model;
}
