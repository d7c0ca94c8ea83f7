// Stand-in for the project's Java plug-in com.evvezo.inhouseads2.InHouseAdsPlugin: keeps what it is told, plays ads by answering on later frames.
using System.Collections;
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
        public static string BundleId, AppName, Version, ActiveConfig, AdsId, AndroidLink;

        public static void Reset()
        {
            Calls.Clear();
            BundleId = AppName = Version = ActiveConfig = AdsId = AndroidLink = null;
        }

        private static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[InHouseAds] " + call);
        }

        public static void SetCurrentBundleId(string bundleId) { BundleId = bundleId; Record("SetCurrentBundleId " + bundleId); }
        public static void SetCurrentAppName(string appName) { AppName = appName; Record("SetCurrentAppName " + appName); }
        public static void SetCurrentVersion(string version) { Version = version; Record("SetCurrentVersion " + version); }
        public static int ActiveUnity(string config) { ActiveConfig = config; Record("ActiveUnity " + config); return 1; }
        public static void SetAdsId(string adsId) { AdsId = adsId; Record("SetAdsId " + adsId); }
        public static void InitialAds(string androidLink) { AndroidLink = androidLink; Record("InitialAds " + androidLink); }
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
            helper.StartCoroutine(Send(helper.gameObject.name, events));
        }

        private static IEnumerator Send(string objectName, string[] events)
        {
            foreach (string e in events)
            {
                yield return null;
                UnityPlayer.UnitySendMessage(objectName, "LogEvent", e);
            }
        }
    }
}
