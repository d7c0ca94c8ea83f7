/*
 * Starts the AppsFlyer SDK when the game config enables it, and then tells AnalyticService it may
 * send AppsFlyer events. Awake keeps the first instance in a static field. Init reads the dev key
 * from ConfigManager, loads conversion data, sets the key and app id, and calls init. Only after
 * that does it set IsInitAppFlyerSuccess, resend AnalyticService's queue of failed AppsFlyer
 * events, and log a start event.
 */
using System.Collections.Generic;
using UnityEngine;
using Evvezo.Utils;

[RequireComponent(typeof(GlobalData))]
public class AppsFlyerService : MonoBehaviour {
    private static AppsFlyerService instance = null;

    public static AppsFlyerService Instance {
        get {
            if (instance == null)
                Debug.LogError("InterstitialManager instance is null, is this an error?");
            return instance;
        }
    }

    private void Awake() {
        // The first component to wake keeps the slot. Later copies remove only this component, not
        // their GameObject.
        if (instance == null) {
            instance = this;
        }
        else if (this != instance)
            Destroy(this);
    }

    public void Init() {
        // When AppsFlyer is disabled, this returns before the SDK starts. IsInitAppFlyerSuccess is
        // then left unchanged and the queued events are not resent.
        if (!ConfigManager.instance.ConfigGameSetting.APPFLYER_ENABLE) {
            return;
        }

        AppsFlyer.loadConversionData("StartUp");

        AppsFlyer.setAppsFlyerKey(ConfigManager.instance.ConfigGameSetting.APPFLYER_ANDROID_DEV_KEY);

        AppsFlyer.setAppID(Application.identifier);

        // Initialize AppsFlyer SDK
        AppsFlyer.init(ConfigManager.instance.ConfigGameSetting.APPFLYER_ANDROID_DEV_KEY);

        // Set only after the init call, so the resend below goes to an SDK that has already been
        // started.
        SingletonMono<AnalyticService>.Instance.IsInitAppFlyerSuccess = true;
        SingletonMono<AnalyticService>.Instance.ReSendEventFailedAppflyerEventQueue();

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        // Sent with an empty value dictionary, so only the event name is recorded.
        AppsFlyer.trackRichEvent("Initial Appsflyer", eventValues);
    }
}
