/// <summary>
/// One advert (Resources/Data/Advertisement.json). IDs run from 1001 to 1020: four slots (PosNum
/// 1 to 4) for each restaurant level 1 to 5. Famous and VipLevel are what running it needs (food
/// fund and VIP level), NeedMoney its price as [money item ID (7 gold, 6 RMB), amount], StillTime
/// its length in real seconds (times SystemDataManager.realTimeToGame gives game seconds);
/// Production is its description and EndStr the text shown when it ends.
/// </summary>
public class AdvertisementData
{
    public int Id;
    public int RestaurantLevel;
    public int PosNum;
    public int Famous;
    public int VipLevel;
    public int[] NeedMoney;
    public int StillTime;
    public string Production;
    public string EndStr;
}
