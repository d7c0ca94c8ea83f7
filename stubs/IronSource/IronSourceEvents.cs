// Stand-in for the ironSource mediation SDK (IronSourceEvents): the static ad events, raised by the stand-in agent on later frames.
using System;
using UnityEngine;

/// <summary>The SDK's event hub; the agent's answers run one step a frame through EngineHost.Later.</summary>
public class IronSourceEvents : MonoBehaviour
{
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    /// <summary>
    /// Nothing in these stubs raises the interstitial clicked and rewarded events, which the real
    /// SDK raises from native callbacks.
    /// </summary>
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    /// <summary>Runs the steps on the following frames, one a frame (EngineHost.Reset drops pending ones).</summary>
    internal static void Later(params Action[] steps)
    {
        // Answers come from the stub agent, not from native callbacks as in the real SDK;
        // steps[1..] is scheduled only after steps[0] runs, so the order of steps is kept.
        EngineHost.Later(() =>
        {
            steps[0]();
            if (steps.Length > 1) Later(steps[1..]);
        });
    }

    internal static void Clear()
    {
        onInterstitialAdReadyEvent = null;
        onInterstitialAdLoadFailedEvent = null;
        onInterstitialAdShowSucceededEvent = null;
        onInterstitialAdShowFailedEvent = null;
        onInterstitialAdClickedEvent = null;
        onInterstitialAdOpenedEvent = null;
        onInterstitialAdClosedEvent = null;
        onInterstitialAdRewardedEvent = null;
        onRewardedVideoAdOpenedEvent = null;
        onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdStartedEvent = null;
        onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdShowFailedEvent = null;
    }

    private static void Raise(string name, Action handlers)
    {
        Debug.Log("[IronSource] event " + name);
        handlers?.Invoke();
    }

    internal static void RaiseAvailability(bool available)
    {
        Debug.Log("[IronSource] event onRewardedVideoAvailabilityChanged " + available);
        onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    }

    internal static void RaiseLoadFailed(IronSourceError e)
    {
        Debug.Log("[IronSource] event onInterstitialAdLoadFailed " + e.getDescription());
        onInterstitialAdLoadFailedEvent?.Invoke(e);
    }

    internal static void RaiseInterstitialShowFailed(IronSourceError e)
    {
        Debug.Log("[IronSource] event onInterstitialAdShowFailed " + e.getDescription());
        onInterstitialAdShowFailedEvent?.Invoke(e);
    }

    internal static void RaiseRewardedShowFailed(IronSourceError e)
    {
        Debug.Log("[IronSource] event onRewardedVideoAdShowFailed " + e.getDescription());
        onRewardedVideoAdShowFailedEvent?.Invoke(e);
    }

    internal static void RaiseRewarded(IronSourcePlacement p)
    {
        Debug.Log("[IronSource] event onRewardedVideoAdRewarded " + p);
        onRewardedVideoAdRewardedEvent?.Invoke(p);
    }

    internal static void RaiseReady() { Raise("onInterstitialAdReady", onInterstitialAdReadyEvent); }
    internal static void RaiseInterstitialOpened() { Raise("onInterstitialAdOpened", onInterstitialAdOpenedEvent); }
    internal static void RaiseInterstitialShowSucceeded() { Raise("onInterstitialAdShowSucceeded", onInterstitialAdShowSucceededEvent); }
    internal static void RaiseInterstitialClosed() { Raise("onInterstitialAdClosed", onInterstitialAdClosedEvent); }
    internal static void RaiseRewardedOpened() { Raise("onRewardedVideoAdOpened", onRewardedVideoAdOpenedEvent); }
    internal static void RaiseRewardedStarted() { Raise("onRewardedVideoAdStarted", onRewardedVideoAdStartedEvent); }
    internal static void RaiseRewardedEnded() { Raise("onRewardedVideoAdEnded", onRewardedVideoAdEndedEvent); }
    internal static void RaiseRewardedClosed() { Raise("onRewardedVideoAdClosed", onRewardedVideoAdClosedEvent); }
}
