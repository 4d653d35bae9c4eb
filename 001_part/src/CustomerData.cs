/// <summary>
/// One row of the guest table (Resources/Data/Customer.json). ID is "level_grade_index": the rows
/// of one restaurant level and grade, in index order, are the day's time slots. From BeginTime
/// ("HH:MM") on, a group of NumList guests arrives every DuringTime game minutes.
/// </summary>
public class CustomerData
{
    public string ID;
    public string BeginTime;
    public int DuringTime;
    public int NumList;
}
