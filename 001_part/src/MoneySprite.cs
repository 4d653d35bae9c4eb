public class MoneySprite
{
    /// <summary>
    /// 金币
    /// </summary>
    public static string Gold = "ggzy_00011";//金币
    /// <summary>
    /// 钻石
    /// </summary>
    public static string RMB = "ggzy_00013";//钻石
}
