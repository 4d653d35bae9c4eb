/// <summary>
/// The reward of one invite stage (Resources/Data/InviteAwards.json): ID is the stage (1 to 5, the
/// restaurant level an invited friend reaches), Awards its rewards as [item ID, count] rows, where
/// 6 is RMB, 7 gold and any other ID an item.
/// </summary>
public class InviteAwardsData
{
    public int ID;
    public int[][] Awards;
}
