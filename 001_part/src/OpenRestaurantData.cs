using System.Collections.Generic;

/// <summary>
/// One row of the branch table (Resources/Data/OpenRestaurant.json), keyed by which restaurant of
/// the player's it opens (2 for the second). Cost lists what opening costs as [money item ID,
/// amount] pairs; LevelList the star level each restaurant already open must reach; CDTime the
/// seconds opening takes and CDCost, [money item ID, amount], the price of finishing it at once.
/// </summary>
public class OpenRestaurantData
{
    public int ID;
    public int[][] Cost;
    public List<int> LevelList;
    public int CDTime;
    public int[] CDCost;

    /// <summary>
    /// The full price of finishing the opening at once.
    /// </summary>
    public Money CDMoney
    {
        get { return new Money(CDCost[0], CDCost[1]); }
    }

    /// <summary>
    /// How much of InMoney opening costs; 0 when it costs none of it.
    /// </summary>
    public int GetCost(EMoney InMoney)
    {
        for (int i = 0; i < Cost.Length; i++)
        {
            if (Cost[i][0] == (int)InMoney)
            {
                return Cost[i][1];
            }
        }
        return 0;
    }
}
