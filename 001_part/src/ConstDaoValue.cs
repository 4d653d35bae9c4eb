/// <summary>
/// 常量类 数据在sqlite 中数据表格式
/// </summary>
public class ConstDaoValue
{
    /// <summary>
    /// These ids select the SQLite table for each data kind, so each value must stay unique; 1
    /// through 28 are currently used with no gaps.
    /// </summary>
    public const int MENUDAO = 1;

    public const int TIMENETDATADAO = 2;

    public const int COOKBOOKDATADAO = 3;

    public const int TABLEDATADAO = 4;

    public const int EMPLOYEEDAO = 5;

    public const int RESTAURANTDAO = 6;

    public const int UserDataDAO = 7;

    public const int FRIENDDAO = 8;

    public const int SAUCE = 9;

    public const int AdDAO = 10;
    /// <summary>
    /// 邮件表
    /// </summary>
    public const int EMAILDAO = 11;
    /// <summary>
    /// 记录每天开局的金币值
    /// </summary>
    public const int DAYMONEYDAO = 12;
    /// <summary>
    /// 记录每月收入表
    /// </summary>
    public const int MONTHINCOMEDAO = 13;
    /// <summary>
    /// 随机事件表
    /// </summary>
    public const int EVENTDAO = 14;
    /// <summary>
    /// 厨神大赛
    /// </summary>
    public const int FOODMATCHDAO = 15;
	/// <summary>
	/// 微信邀请
	/// </summary>
	public const int INVITENETDATADAO = 16;

    /// <summary>
    /// 杂货店
    /// </summary>
    public const int GENERALSHOPDAO = 17;
    public const int TaskDao = 18;
    public const int FINDBEGIN = 19;//探店线索
    public const int FESTIVALDAO = 20;//节日礼物
    public const int SHOPMARKDAO = 21;//店铺评级

    public const int PartyDao = 22;//粮仓
    public const int FashonDao = 23;//时尚
    public const int KickAwayDao = 24;//赶走事件
    public const int PieceDao = 25;//碎片
    public const int PieceGiftDao = 26;//赠送食谱
    public const int AchieveDao = 27;//成就
    public const int RechargeNetDao = 28;//充值
}
