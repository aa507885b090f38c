using System;

/// <summary>
/// Danish text for the time between two dates, such as "om 3 dage".
/// </summary>
public static class TimeDifference
{
    public enum Style
    {
        Short
    }

    public static string timeBetween(DateTime from, DateTime to, Style style, bool relative)
    {
        var span = to - from;
        string text;
        if (span.TotalDays >= 1)
        {
            text = count((int)span.TotalDays, "dag", "dage");
        }
        else if (span.TotalHours >= 1)
        {
            text = count((int)span.TotalHours, "time", "timer");
        }
        else if (span.TotalMinutes >= 1)
        {
            text = count((int)span.TotalMinutes, "minut", "minutter");
        }
        else
        {
            text = count(Math.Max(0, (int)span.TotalSeconds), "sekund", "sekunder");
        }
        return relative ? "om " + text : text;
    }

    static string count(int value, string one, string many)
    {
        return value + " " + (value == 1 ? one : many);
    }
}
