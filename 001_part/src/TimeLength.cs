/// <summary>
/// One row of the rain-time table (Resources/Data/TimeLength.json): rain or snow falls from
/// StartTime to EndTime, in game hours.
/// </summary>
public class TimeLength
{
    public int ID;
    public int StartTime;
    public int EndTime;
}
