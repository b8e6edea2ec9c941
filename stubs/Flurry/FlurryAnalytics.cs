// Stand-in for the Flurry analytics service's plug-in: there is no analytics service here, so what the game sends is
// recorded, one line an event, for the host and tests to read.
using System.Collections.Generic;
using System.Linq;

public static class FlurryAnalytics
{
    static readonly List<string> s_sent = new List<string>();

    public static IList<string> Sent => s_sent;

    public static void StartSession() => s_sent.Add("session");

    public static void LogEvent(string eventName, IDictionary<string, string> parameters, bool timed) =>
        s_sent.Add((timed ? "timed " : "") + eventName
            + (parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}"));

    public static void EndTimedEvent(string eventName) => s_sent.Add("end " + eventName);
}
