/*
 * Shared mutable static settings for road lookup, queue length, waiting and UI auto-close times,
 * gossip duration, and obstacle and wall numbers. A Road value of 0 means no route was found.
 */
using System;

public static class Global
{
    public static DayOfWeek GossipBenginDay;                            //八卦起始日期
    public static int Road = 0;                                         //角色通法线路编号,如果为0就是没找到
    public static int QueueLength = 10;                                 //角色排队长度  
    public static int BARRIER = 15;                                     //中间障碍物编号
    public static int WindowsWaitTime = 5;                              //角色等待时间
    public static int GossipWeekNum = 48;                               //八卦能持续的周数
    public static int UICloseTime = 15;                                 //当玩家无操作的情况下，UI会自动关闭的时间 
    public static int Wall = 1;                                         //厨房墙
}
