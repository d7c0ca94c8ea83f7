using Evvezo.Utils;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Starts the Facebook SDK; once it is up, the Facebook events AnalyticService queued are sent.
/// </summary>
public class FacebookManager : SingletonMono<FacebookManager>
{
    public void Init()
    {
        if (FB.IsInitialized)
        {
            OnInitComplete();
            return;
        }
        FB.Init(OnInitComplete);
    }

    void OnInitComplete()
    {
        // The resend must wait for IsInitialized, or AnalyticService would queue each event again.
        if (!FB.IsInitialized)
        {
            Debug.LogError("FacebookManager: Facebook SDK failed to initialize");
            return;
        }
        SingletonMono<AnalyticService>.Instance.ReSendEventFailedFacebookEventQueue();
    }
}
