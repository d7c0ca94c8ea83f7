using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Ads front-end of IronSourceAdsManager: forwards its analytics and counters, and keeps where the
/// current interstitial and rewarded video stand.
/// </summary>
public class AdsService : SingletonMono<AdsService>
{
    /// <summary>
    /// Verbose ads logging (IronSourceAdsManager also turns on adapter debug with it).
    /// </summary>
    public bool isCanShowLog;

    bool isShowingInterstitial;
    bool isRewardEarned;

    /// <summary>
    /// Sends a copy of the parameters: the caller reuses its dictionary, and a queued event
    /// would otherwise change under AnalyticService.
    /// </summary>
    public void LogEvent(string eventName, Dictionary<string, object> parameters)
    {
        Dictionary<string, object> copy = parameters == null ? null : new Dictionary<string, object>(parameters);
        SingletonMono<AnalyticService>.Instance.LogEvent(eventName, copy, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }

    /// <summary>
    /// A ready interstitial is about to be shown.
    /// </summary>
    public void ResetRoutineAds()
    {
        isShowingInterstitial = true;
        ShowLog("interstitial showing");
    }

    /// <summary>
    /// The interstitial was not ready or failed to show: nothing is showing.
    /// </summary>
    public void AdsInterstitialQueueError()
    {
        isShowingInterstitial = false;
        ShowLog("interstitial not available");
    }

    /// <summary>
    /// The interstitial was shown, clicked, closed or rewarded: back to the default state.
    /// </summary>
    public void ResetDefaultInterstitialAds()
    {
        isShowingInterstitial = false;
    }

    public void LogIncFullAds()
    {
        UserPropertiesTracker tracker = UserPropertiesTracker.Instance;
        if (tracker != null)
        {
            tracker.AddInterstitialCount();
        }
    }

    public void LogIncVideoAds()
    {
        UserPropertiesTracker tracker = UserPropertiesTracker.Instance;
        if (tracker != null)
        {
            tracker.AddRewardVideoCount();
        }
    }

    /// <summary>
    /// Reward and close come in either order for one video: a reward stays earned until the
    /// close has been reported.
    /// </summary>
    public void OnFinishRewardVideo(RewardVideoResult result)
    {
        if (result == RewardVideoResult.FINISH_REWARD_ADS)
        {
            isRewardEarned = true;
            ShowLog("reward video rewarded");
            return;
        }
        ShowLog("reward video closed, rewarded: " + isRewardEarned);
        isRewardEarned = false;
    }

    /// <summary>
    /// The rewarded video request is over (shown, rewarded or closed).
    /// </summary>
    public void ResetQueueVideoReward()
    {
        ShowLog("reward video request done");
    }

    /// <summary>
    /// No rewarded video was available or it failed to show.
    /// </summary>
    public void AdsVideoRewardQueueError()
    {
        isRewardEarned = false;
        ShowLog("reward video not available");
    }

    void ShowLog(string message)
    {
        if (isCanShowLog)
        {
            Debug.Log("[AdsService] " + message);
        }
    }
}
