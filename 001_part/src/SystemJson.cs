/// <summary>
/// A row of the system table (Resources/Data/SystemJson.json): how many seconds a guest waits in the gate queue,
/// for its order to be taken, and for its food (0: no limit).
/// </summary>
public class SystemJson
{
    public int ID;
    public int WaitforQueueInTime;
    public int WaitForOrderTime;
    public int WaitForServiceTime;
}
