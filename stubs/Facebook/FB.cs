// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB, IResult): Init and app events, recorded and printed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>A result the SDK hands to callbacks; the scripts only hold it.</summary>
    public interface IResult { }

    /// <summary>Calls holds every call as one line ("Init", "LogAppEvent name 1 {k=v}").</summary>
    public sealed class FB
    {
        public static readonly List<string> Calls = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void Reset()
        {
            Calls.Clear();
            IsInitialized = false;
        }

        private static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[Facebook] " + call);
        }

        /// <summary>Initializes at once and calls back before returning.</summary>
        public static void Init(Action onInitComplete = null)
        {
            Record("Init");
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string values = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
            Record("LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + values);
        }
    }
}
