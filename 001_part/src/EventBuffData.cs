/// <summary>
/// One random event (Resources/Data/EventBuff.json): IDs 1 to 5 are buffs, 6 to 8 debuffs.
/// Content is the event's text (event 8's four lines of talk are joined by '@'). ItemList1 to
/// ItemList5 are its rewards for a player whose best restaurant is at level 1 to 5, one row
/// [item ID, count] per reward, at most four rows: the first two are money (7 gold, 8 food fund),
/// the others recipe items.
/// </summary>
public class EventBuffData
{
    public int ID;
    public string Content;
    public int[,] ItemList1;
    public int[,] ItemList2;
    public int[,] ItemList3;
    public int[,] ItemList4;
    public int[,] ItemList5;
}
