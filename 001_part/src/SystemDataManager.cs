using System.Collections.Generic;

/// <summary>
/// The records the server sent that the screens share (filled by the DAOs and the login), and the login.
/// </summary>
public class SystemDataManager
{
    /// <summary>
    /// The login (gate, connector, login check, role list, create role or join game).
    /// </summary>
    public static Login loginManager
    {
        get { return Login.singleton; }
    }

    /// <summary>
    /// Game seconds that pass in one real second.
    /// </summary>
    public static int realTimeToGame = 600;

    /// <summary>
    /// Seconds the device clock is ahead of the server's.
    /// </summary>
    public static int timeDifference = 0;

    /// <summary>
    /// True while the player is at a friend's.
    /// </summary>
    public static bool bFriend = false;

    public static AdvertNetData adData;

    public static DayIncome m_DayMoney;

    public static Dictionary<int, EmailNetData> m_EmailDic = new Dictionary<int, EmailNetData>();

    public static FestivalData m_festival = new FestivalData();

    public static FoodContestData m_foodMatch = new FoodContestData();

    public static Dictionary<int, FriendList> m_Friendlist = new Dictionary<int, FriendList>();

    public static GeneralShopData m_generalShop = new GeneralShopData();

    public static Dictionary<int, GiftCPNetData> m_GiftCPNetDataDic = new Dictionary<int, GiftCPNetData>();

    public static Dictionary<int, PieceNetData> m_PieceNetDataDic = new Dictionary<int, PieceNetData>();

    /// <summary>
    /// The player's sauces by sauce id.
    /// </summary>
    public static Dictionary<int, SauceNetData> m_SauceDic = new Dictionary<int, SauceNetData>();

    /// <summary>
    /// The depot's items by template id.
    /// </summary>
    public static Dictionary<int, DepotNetData> m_TableList = new Dictionary<int, DepotNetData>();

    public static InviteNetDataManager invNetData = new InviteNetDataManager();

    public static SearchPersonData searchPlayer;
}
