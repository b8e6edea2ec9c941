using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fans the game's analytics events out to every logger added to it.
/// </summary>
public class AnalyticsControl : MonoBehaviour
{
    private readonly List<IAnalyticLogger> m_loggers = new List<IAnalyticLogger>();

    /// <summary>
    /// Loggers up to this index have had their session started.
    /// </summary>
    private int m_startedLoggers;

    public void AddLogger(IAnalyticLogger logger)
    {
        m_loggers.Add(logger);
    }

    /// <summary>
    /// Starts the session of each logger not started yet. SpheroApp calls it once its loggers are
    /// added; the engine's own Start call then finds nothing left to start.
    /// </summary>
    public void Start()
    {
        for (; m_startedLoggers < m_loggers.Count; m_startedLoggers++)
        {
            m_loggers[m_startedLoggers].StartSession();
        }
    }

    public void Log(string eventName)
    {
        Log(eventName, null, false);
    }

    public void Log(string eventName, bool timed)
    {
        Log(eventName, null, timed);
    }

    public void Log(string eventName, Dictionary<string, string> parameters, bool timed)
    {
        foreach (var logger in m_loggers)
        {
            logger.LogEvent(eventName, parameters, timed);
        }
    }

    public void EndTimedEvent(string eventName)
    {
        foreach (var logger in m_loggers)
        {
            logger.EndTimedEvent(eventName);
        }
    }
}
