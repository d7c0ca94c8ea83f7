// Stand-in for the ironSource mediation SDK (IronSource, IronSourceConfig, IronSourceError, IronSourcePlacement): records calls, answers through IronSourceEvents on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The agent. Every call is recorded in Calls ("init key", "showInterstitial", ...) and printed as one line.
/// Answers come on later frames through IronSourceEvents. Set NoFill to make loads and shows fail.
/// </summary>
public class IronSource
{
    public static readonly List<string> Calls = new List<string>();
    /// <summary>Test switch: loads fail, shows fail, rewarded video is unavailable.</summary>
    public static bool NoFill;

    private static readonly IronSource agent = new IronSource();
    private static readonly string advertiserId = Guid.NewGuid().ToString();
    private bool initialized;
    private bool interstitialReady;

    public static IronSource Agent { get { return agent; } }

    /// <summary>
    /// The real agent returns its plugin version; this stub always gives a fixed text.
    /// </summary>
    public static string unityVersion() { return "stand-in"; }

    /// <summary>Forgets calls, NoFill, readiness and every event handler (EngineHost.Reset drops pending answers).</summary>
    public static void Reset()
    {
        Calls.Clear();
        NoFill = false;
        agent.initialized = false;
        agent.interstitialReady = false;
        IronSourceEvents.Clear();
    }

    private static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("[IronSource] " + call);
    }

    /// <summary>
    /// These only record the call, where the real agent passes them to the native SDK; the
    /// advertiser id is a random one per run, not the device's.
    /// </summary>
    public void onApplicationPause(bool pause) { Record("onApplicationPause " + pause); }
    public void setUserId(string userId) { Record("setUserId " + userId); }
    public string getAdvertiserId() { Record("getAdvertiserId"); return advertiserId; }
    public void validateIntegration() { Record("validateIntegration"); }
    public void setAdaptersDebug(bool enabled) { Record("setAdaptersDebug " + enabled); }

    public void init(string appKey)
    {
        Record("init " + appKey);
        initialized = true;
        IronSourceEvents.Later(() => IronSourceEvents.RaiseAvailability(!NoFill));
    }

    /// <summary>
    /// Available from init on unless NoFill; the real SDK reports availability only once a video
    /// has loaded.
    /// </summary>
    public bool isRewardedVideoAvailable() { return initialized && !NoFill; }
    public bool isInterstitialReady() { return interstitialReady; }

    public void loadInterstitial()
    {
        Record("loadInterstitial");
        if (NoFill) IronSourceEvents.Later(() => IronSourceEvents.RaiseLoadFailed(new IronSourceError(509, "No fill")));
        else IronSourceEvents.Later(() => { interstitialReady = true; IronSourceEvents.RaiseReady(); });
    }

    public void showInterstitial()
    {
        Record("showInterstitial");
        if (NoFill || !interstitialReady)
        {
            IronSourceEvents.Later(() => IronSourceEvents.RaiseInterstitialShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        interstitialReady = false;
        IronSourceEvents.Later(IronSourceEvents.RaiseInterstitialOpened, IronSourceEvents.RaiseInterstitialShowSucceeded, IronSourceEvents.RaiseInterstitialClosed);
    }

    public void showRewardedVideo()
    {
        Record("showRewardedVideo");
        if (!isRewardedVideoAvailable())
        {
            IronSourceEvents.Later(() => IronSourceEvents.RaiseRewardedShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        // The reward is always this placement with amount 1; the real SDK reports the placement
        // shown and its configured reward.
        IronSourceEvents.Later(IronSourceEvents.RaiseRewardedOpened, IronSourceEvents.RaiseRewardedStarted, IronSourceEvents.RaiseRewardedEnded,
            () => IronSourceEvents.RaiseRewarded(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1)), IronSourceEvents.RaiseRewardedClosed);
    }
}

public class IronSourceConfig
{
    private static readonly IronSourceConfig instance = new IronSourceConfig();
    public static IronSourceConfig Instance { get { return instance; } }
    public void setClientSideCallbacks(bool status) { IronSource.Calls.Add("setClientSideCallbacks " + status); }
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;
    public IronSourceError(int code, string description) { this.code = code; this.description = description; }
    public int getCode() { return code; }
    public string getDescription() { return description; }
}

public class IronSourcePlacement
{
    private readonly string placementName, rewardName;
    private readonly int rewardAmount;
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }
    public int getRewardAmount() { return rewardAmount; }
    public string getRewardName() { return rewardName; }
    public override string ToString() { return placementName + ": " + rewardAmount + " " + rewardName; }
}
