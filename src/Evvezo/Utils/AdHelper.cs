/*
 * Coordinates ad networks for the game: Initialize creates each configured provider, wires its
 * outcome Actions to private handlers here and starts its Initialize coroutine; once every
 * provider has reported, the ones that say they are ready are listed, in adsProviders order, as
 * interstitial and rewarded video sources. ShowInterstitial and ShowRewardVideo begin at the first
 * listed provider, and each provider failure moves an index to the next one. Timeout coroutines
 * guard both flows, and the openingRewardVideo flag decides which rewarded callbacks reach the
 * caller. Analytics leave through the static logEventAction event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Evvezo.Utils
{
    /// <summary>
    /// RequireComponent makes Unity add GlobalData to the same GameObject when this component is
    /// added.
    /// </summary>
    [RequireComponent(typeof(GlobalData))]
    public class AdHelper : MonoBehaviour
    {
        [SerializeField]
        private bool adsEnabled;

        /// <summary>
        /// Provider names in order of preference; Initialize creates a provider only for an entry
        /// equal to AdsIronSource.NAME, and OnAdsProviderInitialized walks this list to order the
        /// interstitial and rewarded lists.
        /// </summary>
        [SerializeField]
        private List<string> adsProviders = new List<string>() { "IronSource" };

        [SerializeField]
        private List<float> interstitialIntervals = new List<float>()
        {
            60.0f,
            75.0f,
            90.0f
        };

        /// <summary>
        /// Static event that receives every CustomEvent built by LogEvent; with no subscriber the
        /// event is dropped.
        /// </summary>
        public static event Action<CustomEvent> logEventAction;

        private const string EVENT_FULLSCREEN_AD_TRIGGERED = "fullscreen_ad_triggered";
        private const string EVENT_INTERSTITIAL_AD = "interstitial_ads";
        private const string EVENT_REWARD_AD = "rewardedvideo_ads";
        private const string EVENT_REWARD_AD_FAILED = "rewardedvideo_ads_failed";
        private const string EVENT_AD_REWARD_REQUEST = "ads_reward_request";

        /// <summary>
        /// Filled once by Initialize, keyed by provider name; pause forwarding and provider lookups
        /// go through it.
        /// </summary>
        private Dictionary<string, AdsProvider> adsProvidersMap = new Dictionary<string, AdsProvider>();
        /// <summary>
        /// Providers that reported ready when initialization finished, in adsProviders order; the
        /// index fields below select the one currently being tried.
        /// </summary>
        private List<AdsProvider> interstitialProviders = new List<AdsProvider>();
        private List<AdsProvider> rewardVideoProviders = new List<AdsProvider>();
        /// <summary>
        /// Counts OnInitialized reports; the provider lists are built only when it reaches the
        /// map's size.
        /// </summary>
        private int nInitializedAdsProviders;
        /// <summary>
        /// Position in interstitialProviders of the provider being tried; set to 0 on each show or
        /// timeout and advanced by OnInterstitialFailed.
        /// </summary>
        private int iInterstitalProvider;
        /// <summary>
        /// Realtime of the last interstitial close, 0 until one closes.
        /// </summary>
        private float interstitialShownTime;
        /// <summary>
        /// Reused by every Log helper below; the capacity of 5 is only an initial size.
        /// </summary>
        private Dictionary<string, object> parameters = new Dictionary<string, object>(5);

        private int iRewardVideoProvider;
        private RewardType typeReward;

        /// <summary>
        /// True from ShowRewardVideo until the video closes, fails on every provider or times out;
        /// while true, new ShowRewardVideo calls return at once and the watched, closed and failure
        /// callbacks are delivered.
        /// </summary>
        private bool openingRewardVideo;

        /// <summary>
        /// Token for the rewarded timeout: each ShowRewardVideo increments it, and a timeout
        /// coroutine acts only if the token it started with is still current.
        /// </summary>
        private int indexTimeout;

        #region Callbacks
        /// <summary>
        /// The private callbacks are set by each ShowRewardVideo or ShowInterstitial call; the
        /// public ones are assigned from outside and kept across calls.
        /// </summary>
        private Action onRewardVideoFailed;
        private Action onRewardVideoWatched;
        public Action onRewardVideoClose;
        public Action onIntertitialClose;
        private Action onIntertitialSuccess;
        public Action onRewardVideoEnded;
        #endregion

        public bool isAdsEnabled
        {
            get { return adsEnabled; }
            set { adsEnabled = value; }
        }

        private bool skipNextInterstitial;

        private const int NumberRetryIntertitial = 3;

        public void SetNoAds(bool isNoAds)
        {
            isAdsEnabled = !isNoAds;
        }


        public int RewardVideoProviderCount
        {
            get { return rewardVideoProviders.Count; }
        }

        private static AdHelper instance;

        public static AdHelper Instance
        {
            get
            {
                // Logs an error but still returns null when no AdHelper has run Awake yet.
                if (instance == null)
                {
                    Debug.LogError("Adhelper instance is null, is this an error?");
                }

                return instance;
            }
        }

        public bool LoadingRewardVideo { get { return openingRewardVideo; } }

        /// <summary>
        /// The first instance to wake becomes the static instance; later ones destroy only this
        /// component, leaving their GameObject in place.
        /// </summary>
        private void Awake()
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
        /// Drops events with a null or empty name; otherwise wraps name and parameters in a
        /// CustomEvent for the subscribers of logEventAction, and does nothing when there are none.
        /// </summary>
        public void LogEvent(string eventName, Dictionary<string, object> param)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return;
            }
            if (logEventAction != null)
            {
                if (logEventAction.GetInvocationList().Length > 0)
                {
                    logEventAction(new CustomEvent(eventName, param));
                }
                else
                {
                    Development.Log("Ads - Event - dont have any event listener so send nothing!");
                }
            }
        }

        /// <summary>
        /// Builds a fresh single-entry dictionary on each call, unlike the helpers below.
        /// </summary>
        public void LogEvent(string eventName, string eventKey, string eventValue)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param[eventKey] = eventValue;
            LogEvent(eventName, param);
        }

        /// <summary>
        /// These helpers share the parameters dictionary, clearing and refilling it, so each call
        /// replaces the previous call's entries in that same instance. Here status becomes
        /// ads_request_successed for true and ads_request_failed for false.
        /// </summary>
        public void LogRewardVideoRequestStatus(string provider, bool isSuccessed)
        {
            parameters.Clear();
            parameters.Add("provider", provider);
            parameters.Add("status", isSuccessed ? "ads_request_successed" : "ads_request_failed");
            LogEvent(EVENT_AD_REWARD_REQUEST, parameters);
        }

        #region Reward Server

        public void LogRewardVideoWatched(string provider)
        {
            parameters.Clear();
            parameters.Add("provider", provider);
            LogEvent(EVENT_REWARD_AD, parameters);
        }

        public void LogRewardVideoFailed(string reason)
        {
            parameters.Clear();
            parameters.Add("reason", reason);
            LogEvent(EVENT_REWARD_AD_FAILED, parameters);
        }

        public void LogFullscreenAdShown(string provider)
        {
            parameters.Clear();
            parameters.Add("provider", provider);
            LogEvent(EVENT_INTERSTITIAL_AD, parameters);
        }
        #endregion

        /// <summary>
        /// Returns null for a name Initialize did not register.
        /// </summary>
        public AdsProvider GetAdsProvider(string name)
        {
            if (adsProvidersMap.ContainsKey(name))
            {
                return adsProvidersMap[name];
            }

            return null;
        }

        /// <summary>
        /// Uses IsInterstitialReady as the initialized check; for AdsIronSource that returns its
        /// own initialized flag, which stays false if its SDK setup threw.
        /// </summary>
        public bool IsAdsProviderInitialized(string adsProviderName)
        {
            if (!adsProvidersMap.ContainsKey(adsProviderName))
            {
                return false;
            }

            return adsProvidersMap[adsProviderName].IsInterstitialReady();
        }

        /// <summary>
        /// Unity message; forwards pause and resume to every registered provider.
        /// </summary>
        void OnApplicationPause(bool isPaused)
        {
            foreach (var provider in adsProvidersMap.Values)
            {
                provider.OnApplicationPaused(isPaused);
            }
        }

        private bool initialized = false;

        /// <summary>
        /// Runs once: the flag is set before any work, so a second call returns even when the first
        /// registered no provider.
        /// </summary>
        public void Initialize()
        {
            if (initialized)
            {
                return;
            }

            initialized = true;
            if (adsProvidersMap != null && adsProvidersMap.Count > 0)
                return;

            if (adsProviders.Contains(AdsIronSource.NAME))
            {
                adsProvidersMap.Add(AdsIronSource.NAME, new AdsIronSource());
            }

            // Handlers are subscribed before StartCoroutine because StartCoroutine runs the
            // provider's Initialize up to its first yield at once; AdsIronSource raises
            // OnInitialized within that stretch, so a later subscription would miss it.
            nInitializedAdsProviders = 0;
            foreach (AdsProvider adsProvider in adsProvidersMap.Values)
            {
                adsProvider.OnInitialized += OnAdsProviderInitialized;
                adsProvider.OnInterstitialAdOpened += OnInterstitialOpenned;
                adsProvider.OnInterstitialFailed += OnInterstitialFailed;
                adsProvider.OnInterstitialClosed += OnInterstitialClosed;

                adsProvider.OnRewardVideoOpened += OnRewardVideoOpened;
                adsProvider.OnRewardVideoFailed += OnRewardVideoFailed;
                adsProvider.OnRewardVideoWatched += OnRewardVideoWatched;
                adsProvider.OnRewardVideoClosed += OnRewardVideoClosed;
                adsProvider.OnRewardVideoEnded += OnRewardVideoEnded;

                StartCoroutine(adsProvider.Initialize());
            }
        }

        /// <summary>
        /// Shows from the first provider without a timeout and without changing
        /// onIntertitialSuccess, so its close still invokes whatever success callback the last
        /// ShowInterstitial stored.
        /// </summary>
        public void TestInterstitial()
        {
            if (interstitialProviders.Count <= 0)
            {
                Development.Log("Ads - There is no interstitial provider");
                return;
            }

            Development.Log("Ads - Test interstitial from " + interstitialProviders[0].Name());
            iInterstitalProvider = 0;
            interstitialProviders[0].ShowInterstitial();
        }

        public void SkipNextInterstitialTrigger()
        {
            skipNextInterstitial = true;
        }

        private bool IsInGamePlayScene()
        {
            return false;
        }

        private bool IsAbleToShowInterstitial()
        {
            return true;
        }

        /// <summary>
        /// Resets the retry count and any pending timeout, tries provider 0, then starts a
        /// 10-second timeout that keeps re-asking provider 0 until the ad opens, closes or fails.
        /// successCallback runs when the ad closes, not when it opens.
        /// </summary>
        public void ShowInterstitial(Action successCallback = null)
        {
            Development.Log("Ads - Trigger interstitial");
            if (!IsAbleToShowInterstitial())
            {
                Development.Log("Ads - Player has purchased No Ads, let them be in peace");
                return;
            }

            float secondUntilNextTrigger = interstitialIntervals[0] - (Time.realtimeSinceStartup - interstitialShownTime);
            indexIntertitialAdsRetry = 0;
            StopTimeOutIntertitialCoroutine();
            if (interstitialProviders.Count <= 0)
            {
                Development.Log("Ads - There is no interstitial provider");
                return;
            }

            Development.Log("Ads - Show Interstitial from " + interstitialProviders[0].Name());
            LogEvent(EVENT_FULLSCREEN_AD_TRIGGERED, new Dictionary<string, object>());
            iInterstitalProvider = 0;
            onIntertitialSuccess = successCallback;
            interstitialProviders[0].ShowInterstitial();

            TimeOutIntertitialCoroutine = TimeOutIntertitial();
            StartCoroutine(TimeOutIntertitialCoroutine);
        }

        private void OnInterstitialOpenned()
        {
            Development.Log("Ads - OnInterstitialOpenned");
            StopTimeOutIntertitialCoroutine();
        }

        /// <summary>
        /// Stamps interstitialShownTime and runs callbacks only while the index still points at a
        /// listed provider. With one provider, after OnInterstitialFailed moves the index to 1, a
        /// later close skips logging and callbacks until ShowInterstitial or the timeout sets it
        /// back to 0. onIntertitialSuccess is not cleared afterwards.
        /// </summary>
        private void OnInterstitialClosed()
        {
            StopTimeOutIntertitialCoroutine();
            Development.Log("Ads - Interstitial closed");
            interstitialShownTime = Time.realtimeSinceStartup;
            if (iInterstitalProvider < interstitialProviders.Count)
            {
                string provider = interstitialProviders[iInterstitalProvider].Name();
                LogFullscreenAdShown(provider);
                if (onIntertitialSuccess != null)
                {
                    onIntertitialSuccess.Invoke();
                }
                if (onIntertitialClose != null)
                {
                    onIntertitialClose.Invoke();
                }
            }
        }

        /// <summary>
        /// Called once per provider even when its setup threw, since AdsIronSource raises it from a
        /// finally block. Only providers whose ready checks return true at this moment are listed;
        /// if IronSource setup failed, both lists stay empty and every later show reports no
        /// provider.
        /// </summary>
        private void OnAdsProviderInitialized()
        {
            nInitializedAdsProviders++;
            Development.Log("Ads - " + nInitializedAdsProviders + "/" + (adsProvidersMap.Keys.Count) + " provider(s) Initialized");
            if (nInitializedAdsProviders < adsProvidersMap.Keys.Count)
            {
                return;
            }

            Development.Log("Ads - Making lists of interstitial and rewarded video providers in preferred order");
            foreach (string providerName in adsProviders)
            {
                if (!adsProvidersMap.ContainsKey(providerName))
                {
                    Development.Log("Ads - Ads provider " + providerName + " won't be used");
                    continue;
                }

                AdsProvider provider = adsProvidersMap[providerName];
                if (provider.IsInterstitialReady())
                {
                    Development.Log("Ads - Listed " + providerName + " as an interstitial provider");
                    interstitialProviders.Add(provider);
                }

                if (provider.IsRewardVideoReady())
                {
                    Development.Log("Ads - Listed " + providerName + " as a rewarded video provider");
                    rewardVideoProviders.Add(provider);
                }
            }
        }

        /// <summary>
        /// Logs the current provider before advancing, then tries the next one. With one provider,
        /// index 0 becomes 1, which equals the count, so only the failure is logged and no caller
        /// callback runs; the timeout is stopped in either case.
        /// </summary>
        private void OnInterstitialFailed()
        {
            Development.Log("Ads - Cannot open interstitial from " + interstitialProviders[iInterstitalProvider].Name());
            iInterstitalProvider++;
            StopTimeOutIntertitialCoroutine();
            if (iInterstitalProvider < interstitialProviders.Count)
            {
                Development.Log("Ads - Try to open interstitial from " + interstitialProviders[iInterstitalProvider].Name());
                interstitialProviders[iInterstitalProvider].ShowInterstitial();
            }
            else
            {
                Development.Log("Ads - Opening interstitial completely failed");
            }
        }

        /// <summary>
        /// AdsIronSource asks this before each interstitial show; IsInGamePlayScene returns false,
        /// so this returns true.
        /// </summary>
        public static bool CanShowInterstitial()
        {
            return !Instance.IsInGamePlayScene();
        }

        /// <summary>
        /// True if any listed rewarded provider reports availability now; false when the list is
        /// empty.
        /// </summary>
        public bool RewardVideoAvailable
        {
            get
            {
                foreach (AdsProvider adsProvider in rewardVideoProviders)
                {
                    if (adsProvider.IsRewardVideoAvailable())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Callbacks are stored before the provider check, and with no provider the failure is only
        /// logged, so onFailed is not invoked.
        /// </summary>
        public void ShowRewardVideo(RewardType type = RewardType.Ruby, Action onWatched = null, Action onFailed = null)
        {
            if (openingRewardVideo)
                return;
            
            Development.Log("Ads - Trigger rewarded video for: " + type);
            onRewardVideoFailed = onFailed;
            onRewardVideoWatched = onWatched;
            typeReward = type;
            if (rewardVideoProviders.Count <= 0)
            {
                Development.Log("Ads - There is no rewarded video provider");
                LogRewardVideoFailed("No provider");
                return;
            }

            if (openingRewardVideo)
            {
                Development.Log("Ads - Rewarded video is already being loaded");
                LogRewardVideoFailed("Another loading");
                return;
            }

            // Order matters because the provider may fail synchronously inside
            // ShowVideoRewardAdsProgress. With one unavailable IronSource provider,
            // OnRewardVideoFailed runs at once, invokes onFailed and clears openingRewardVideo;
            // the timeout started below still wakes after 25 seconds, logs a Time out event and
            // invokes nothing, as the flag is already false.
            StopTimeOutRewardedCoroutine();
            openingRewardVideo = true;
            ShowVideoRewardAdsProgress();

            //start coroutine TimeOutVideoReward
            indexTimeout++;
            TimeOutRewardedCoroutine = TimeOutVideoReward(indexTimeout);
            StartCoroutine(TimeOutRewardedCoroutine);
        }

        private void OnRewardVideoWatched()
        {
            // Provider events that arrive after a timeout or close already cleared the flag are
            // ignored. The flag stays set for the close that follows.
            if (!openingRewardVideo)
            {
                return;
            }

            StopTimeOutRewardedCoroutine();
            string provider = rewardVideoProviders[iRewardVideoProvider].Name();
            LogRewardVideoWatched(provider);
            Development.Log("Ads - Rewarded video from " + provider + " watched");
            // Sets skipNextInterstitial; nothing reads it.
            skipNextInterstitial = true;
            if (onRewardVideoWatched != null)
            {
                onRewardVideoWatched.Invoke();
            }
            UserPropertiesTracker.Instance.AddRewardVideoCount();
        }

        /// <summary>
        /// Only the first close after a show passes the flag check. If a provider reports close
        /// before reward, OnRewardVideoWatched then finds the flag cleared and the watched callback
        /// is not invoked.
        /// </summary>
        private void OnRewardVideoClosed()
        {
            if (!openingRewardVideo)
            {
                return;
            }

            openingRewardVideo = false;
            StopTimeOutRewardedCoroutine();
            if (onRewardVideoClose != null)
            {
                onRewardVideoClose.Invoke();
            }
        }

        /// <summary>
        /// Not gated by openingRewardVideo, so onRewardVideoEnded runs for any ended video; it also
        /// cancels the timeout.
        /// </summary>
        private void OnRewardVideoEnded()
        {
            StopTimeOutRewardedCoroutine();
            if (onRewardVideoEnded != null)
            {
                onRewardVideoEnded.Invoke();
            }
        }

        /// <summary>
        /// Sets the flag even for a video not started through ShowRewardVideo, and cancels the
        /// timeout so a long video is not failed by it.
        /// </summary>
        private void OnRewardVideoOpened()
        {
            Development.Log("Ads - OnRewardVideoOpened");
            openingRewardVideo = true;
            StopTimeOutRewardedCoroutine();
        }

        /// <summary>
        /// Same fallback as for interstitials, but once every provider has failed the caller's
        /// onFailed runs, and only while a show is still pending.
        /// </summary>
        private void OnRewardVideoFailed()
        {
            Development.Log("Ads - Cannot open rewarded video from " + rewardVideoProviders[iRewardVideoProvider].Name());
            iRewardVideoProvider++;
            StopTimeOutRewardedCoroutine();
            if (iRewardVideoProvider < rewardVideoProviders.Count)
            {
                Development.Log("Ads - Try to open rewarded video from " + rewardVideoProviders[iRewardVideoProvider].Name());
                rewardVideoProviders[iRewardVideoProvider].ShowRewardVideo();
            }
            else
            {
                if (openingRewardVideo)
                {
                    if (onRewardVideoFailed != null)
                    {
                        onRewardVideoFailed.Invoke();
                    }

                    openingRewardVideo = false;
                    Development.Log("Ads - Opening rewarded video completely failed ");
                    LogRewardVideoFailed("Cannot load video");
                }
            }
        }

        /// <summary>
        /// Always restarts the fallback chain at provider 0; callers make sure the list is not
        /// empty first.
        /// </summary>
        private void ShowVideoRewardAdsProgress()
        {
            Development.Log("Ads - Opening rewarded video from " + rewardVideoProviders[0].Name());
            iRewardVideoProvider = 0;
            rewardVideoProviders[0].ShowRewardVideo();
        }

        #region coroutine

        /// <summary>
        /// Counts interstitial timeouts since the last ShowInterstitial.
        /// </summary>
        private int indexIntertitialAdsRetry = 0;

        /// <summary>
        /// These hold the running timeout enumerators so StopCoroutine can stop exactly that
        /// instance; they are not cleared after stopping.
        /// </summary>
        private IEnumerator TimeOutIntertitialCoroutine;

        private IEnumerator TimeOutRewardedCoroutine;

        /// <summary>
        /// Each timeout re-asks provider 0 and schedules the next one. With NumberRetryIntertitial
        /// at 3, the timeouts at 10, 20 and 30 seconds re-show and reschedule; the fourth, at 40
        /// seconds, re-shows once more, then gives up and invokes onIntertitialClose without the
        /// success callback.
        /// </summary>
        private IEnumerator TimeOutIntertitial()
        {
            //wait 10 sec
            yield return new WaitForSeconds(10);

            indexIntertitialAdsRetry++;
            iInterstitalProvider = 0;
            interstitialProviders[0].ShowInterstitial();

            if (indexIntertitialAdsRetry > NumberRetryIntertitial)
            {
                indexIntertitialAdsRetry = 0;
                StopTimeOutIntertitialCoroutine();

                if (onIntertitialClose != null)
                {
                    onIntertitialClose.Invoke();
                }
            }
            else
            {
                // A fresh enumerator for the next wait; StopTimeOutIntertitialCoroutine stops it by
                // that reference.
                StartCoroutine(TimeOutIntertitialCoroutine = TimeOutIntertitial());
            }
        }

        /// <summary>
        /// The assignment runs as soon as StartCoroutine is called; after 25 seconds the coroutine
        /// acts only if no newer ShowRewardVideo has replaced the token. The Time out event is
        /// logged whether or not a show is still pending.
        /// </summary>
        private IEnumerator TimeOutVideoReward(int countIndex)
        {
            indexTimeout = countIndex;
            //wait 25 sec
            yield return new WaitForSeconds(25);
            if (indexTimeout != countIndex)
            {
                yield break;
            }

            Development.Log("Ads - Loading rewarded video time out " + openingRewardVideo);
            LogRewardVideoFailed("Time out");
            if (openingRewardVideo)
            {
                if (onRewardVideoFailed != null)
                {
                    onRewardVideoFailed.Invoke();
                }
                openingRewardVideo = false;
            }
        }

        private void StopTimeOutIntertitialCoroutine()
        {
            if (TimeOutIntertitialCoroutine != null)
            {
                Development.Log("Ads - StopTimeOutIntertitialCoroutine");
                StopCoroutine(TimeOutIntertitialCoroutine);
            }
        }

        private void StopTimeOutRewardedCoroutine()
        {
            if (TimeOutRewardedCoroutine != null)
            {
                Development.Log("Ads - StopTimeOutRewardedCoroutine");
                StopCoroutine(TimeOutRewardedCoroutine);
            }
        }
        #endregion
    }
}
