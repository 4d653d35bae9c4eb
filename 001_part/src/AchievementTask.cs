/// <summary>
/// One achievement (Resources/Data/AchievementTask.json): id, name, the count needNum that
/// completes it and its prize as [item ID, count]. currentNum and state are the player's
/// progress, which AchievementDao sets on a clone of the table's row from the server's list.
/// </summary>
public class AchievementTask
{
    public int id;
    public string name;
    public int needNum;
    public int[] prize;

    public int state;
    public int currentNum;

    /// <summary>
    /// Sets the progress count, or adds num to it when isAdd.
    /// </summary>
    public void SetCurrentNum(int num, bool isAdd)
    {
        if (isAdd)
        {
            currentNum += num;
        }
        else
        {
            currentNum = num;
        }
    }

    /// <summary>
    /// A copy with its own progress; the table's data (name, prize) is shared.
    /// </summary>
    public AchievementTask Clone()
    {
        return (AchievementTask)MemberwiseClone();
    }
}
