/// <summary>
/// One row of the VIP table (Resources/Data/VipLevel.json), keyed by VIP level: the extra staff
/// slots per profession (Cooker, Waiter, Collector for cashiers, Usher for greeters), the extra
/// recommended dishes and hired friends (ExtCookNum) and the extra party guests (ExpBNum) that
/// level grants.
/// </summary>
public class VipLevelData
{
    public int ID;
    public int Cooker;
    public int Waiter;
    public int Collector;
    public int Usher;
    public int ExtCookNum;
    public int ExpBNum;
}
