// Stand-in for the analytics service the game reports its events to: nothing leaves the machine;
// each event (name and parameters) is kept in Events, in the order sent, and printed to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LLAnalyticsManager
{
    public class AnalyticsEvent
    {
        public string Name;
        public Dictionary<string, object> Parameters;
    }

    /// <summary>Stand-in only: every event sent so far (tests may clear it).</summary>
    public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

    public static void SendEvent(string eventName, Dictionary<string, object> parameters)
    {
        var copy = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
        Events.Add(new AnalyticsEvent { Name = eventName, Parameters = copy });
        Debug.Log("analytics: " + eventName + (copy.Count > 0 ? " " + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)) : ""));
    }
}
