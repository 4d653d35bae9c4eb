/// <summary>
/// The recipe screens' one notification center. It knows the events they raise and listen to,
/// so AddEvent and NotificationEvent find them.
/// </summary>
public class UINotificationCenter : INotificationCenter
{
    static UINotificationCenter instance;

    UINotificationCenter()
    {
        eventDic.Add("UpdateData", null);       // a recipe screen's data is set (develop, strengthen, store)
        eventDic.Add("UpdataCookBook", null);   // the recipe list changed (a recipe bought)
        eventDic.Add("UpdataTiWeiJi", null);    // the sauce counts changed
    }

    public static UINotificationCenter GetInstance()
    {
        if (instance == null)
        {
            instance = new UINotificationCenter();
        }
        return instance;
    }
}
