/// <summary>
/// One row of the recipe table (Resources/Data/CookBook.json), keyed by the recipe item's
/// AttributeId. Production is the restaurant that cooks it. The *Begin values are the stats a
/// newly developed recipe starts with and the *Max values the caps strengthening reaches.
/// DevelopMoney and IntensifyMoney are the gold the two jobs cost, DevelopTime and IntensifyTime
/// their seconds, DevelopGold and IntensifyGold the price of finishing them at once.
/// DevelopNeed_1..3 are ingredient item IDs (0 for none), DevelopStep_1..4 the develop steps
/// shown in turn (empty for none), IntensifySauce the seasoning item strengthening can use.
/// </summary>
public class CookBookData
{
    public int ID;
    public int Star;
    public int Production;
    public int StockPrice;
    public int PriceBegin;
    public int ColorBegin;
    public int OdourBegin;
    public int TasteBegin;
    public int ColorMax;
    public int OdourMax;
    public int TasteMax;
    public int DevelopMoney;
    public int DevelopTime;
    public int DevelopGold;
    public int DevelopNeed_1;
    public int DevelopNeed_2;
    public int DevelopNeed_3;
    public string DevelopStep_1 = string.Empty;
    public string DevelopStep_2 = string.Empty;
    public string DevelopStep_3 = string.Empty;
    public string DevelopStep_4 = string.Empty;
    public int IntensifyMoney;
    public int IntensifyTime;
    public int IntensifyGold;
    public int IntensifySauce;
}
