// Stand-in for the Google Analytics V4 plugin (an analytics service): it prints each event.
using System;

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("Analytics: " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
    }
}
