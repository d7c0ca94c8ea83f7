using System;
using System.Collections;

namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// Contract between InHouseCrossPromotionHelper and a cross-promotion ads bridge. The helper
    /// assigns the Actions; the provider raises them (they are fields, so a subclass may call them).
    /// </summary>
    public abstract class InHouseCrossPromotionProvider
    {
        public Action OnInitIntertitialAds;
        public Action OnInterstitialRequest;
        public Action OnInterstitialRequestFailed;
        public Action OnInterstitialRequestSuccess;
        public Action OnInterstitialShowSuccess;
        public Action OnInterstitialClosed;
        public Action OnInterstitialEnd;
        public Action OnInterstitialClicked;
        public Action OnInitRewardAds;
        public Action OnRewardVideoRequest;
        public Action OnRewardVideoShowSuccess;
        public Action OnRewardVideoClosed;
        public Action OnRewardedVideoAdsRequestSuccess;
        public Action OnRewardedVideoAdEnded;
        public Action OnRewardedVideoAdRequestFailed;
        public Action OnRewardedVideoAdClicked;

        public abstract string Name();

        /// <summary>
        /// Receives the ';'-separated device and app config before Initialize runs.
        /// </summary>
        public abstract void ActiveUnity(string param);

        public abstract IEnumerator Initialize();
        public abstract void OnApplicationPaused(bool isPaused);
        public abstract void OnEnabled();
        public abstract void ShowInterstitial();
        public abstract void ShowRewardVideo();
        public abstract bool IsInterstitialReady();
        public abstract bool IsRewardVideoReady();
    }
}
