//弹出框中描述的常量，方便管理
public class MentionContent
{
    /// <summary>
    /// 表示金币不足
    /// </summary>
    public static string GoldIsNotEnough = "金币不足";

    /// <summary>
    /// 表示元宝不足
    /// </summary>
    public static string RMBIsNotEnough = "元宝不足";

    /// <summary>
    /// 表示同一时间只能场内一次广告宣传
    /// </summary>
    public static string OnlyOneAtSameTime = "同一时间只能发布一个广告哦!";
}
