/*
 * Shared user-facing messages kept as public static strings and passed straight to MessageBox
 * dialogs, as the purchase and speed-up checks do with lackGold and lackRMB. The fields are not
 * readonly, so any code can replace a message.
 */
using UnityEngine;

public class Tips {

	public static string lackGold = "金币不足";
	public static string lackRMB = "舌尖币不足";
	public static string loyalMax = "忠诚度已满";
	public static string lackFund = "美食基金不足";
	public static string lackTimber = "木材不足";
	public static string lackStone = "石材不足";
	public static string employeeOutOfRange = "雇佣人数已满，提升vip等级可增加雇佣人数";
	public static string employeePropertyMax = "员工属性已达上限";
	public static string employeeOutOfLoyalty = "你的员工忠诚度已经达到最高值，他的能力得到百分之一百二的发挥！";
	public static string employeeOutOfRecruit = "你拥有的员工数量已达上限，请先辞退部分员工或者充值成为vip增加上限";
	public static string employeePowerMax = "员工体力已满";
    public static string wait = "上传中……";
    public static string powerFull = "体力已满";
}
