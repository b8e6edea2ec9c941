using System.Collections.Generic;

/// <summary>
/// One analytics service that AnalyticsControl hands its events to.
/// </summary>
public interface IAnalyticLogger
{
    void StartSession();

    /// <summary>
    /// A timed event runs until EndTimedEvent is called with its name.
    /// </summary>
    void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed);

    void EndTimedEvent(string eventName);
}
