/*
 * Fixed starting points for game time and real time, parsed once.
 */
using System;

public class TimeConstValue
{
    public static DateTime gameStartTime = DateTime.Parse("2015-1-1 10:00:00");
    public static DateTime realStartTime = DateTime.Parse("2015-1-1 10:00:00");
}
