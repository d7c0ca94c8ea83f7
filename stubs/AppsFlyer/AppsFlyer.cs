// Stand-in for the AppsFlyer Unity SDK (AppsFlyer, v4-style static API): records each call and prints one line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Calls holds every call as one line ("init devKey", "trackRichEvent name {k=v, ...}").</summary>
public class AppsFlyer : MonoBehaviour
{
    public static readonly List<string> Calls = new List<string>();

    public static void Reset() { Calls.Clear(); }

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("[AppsFlyer] " + call);
    }

    public static void loadConversionData(string callbackObject) { Record("loadConversionData " + callbackObject); }
    public static void setAppsFlyerKey(string key) { Record("setAppsFlyerKey " + key); }
    public static void setAppID(string appleAppId) { Record("setAppID " + appleAppId); }
    public static void init(string devKey) { Record("init " + devKey); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string values = eventValues == null ? "" : string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value));
        Record("trackRichEvent " + eventName + " {" + values + "}");
    }
}
