/// <summary>
/// One row of the hired-friend table (Resources/Data/EmployeeFriend.json), keyed by the friend's
/// close level. Reward lists what hiring the friend brings and MoneyList what hiring costs, one
/// [money item ID, amount] pair per restaurant (restaurant 1 first).
/// </summary>
public class EmployeeFriendData
{
    public int ID;
    public int[][] Reward;
    public int[][] MoneyList;

    public Money[] EmployReward
    {
        get
        {
            Money[] result = new Money[Reward.Length];
            for (int i = 0; i < Reward.Length; i++)
            {
                result[i] = new Money(Reward[i][0], Reward[i][1]);
            }
            return result;
        }
    }

    /// <summary>
    /// What hiring the friend into restaurant InRestaurantId costs; null when MoneyList has no
    /// entry for it.
    /// </summary>
    public Money GetHireMoney(int InRestaurantId)
    {
        int index = InRestaurantId - 1;
        if (index < 0 || index >= MoneyList.Length)
        {
            return null;
        }
        return new Money(MoneyList[index][0], MoneyList[index][1]);
    }
}
