/*
 * Coordinates cross-promotion ads through a single MonoBehaviour reached via Instance. ActiveUnity
 * builds the provider table through InitTest and asks Unity for the advertising id. Once a
 * non-empty id arrives, it sends a semicolon-joined device description to the first provider and
 * then runs Initialize, which connects this object's handlers to every provider's events and
 * starts each provider's setup coroutine. Show calls store a one-shot completion callback, which
 * the close, end or error handlers fire once and then clear. IPManager supplies the local IPv4
 * address used in the device description.
 */
using Evvezo.CrossPromotion;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evvezo.CrossPromotion
{
    public class InHouseCrossPromotionHelper : MonoBehaviour
    {
        private int iInterstitalProvider;
        private float interstitialShownTime = 0.0F;
        private int iRewardVideoProvider;

        public Action OnIntertitialEndEvent;
        /// <summary>
        /// The bool callbacks receive true when an ad ends or closes and false on an error, and
        /// each is cleared after one call.
        /// </summary>
        public Action<bool> OnIntertitialClosedEvent;
        public Action OnRewardVideoEndedEvent;
        public Action<bool> OnRewardVideoClosedEvent;

        private static InHouseCrossPromotionHelper instance;
        public static InHouseCrossPromotionHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    // Without a helper in the scene, one is added on an object of its own.
                    instance = new GameObject("InHouseCrossPromotionHelper").AddComponent<InHouseCrossPromotionHelper>();
                }
                return instance;
            }
        }
        /// <summary>
        /// Provider names from the Inspector; InitTest creates a provider only for
        /// "Crosspromotion", so other names get no provider.
        /// </summary>
        [SerializeField]
        private List<string> adsProviders = new List<string>(new string[] { "Crosspromotion" });
        /// <summary>
        /// Filled by the advertising id request in ActiveUnity and read by the Android provider's
        /// Initialize.
        /// </summary>
        [SerializeField]
        public string advertisingId = "";
        public string androidLink = "";
        /// <summary>
        /// Guards InitTest so the provider table is built at most once per helper.
        /// </summary>
        bool initialized = false;
        bool isShowLog = true;
        /// <summary>
        /// One provider per name. interstitialProviders follows the order of adsProviders, and its
        /// first entry serves both interstitial and reward shows.
        /// </summary>
        private Dictionary<string, InHouseCrossPromotionProvider> adsProvidersMap = new Dictionary<string, InHouseCrossPromotionProvider>();
        private List<InHouseCrossPromotionProvider> interstitialProviders = new List<InHouseCrossPromotionProvider>();
        private List<InHouseCrossPromotionProvider> rewardVideoProviders = new List<InHouseCrossPromotionProvider>();

        public InHouseCrossPromotionProvider GetAdsProvider(string name)
        {
            if (adsProvidersMap.ContainsKey(name))
            {
                return adsProvidersMap[name];
            }
            return null;
        }

        /// <summary>
        /// Treats a provider's interstitial ready check as the sign that it finished initializing;
        /// an unknown name gives false.
        /// </summary>
        public bool IsAdsProviderInitialized(string adsProviderName)
        {
            if (!adsProvidersMap.ContainsKey(adsProviderName))
            {
                return false;
            }
            return adsProvidersMap[adsProviderName].IsInterstitialReady();
        }

        void OnApplicationPause(bool isPaused)
        {
            foreach (InHouseCrossPromotionProvider provider in adsProvidersMap.Values)
            {
                provider.OnApplicationPaused(isPaused);
            }
        }
        /// <summary>
        /// Keeps the first helper as the instance; a later one destroys its own component.
        /// </summary>
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (this != instance)
            {
                Destroy(this);
            }
        }
        /// <summary>
        /// Needs the providers from InitTest before the callback indexes interstitialProviders. The
        /// advertising id arrives asynchronously, and when it is null or empty nothing more
        /// happens: neither the provider's ActiveUnity nor Initialize is called.
        /// </summary>
        public void ActiveUnity(string androidLink)
        {
            InitTest();

            Application.RequestAdvertisingIdentifierAsync(
            (string advertising, bool trackingEnabled, string error) =>
            {
                this.advertisingId = advertising;
                // The link is stored inside the callback, so the Android provider can read it only
                // after this request returns.
                this.androidLink = androidLink;
                if (advertisingId == null)
                {
                    advertisingId = "";
                }

                if(!String.IsNullOrEmpty(advertisingId))
                {
                    // Builds thirteen fields, each followed by ';', then adds one more ';', so the
                    // string ends in ";;". For example, an id "abc" and bundle "com.example.game"
                    // begin it as "abc;com.example.game;". The bool isShowLog is written as "True"
                    // or "False".
                    var config = advertisingId + ";";
                    config = config + Application.identifier + ";";
                    config = config + Application.version + ";";
                    config = config + Application.productName + ";";
                    config = config + androidLink + ";";
                    config = config + isShowLog + ";";

                    config = config + SystemInfo.deviceModel + ";";
                    config = config + SystemInfo.deviceName + ";";
                    config = config + SystemInfo.deviceType + ";";
                    config = config + SystemInfo.operatingSystem + ";";
                    config = config + Application.systemLanguage + ";";
                    // Without an IPv4 address or a host name lookup the address is left empty.
                    string localIP = "";
                    try
                    {
                        localIP = IPManager.GetLocalIPAddress();
                    }
                    catch (Exception)
                    {
                    }
                    config = config + localIP + ";";
                    config = config + SystemHelper.deviceUniqueID + ";";
                    config = config + ";";
                    
                    Debug.Log("[CrossPromotion: ] params 2 " + config);
                  
                    // Only the first provider receives the device description; this throws if
                    // InitTest added no provider.
                    interstitialProviders[0].ActiveUnity(config);

                    Initialize();
                }
            }
);
        }

        /// <summary>
        /// Subscribes this helper's handlers to each provider's events, then starts that provider's
        /// Initialize coroutine on this MonoBehaviour, so the handlers are in place before the
        /// provider can report anything.
        /// </summary>
        public void Initialize()
        {
            foreach (InHouseCrossPromotionProvider provider in adsProvidersMap.Values)
            {
                provider.OnInitIntertitialAds += OnInitIntertitialAds;
                provider.OnInterstitialRequest += OnInterstitialRequest;
                provider.OnInterstitialRequestFailed += OnInterstitialRequestFailed;
                provider.OnInterstitialRequestSuccess += OnInterstitialRequestSuccess;
                provider.OnInterstitialShowSuccess += OnInterstitialShowSuccess;
                provider.OnInterstitialClosed += OnInterstitialClosed;
                provider.OnInterstitialEnd += OnInterstitialEnd;
                provider.OnInterstitialClicked += OnInterstitialClicked;

                provider.OnInitRewardAds += OnInitRewardAds;
                provider.OnRewardVideoRequest += OnRewardVideoRequest;
                provider.OnRewardVideoShowSuccess += OnRewardVideoShowSuccess;
                provider.OnRewardVideoClosed += OnRewardVideoClosed;
                provider.OnRewardedVideoAdsRequestSuccess += OnRewardedVideoAdsRequestSuccess;
                provider.OnRewardedVideoAdEnded += OnRewardedVideoAdEnded;
                provider.OnRewardedVideoAdRequestFailed += OnRewardedVideoAdRequestFailed;
                provider.OnRewardedVideoAdClicked += OnRewardedVideoAdClicked;
                StartCoroutine(provider.Initialize());
            }
        }
       
        /// <summary>
        /// Runs once per helper, and also returns early if the map already has entries. Only
        /// "Crosspromotion" maps to a provider, the Android one. interstitialProviders then takes
        /// providers in adsProviders order, skipping names with no provider; a name listed twice is
        /// added twice.
        /// </summary>
        public void InitTest()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
                       
            if (adsProvidersMap != null && adsProvidersMap.Count > 0)
            {
                return;
            }

            if (adsProviders.Contains("Crosspromotion"))
                adsProvidersMap.Add("Crosspromotion", new InHouseCrossPromotionAndroid());

            foreach (var s in adsProviders)
            {
                if (!adsProvidersMap.ContainsKey(s))
                {
                    continue;
                }
                interstitialProviders.Add(adsProvidersMap[s]);            
            }
        }

        /// <summary>
        /// Replaces any pending interstitial callback with onComplete, then asks the first provider
        /// to show. A null onComplete means no completion is reported.
        /// </summary>
        public void ShowIntertitialAds(Action<bool> onComplete = null)
        {
            OnIntertitialClosedEvent = onComplete;
            interstitialProviders[0].ShowInterstitial();
        }
        /// <summary>
        /// Uses the first entry of interstitialProviders, the same provider that shows
        /// interstitials.
        /// </summary>
        public void ShowRewardVideoAds(Action<bool> onComplete = null)
        {
            OnRewardVideoClosedEvent = onComplete;
            interstitialProviders[0].ShowRewardVideo();
        }
        /// <summary>
        /// Each event name is checked by a separate if, so one string can fire more than one
        /// handler; a string that matches none is ignored.
        /// </summary>
        public void LogEvent(string eventData)
        {
            if (String.Compare(eventData, InHouseEventCallback.videoads_end) == 0)
            {
                OnRewardedVideoAdEnded();
            }

            if (String.Compare(eventData, InHouseEventCallback.videoads_close) == 0)
            {
                OnRewardVideoClosed();
            }

            if (String.Compare(eventData, InHouseEventCallback.videoads_close) == 0)
            {
                OnRewardVideoError();
            }

            if (String.Compare(eventData, InHouseEventCallback.fullads_end) == 0)
            {
                OnInterstitialEnd();
            }

            if(String.Compare(eventData, InHouseEventCallback.fullads_close) ==  0)
            {
                OnInterstitialClosed();
            }

            if (String.Compare(eventData, InHouseEventCallback.fullads_error) == 0)
            {
                OnInterstitialError();
            }
        }

        public void OnInitIntertitialAds()
        {
        }

        public void OnInterstitialRequest()
        {
        }

        public void OnInterstitialRequestFailed()
        {
        }

        public void OnInterstitialRequestSuccess()
        {
        }

        public void OnInterstitialShowSuccess()
        {
        }

        /// <summary>
        /// One-shot: the callback is cleared after it fires. So when both end and close arrive, for
        /// example fullads_end then fullads_close, onComplete runs once, with true.
        /// </summary>
        public void OnInterstitialClosed()
        {
            if (OnIntertitialClosedEvent != null)
            {
                OnIntertitialClosedEvent(true);
                OnIntertitialClosedEvent = null;
            }
        }

        public void OnInterstitialEnd()
        {
            if (OnIntertitialClosedEvent != null)
            {
                OnIntertitialClosedEvent(true);
                OnIntertitialClosedEvent = null;
            }
        }

        /// <summary>
        /// Reports false to the reward callback and clears it; if a close or end already fired, the
        /// callback is null and nothing happens.
        /// </summary>
        public void OnRewardVideoError()
        {
            if (OnRewardVideoClosedEvent != null)
            {
                OnRewardVideoClosedEvent(false);
                OnRewardVideoClosedEvent = null;
            }
        }

        public void OnInterstitialClicked()
        {
        }

        public void OnInitRewardAds()
        {
        }

        public void OnRewardVideoRequest()
        {
        }      

        public void OnRewardVideoShowSuccess()
        {
            
        }

        public void OnRewardVideoClosed()
        {
            if (OnRewardVideoClosedEvent != null)
            {
                OnRewardVideoClosedEvent(true);
                OnRewardVideoClosedEvent = null;
            }
        }

        public void OnRewardedVideoAdsRequestSuccess()
        {
        }

        public void OnRewardedVideoAdRequestFailed()
        {
        }
        public void OnRewardedVideoAdEnded()
        {
            if (OnRewardVideoClosedEvent != null)
            {
                OnRewardVideoClosedEvent(true);
                OnRewardVideoClosedEvent = null;
            }
        }

        /// <summary>
        /// Reports false to the pending interstitial callback and clears it; after an end or close
        /// it is already null.
        /// </summary>
        public void OnInterstitialError()
        {
            if (OnIntertitialClosedEvent != null)
            {
                OnIntertitialClosedEvent(false);
                OnIntertitialClosedEvent = null;
            }
        }
        public void OnRewardedVideoAdClicked()
        {
        }
    }
    /// <summary>
    /// Resolves this machine's own host name through DNS and returns the first IPv4 address in the
    /// list, skipping IPv6 entries. With no IPv4 address it throws rather than returning an empty
    /// string.
    /// </summary>
    public static class IPManager
    {
        public static string GetLocalIPAddress()
        {
           

            var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            throw new System.Exception("No network adapters with an IPv4 address in the system!");
            
        }
    }
}
