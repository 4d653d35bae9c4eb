/// <summary>
/// One food contest tier (Resources/Data/FoodMatch.json), ID 1 street to 5 world. NeedMoney is
/// the entry fee and OffMoney the fee to skip a whole cooldown, each as [money item ID (7 gold,
/// 6 RMB), amount]; NeedTime is the cooldown in seconds; a score of at least MedalSco_1 wins gold,
/// MedalSco_2 silver, MedalSco_3 copper.
/// </summary>
public class FoodMatchData
{
    public int ID;
    public int[] NeedMoney;
    public int[] OffMoney;
    public int NeedTime;
    public int MedalSco_1;
    public int MedalSco_2;
    public int MedalSco_3;
}
