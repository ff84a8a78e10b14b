/*
 * Writes local times as fixed invariant-culture text and parses that same text back, so
 * PlayerPrefs strings round-trip with whole seconds kept and fractions dropped.
 */
using System;
using System.Globalization;

public class DateTimeTool
{
    private const string FORMAT = "yyyy-MM-dd HH:mm:ss";

    public static DateTime NowTime
    {
        get { return DateTime.Now; }
    }

    public static string DateTimeToString(DateTime dateTime)
    {
        return dateTime.ToString(FORMAT, CultureInfo.InvariantCulture);
    }

    public static DateTime StringToDateTime(string time)
    {
        return DateTime.ParseExact(time, FORMAT, CultureInfo.InvariantCulture);
    }
}
