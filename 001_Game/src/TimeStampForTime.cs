/*
 * Turns Unix-second timestamps into local DateTime values and formats them as date-time, date or
 * hour-minute strings, the last two keeping the trailing space in their patterns.
 */
using System;


/// <summary>
/// 该类 根据服务器传来的 标记时间戳 变量，把对应的 标记 时间戳 转化为 某年-月-日-时-分-秒（字符串）
/// 时间戳（Unix时间戳）定义为从格林威治时间1970年01月01日00时00分00秒起至现在的总秒数
/// </summary>
public class TimeStampForTime
{
    public static DateTime GetTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10,000,000, the tick count per second,
        // so "60" becomes 600000000 ticks, one minute.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }

    public static string GetTimeYyyymmddHhmmss(uint timeStamp)
    {
        return string.Format("{0:yyyy/MM/dd HH:mm:ss}", GetTime(timeStamp+""));
    }
    //月份时间
    public static string GetTimeDate(uint timeStamp)
    {
        return string.Format("{0:MM/dd }",GetTime(timeStamp + ""));
    }

    public static string GetTimeHour(uint timeStamp)
    {
        return string.Format("{0:HH:mm }", GetTime(timeStamp + ""));
    }
}
