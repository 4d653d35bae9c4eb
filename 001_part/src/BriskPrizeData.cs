/// <summary>
/// One daily activity prize (Resources/Data/BriskPrize.json): ID is the activity points that
/// unlock it and ItemList the prize as [item ID, count].
/// </summary>
public class BriskPrizeData
{
    public int ID;
    public int[] ItemList;
}
