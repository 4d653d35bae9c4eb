/// <summary>
/// Plain holder for one event record; EventNetDAO fills its five integer properties from slots 0 to
/// 4 of a pushed array, in the order they are declared.
/// </summary>
public class EventNetData
{
    private int roleID;
    private int eventId;
    private int state;
    private int endTime;
    private int realID;

    public int RoleID
    {
        get { return roleID; }
        set { roleID = value; }
    }

    public int EventId
    {
        get { return eventId; }
        set { eventId = value; }
    }

    public int State
    {
        get { return state; }
        set { state = value; }
    }

    public int EndTime
    {
        get { return endTime; }
        set { endTime = value; }
    }

    public int RealID
    {
        get { return realID; }
        set { realID = value; }
    }
}
