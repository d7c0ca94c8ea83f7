// Stand-in for the project's Java plug-in com.evvezo.inhouseads2.InHouseAdsPlugin: keeps what it is told, plays ads by answering on later frames.
using System.Collections.Generic;
using com.unity3d.player;
using Evvezo.CrossPromotion;
using UnityEngine;

namespace com.evvezo.inhouseads2
{
    /// <summary>
    /// Shows answer through UnitySendMessage(&lt;object holding InHouseCrossPromotionHelper&gt;, "LogEvent", event),
    /// one event a frame. Calls records every call as one line.
    /// </summary>
    public class InHouseAdsPlugin
    {
        public static readonly List<string> Calls = new List<string>();

        public static void Reset() { Calls.Clear(); }

        private static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[InHouseAds] " + call);
        }

        public static void SetCurrentBundleId(string bundleId) { Record("SetCurrentBundleId " + bundleId); }
        public static void SetCurrentAppName(string appName) { Record("SetCurrentAppName " + appName); }
        public static void SetCurrentVersion(string version) { Record("SetCurrentVersion " + version); }
        public static int ActiveUnity(string config) { Record("ActiveUnity " + config); return 1; }
        public static void SetAdsId(string adsId) { Record("SetAdsId " + adsId); }
        public static void InitialAds(string androidLink) { Record("InitialAds " + androidLink); }
        public static void ShowIntertitialAds() { Record("ShowIntertitialAds"); Answer("fullads_end", "fullads_close"); }
        public static void ShowRewardAds() { Record("ShowRewardAds"); Answer("videoads_end", "videoads_close"); }

        private static void Answer(params string[] events)
        {
            InHouseCrossPromotionHelper helper = (InHouseCrossPromotionHelper)Object.FindObjectOfType(typeof(InHouseCrossPromotionHelper));
            if (helper == null)
            {
                Debug.LogWarning("[InHouseAds] no object holds InHouseCrossPromotionHelper: the ad's events go nowhere");
                return;
            }
            Send(helper.gameObject.name, events);
        }

        /// <summary>Sends the first event on the next frame, the rest one a frame after it.</summary>
        private static void Send(string objectName, string[] events)
        {
            EngineHost.Later(() =>
            {
                UnityPlayer.UnitySendMessage(objectName, "LogEvent", events[0]);
                if (events.Length > 1) Send(objectName, events[1..]);
            });
        }
    }
}
