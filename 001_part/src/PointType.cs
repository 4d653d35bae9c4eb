/// <summary>
/// The kinds of fixed points a restaurant map holds (gates, serving hatches, the till, stoves) and
/// the wander target.
/// </summary>
public enum PointType
{
    frontGate,      //前门
    backGate,       //后门
    midGate,        //中门
    cashierRole,    //收银员位置
    cashierCustomer,//顾客结账位置
    qucankouCook,   //取餐口（厨师一侧）
    qucankouServer, //取餐口（服务员一侧）
    zaotai,         //灶台
    saunter,        //闲逛
}
