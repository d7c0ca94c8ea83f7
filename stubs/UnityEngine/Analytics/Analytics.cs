// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics, AnalyticsResult): records and prints each event.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>Stand-in state: every event sent, with a copy of its data (cleared by EngineHost.Reset).</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, object> pair in data)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("[UnityAnalytics] " + customEventName + " {" + string.Join(", ", pairs) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
