using System;
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// The service screens: AnalyticsTest (the analytics test buttons) and Ads (AdHelper, InterstitialManager and
/// IronSourceAdsManager), each with the global object GlobalData keeps across scenes.
/// </summary>
public static partial class SampleScenes
{
    /// <summary>
    /// Option --no-fill: the ad network has no ad to give (loads and shows fail, no rewarded video).
    /// </summary>
    static partial void RegisterServices(string[] args)
    {
        IronSource.NoFill = Array.IndexOf(args, "--no-fill") >= 0;
        EngineHost.RegisterScene("AnalyticsTest", BuildAnalyticsTest);
        EngineHost.RegisterScene("Ads", BuildAds);
    }

    static void BuildAnalyticsTest()
    {
        Console.WriteLine("[Player] scene AnalyticsTest");
        LoadGameSetting();
        GameObject global = SceneBuilder.Root("Global");
        global.AddComponent<GlobalData>();
        global.AddComponent<AppsFlyerService>();
        global.AddComponent<UserPropertiesTracker>();

        AnalyticsManager manager = SceneBuilder.Root("AnalyticsManager").AddComponent<AnalyticsManager>();
        GameObject canvas = SceneBuilder.Root("Canvas");
        SceneBuilder.Button(canvas, "SendAllButton", "SEND ALL", manager.OnClickSendAll);
        SceneBuilder.Button(canvas, "SendUnityButton", "UNITY", manager.OnClickSendUnity);
        SceneBuilder.Button(canvas, "SendFirebaseButton", "FIREBASE", manager.OnClickSendFirebase);
        SceneBuilder.Button(canvas, "SendFacebookButton", "FACEBOOK", manager.OnClickSendFacebook);
        SceneBuilder.Button(canvas, "SendAppFlyerButton", "APPSFLYER", manager.OnClickSendAppFlyer);
        SceneBuilder.Button(canvas, "NoParamsButton", "NO PARAMS", manager.OnClickNoParams);
        SceneBuilder.Button(canvas, "OneParamsButton", "ONE PARAM", manager.OnClickOneParams);
        SceneBuilder.Button(canvas, "AllParamsButton", "ALL PARAMS", manager.OnClickAllParams);
    }

    static void BuildAds()
    {
        Console.WriteLine("[Player] scene Ads");
        LoadGameSetting();
        GameObject global = SceneBuilder.Root("Global");
        global.AddComponent<GlobalData>();
        AdHelper ads = global.AddComponent<AdHelper>();
        SceneBuilder.Set(ads, "adsEnabled", true);
        SceneBuilder.Set(ads, "adsProviders", new List<string> { "IronSource" });
        global.AddComponent<InterstitialManager>();
        global.AddComponent<AppsFlyerService>();
        global.AddComponent<UserPropertiesTracker>();

        SceneBuilder.Root("IronSource").AddComponent<IronSourceAdsManager>();
    }

    /// <summary>
    /// The app's Splash has loaded the bundled game settings (keys, analytics log switch) before any other
    /// scene opens; a sample opened on its own loads them the same way.
    /// </summary>
    static void LoadGameSetting()
    {
        if (ConfigManager.Instance.ConfigGameSetting == null)
        {
            new LoadConfigGameSetting().LoadFromLocal(false);
        }
    }
}
