using System.Collections.Generic;

/// <summary>
/// Adds the Flurry analytics logger to an AnalyticsControl: it hands each event to the Flurry plug-in.
/// </summary>
public static class FlurryAnalyticLoggerFactory
{
    public static void AddNewLoggerToControl(AnalyticsControl control)
    {
        control.AddLogger(new FlurryAnalyticLogger());
    }

    private class FlurryAnalyticLogger : IAnalyticLogger
    {
        public void StartSession()
        {
            FlurryAnalytics.StartSession();
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
        {
            FlurryAnalytics.LogEvent(eventName, parameters, timed);
        }

        public void EndTimedEvent(string eventName)
        {
            FlurryAnalytics.EndTimedEvent(eventName);
        }
    }
}
