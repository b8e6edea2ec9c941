using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Adds the Flurry analytics logger to an AnalyticsControl. The Flurry service is not part of this
/// build, so the logger writes each event it would send to the debug log, under Analytics.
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
            DebugLogManager.LogInfo("Flurry: session started", DebugLogManager.Category.Analytics);
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
        {
            string text = "Flurry: " + (timed ? "timed event " : "event ") + eventName;
            if (parameters != null)
            {
                text += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray()) + "}";
            }
            DebugLogManager.LogInfo(text, DebugLogManager.Category.Analytics);
        }

        public void EndTimedEvent(string eventName)
        {
            DebugLogManager.LogInfo("Flurry: end timed event " + eventName, DebugLogManager.Category.Analytics);
        }
    }
}
