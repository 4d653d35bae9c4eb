/// <summary>
/// Server route names, each a handler path prefixed by its service: gate and cn for connection, ls
/// for login, role and restaurant creation, cs for restaurant, cookbook, employee, shop and event
/// actions, fs for friends, mail, visits and invites, and ps for rankings. REFRESH_GENERALSHOP and
/// BUY_RANDOMITEM match the literal routes GeneralShop sends. COOKBOOK_CHANGECOOKBOOKSTATE and
/// CHANGECOOKBOOKSTATE hold the same route. All are compile-time constants.
/// </summary>
public class RequestRoute
{
    public const string GET_GATE = "gate.handler.queryEntry";
    public const string CONNECTOR = "cn.handler.connector";
    public const string CHECK_LOGIN = "ls.handler.checkLogin";
    public const string GET_ROLELIST = "ls.handler.getRoleList";
    public const string CREATE_ROLE = "ls.handler.createRole";
    public const string CHECK_NAME = "ls.handler.nameCheck";
    public const string CREAT_RESTAURANT = "ls.handler.createRestaurant";
    public const string JOIN_GAME = "cs.handler.joinGame";
    public const string LOAD_END = "cs.handler.loadEnd";
    public const string COOKBOOK_STRENGTH = "cs.handler.cookbookIntensify";
    public const string COOKBOOK_DEVELOPMENT = "cs.handler.cookbookDevelop";
    public const string CHANGE_STR = "cs.handler.changeStr";
    public const string COOKBOOK_CHANGECOOKBOOKSTATE = "cs.handler.changeCookbookState";
    public const string EMPLOYEE_STATE = "cs.handler.changeEmployeeState";
    public const string EMPLOYEE_INTENSIFY = "cs.handler.employeeIntensify";
    public const string EMPLOYEE_LOYAL = "cs.handler.employeeLoyal";
    public const string EMPLOYEE_FIRE = "cs.handler.employeeFire";
    public const string EMPLOYEE_CALL = "cs.handler.employeeCall";
    public const string ADD_FRIEND = "fs.handler.addFriend";
    public const string SEARCH_PERSON = "fs.handler.findFriendByName";
    public const string DEL_FRIEND = "fs.handler.deleteFriend";
    public const string NEAR_PLAYER = "fs.handler.getNearFriend";
    public const string VISIT_PLAYER = "fs.handler.visitPlayer";
    public const string VISITPRIZE = "fs.handler.visitPrize";
    public const string VISITNUM = "fs.handler.visitNum";
    public const string SEND_EMAIL = "fs.handler.sendMail";
    public const string OPEN_MAIL = "fs.handler.openMail";
    public const string DELETE_MAIL = "fs.handler.delMail";
    public const string MAIL_PRIZE = "fs.handler.mailPrize";
    public const string BUY_ITEM = "cs.handler.buyItem";
    public const string ADVERTISEMENT = "cs.handler.sendAdvert";
    public const string OPENADVERTISEMENTPOS = "cs.handler.openAdvert";
    public const string TIME_FAST = "cs.handler.timeFast";
    public const string START_FOODCONTEST = "cs.handler.openMatch";
    public const string CREATECOOKBOOK = "cs.handler.createCookbook";
    public const string JOINCOOKBOOK = "cs.handler.joinCookbook";
    public const string WXINVITEADD = "fs.handler.weiCall";
    public const string WXINVITEGETAWARDS = "fs.handler.weiPrize";//领取邀请好友奖励
    public const string REFRESH_GENERALSHOP = "cs.handler.refreshRandom";
    public const string BUY_RANDOMITEM = "cs.handler.buyRandom";
    public const string FINDBEGIN = "cs.handler.findBegin";
    public const string FINDPRIZE = "cs.handler.findPrize";
    public const string EMPLOYEE_POWER = "cs.handler.employeePower";

	public const string RANK = "ps.handler.getRanking";//等级排行榜
    public const string FESTIVAL_GIFT = "cs.handler.holidayPrize";
    public const string CHANGECOOKBOOKSTATE = "cs.handler.changeCookbookState";
	public const string EMPLOY_FRIEND = "fs.handler.employFriend";//雇佣朋友
    public const string SHOP_MARKING = "cs.handler.compareSco";//请求店铺评级信息

	public const string RestaurantUpdate = "cs.handler.restaurantUpLevel"; //开始升级
	public const string RANKDETAILEDINFO = "ps.handler.getDetailedInfo";
    public const string OpenRestaurant = "cs.handler.openRestaurant"; //请求开始营业
    public const string CUSTOMEREATEND ="cs.handler.eatEnd"; //客人离开

    public const string EVENTPRIZE = "cs.handler.eventPrize";//触发随机事件    
    public const string SING_IN = "cs.handler.signIn";
    /// <summary>
    /// 升级主厨
    /// </summary>
    public const string UPDATE_PROMOTION = "cs.handler.updatePromLevel";

	/// <summary>
	/// 升级餐厅人数
	/// </summary>
	public const string Promotion = "cs.handler.beginPromotion";

	/// <summary>
	/// 对碎片点赞
	/// </summary>
    public const string CookpieceOrder = "cs.handler.cookpieceOrder";

	public const string ComposeCookbook = "cs.handler.composeCookbook";//合成食谱
    public const string GiveCookgift = "fs.handler.giveCookgift";//赠送彩蛋礼物

    public const string CUSTOMERRANDOM = "cs.handler.customerRandom";//随机生成小怪
}
