/// <summary>
/// Lazily created singleton that maps a head id to an avatar name. Ids above 10 use the "g0" prefix
/// with 10 subtracted; others, with 0 treated as 1, use "b0". Examples: 0 gives "b01", 12 gives
/// "g02", 10 gives "b010".
/// </summary>
public class PlayerHead
{
    private static PlayerHead m_singleton;
    private const string TXNan = "b0";
    private const string TXNv = "g0";

    public static PlayerHead GetSlt()
    {
        if (m_singleton == null)
        {
            m_singleton = new PlayerHead();
        }
        return m_singleton;
    }

    public string GetFHead(int headID)
    {
        string head = string.Empty;
        int num = headID == 0 ? 1 : headID;
        if (num > 10)
        {
            num -= 10;
            head = TXNv + num.ToString();
        }
        else
        {
            head = TXNan + num;
        }
        return head;
    }
}
