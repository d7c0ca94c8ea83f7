// Stand-in for the Firebase Unity SDK (Firebase.Analytics.FirebaseAnalytics): user properties and events, recorded and printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>Calls holds every call as one line ("SetUserProperty name value", "LogEvent name {k=v}").</summary>
    public static class FirebaseAnalytics
    {
        public static readonly List<string> Calls = new List<string>();
        /// <summary>The user properties last set, by name.</summary>
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

        public static void Reset()
        {
            Calls.Clear();
            UserProperties.Clear();
        }

        private static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[Firebase] " + call);
        }

        public static void SetUserProperty(string name, string property)
        {
            UserProperties[name] = property;
            Record("SetUserProperty " + name + " " + property);
        }

        public static void LogEvent(string name, Dictionary<string, object> parameters = null)
        {
            string values = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
            Record("LogEvent " + name + values);
        }
    }
}
