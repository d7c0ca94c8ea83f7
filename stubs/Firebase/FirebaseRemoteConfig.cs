// Stand-in for the Firebase Unity SDK (Firebase.RemoteConfig.FirebaseRemoteConfig): defaults, a fetch that answers on a later frame, bool values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    /// <summary>
    /// GetValue answers from Values (what the "server" holds; a test may set it) once a fetch has completed,
    /// else from the defaults; a missing key is false.
    /// </summary>
    public static class FirebaseRemoteConfig
    {
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        private static bool fetched;

        public static void Reset()
        {
            Values.Clear();
            defaults.Clear();
            fetched = false;
        }

        public static void SetDefaults(IDictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> pair in values) defaults[pair.Key] = pair.Value;
            Debug.Log("[Firebase] RemoteConfig SetDefaults " + values.Count);
        }

        /// <summary>Completes on the next frame, then calls done.</summary>
        public static void FetchAsync(Action done)
        {
            Debug.Log("[Firebase] RemoteConfig FetchAsync");
            EngineHost.Later(() =>
            {
                fetched = true;
                done?.Invoke();
            });
        }

        public static bool GetValue(string key)
        {
            object value;
            if (!(fetched && Values.TryGetValue(key, out value)) && !defaults.TryGetValue(key, out value)) return false;
            bool b;
            return value is bool v ? v : value != null && bool.TryParse(value.ToString(), out b) && b;
        }
    }
}
