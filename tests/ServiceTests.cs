/*
 * Exercises the service layer from sample and knife scenes. AnalyticService routes events to Unity
 * Analytics, Firebase, Facebook and AppsFlyer, and UserPropertiesTracker keeps user properties.
 * Ads go through AdHelper, InterstitialManager and IronSourceAdsManager, and the cross promotion
 * helper starts with the knife game. Each service's outgoing calls are recorded in static lists
 * such as Analytics.Events, FirebaseAnalytics.Calls, FB.Calls, AppsFlyer.Calls, IronSource.Calls
 * and InHouseAdsPlugin.Calls, which the tests read and clear. Open resets the world and loads a
 * sample scene, where --no-fill makes ad loads fail, and ad timeouts and retries are driven by
 * EngineHost.Run with explicit seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using com.unity3d.player;
using com.evvezo.inhouseads2;
using Evvezo.CrossPromotion;
using Evvezo.Utils;
using Facebook.Unity;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The service jobs: analytics routing and queues (AnalyticsTest), user properties over two knife runs, ads
/// through AdHelper and IronSourceAdsManager (Ads), cross promotion from the knife start-up.
/// </summary>
public class ServiceTests
{
    /// <summary>
    /// Commands writes to TextWriter.Null because these tests check recorded calls, not the log.
    /// </summary>
    static Commands Open(string scene, bool noFill = false)
    {
        TestWorld.Reset();
        SampleScenes.Register(noFill ? new[] { "samples", "--no-fill" } : new[] { "samples" });
        Commands commands = new Commands(TextWriter.Null);
        commands.Run("scene " + scene);
        return commands;
    }

    /// <summary>
    /// Each Unity Analytics event of that name, as "key=value,...".
    /// </summary>
    static string[] Events(string name)
    {
        // Parameters are joined in dictionary order, so expected strings list the keys in the
        // order the code adds them.
        return Analytics.Events.Where(e => e.Key == name).Select(e => string.Join(",", e.Value.Select(p => p.Key + "=" + p.Value))).ToArray();
    }

    /// <summary>
    /// Names every module that received anything since the lists were last cleared, in a fixed
    /// order, so a test compares one string.
    /// </summary>
    static string Modules()
    {
        return string.Join(" ", new[] { Analytics.Events.Count > 0 ? "Unity" : null, FirebaseAnalytics.Calls.Count > 0 ? "Firebase" : null,
            FB.Calls.Count > 0 ? "Facebook" : null, AppsFlyer.Calls.Count > 0 ? "AppsFlyer" : null }.Where(m => m != null));
    }

    [Fact]
    public void AnalyticsButtonsReachTheirModulesAndEarlyEventsWaitForTheServices()
    {
        Commands commands = Open("AnalyticsTest");
        // Before AnalyticsManager.Start: Firebase and Facebook are not ready, AppsFlyer not started.
        AnalyticService.Instance.LogEvent("Early event-1", new Dictionary<string, object> { { "Value", "early" } }, ANALYTIC_MODULE.ALL);
        // So far only Unity Analytics has the event; the other modules hold it until they start.
        Assert.Equal("Unity", Modules());
        // One engine step lets the services start and flush the queue. Firebase gets the name with
        // the space and dash made underscores, "Early event-1" to "Early_event_1", and Facebook
        // gets it after its Init. AppsFlyer never gets it.
        EngineHost.Step();
        Assert.Equal("LogEvent Early_event_1 {Value=early}", FirebaseAnalytics.Calls[0]);
        Assert.Equal(new[] { "Init", "LogAppEvent Early event-1 1 {Value=early}" }, FB.Calls);
        Assert.DoesNotContain(AppsFlyer.Calls, c => c.Contains("Early"));

        var buttons = new Dictionary<string, string>
        {
            { "SendAllButton", "Unity Firebase Facebook" }, { "SendUnityButton", "Unity" }, { "SendFirebaseButton", "Firebase" },
            { "SendFacebookButton", "Facebook" }, { "SendAppFlyerButton", "AppsFlyer" }, { "NoParamsButton", "Unity Firebase Facebook" },
            { "AllParamsButton", "Unity Firebase Facebook" },
        };
        // Every list is cleared before each click, so Modules shows only that button's targets.
        foreach (var button in buttons)
        {
            Analytics.Events.Clear();
            FirebaseAnalytics.Calls.Clear();
            FB.Calls.Clear();
            AppsFlyer.Calls.Clear();
            commands.Run("click Canvas/" + button.Key);
            Assert.Equal(button.Value, Modules());
        }
        Assert.Equal(new[] { "IsTest=Success,Params=1" }, Events("LogEventAllParams"));
    }

    [Fact]
    public void AdEventsArriveOnceThroughLogEventActionAfterASceneChange()
    {
        Open("AnalyticsTest");
        EngineHost.Step();
        SceneManager.LoadScene("Ads");
        EngineHost.Step();
        // The analytics service outlives the scene change to Ads.
        Assert.NotNull(AnalyticService.Instance);

        AdHelper.Instance.LogRewardVideoWatched("IronSource");
        Assert.Equal(new[] { "provider=IronSource" }, Events("rewardedvideo_ads"));
        // The reward event reaches Unity, Firebase and Facebook exactly once each, with the
        // provider parameter.
        Assert.Single(FirebaseAnalytics.Calls, "LogEvent rewardedvideo_ads {provider=IronSource}");
        Assert.Single(FB.Calls, "LogAppEvent rewardedvideo_ads 1 {provider=IronSource}");
    }

    static readonly string[] counters = { "FAd", "RAd", "Songstart", "Songend", "IAPLTV" };

    [Fact]
    public void KnifeStartCountsSessionsAndTheTotalsCarryOnToTheNextRun()
    {
        string data = TestWorld.Reset();
        float totalTime = 0;
        // Two app runs share one data folder. Each run adds one to every counter and 4.99 to the
        // subscription value, so the second shows 2 and 9.98.
        foreach (string[] expected in new[] { new[] { "1", "1", "1", "1", "1", "4.99" }, new[] { "2", "2", "2", "2", "2", "9.98" } })
        {
            KnifeGame game = KnifeGame.Start(data);
            game.Run("call Global UserPropertiesTracker.AddInterstitialCount", "call Global UserPropertiesTracker.AddRewardVideoCount",
                "call Global UserPropertiesTracker.AddSongStart", "call Global UserPropertiesTracker.AddSongEnd",
                "call Global UserPropertiesTracker.AddSubscriptionValue 4.99");
            Assert.Equal(expected, new[] { "Session" }.Concat(counters).Select(p => FirebaseAnalytics.UserProperties[p]));
            // A run that is never paused adds its seconds to TotalTime at the quit.
            EngineHost.Broadcast("OnApplicationQuit");
            Assert.True(float.Parse(FirebaseAnalytics.UserProperties["TotalTime"]) > totalTime);
            // The saved total becomes the floor that the next run's TotalTime must exceed.
            totalTime = PlayerPrefs.GetFloat("properties_totaltime_key", 0f);
        }
        // A price as text, on a device whose locale writes a comma decimal, is read the same.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            UserPropertiesTracker.Instance.AddSubscriptionValue("4.99");
        }
        finally
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
        Assert.Equal(14.97f, PlayerPrefs.GetFloat("properties_subscription_key", 0f), 3);
    }

    [Fact]
    public void AdHelperShowsAnInterstitialAndARewardedVideoThroughIronSource()
    {
        Commands commands = Open("Ads");
        commands.Run("call Global AdHelper.Initialize");
        AdHelper ads = AdHelper.Instance;
        // Only one rewarded video provider is set up.
        Assert.Equal(1, ads.RewardVideoProviderCount);
        int closes = 0, watched = 0, failed = 0, second = 0;
        ads.onIntertitialClose = () => closes++;
        commands.Run("call Global AdHelper.ShowInterstitial");
        // One second lets the interstitial open and close, so the close callback runs once and the
        // event carries provider=IronSource.
        EngineHost.Run(1f);
        Assert.Contains("showInterstitial", IronSource.Calls);
        Assert.Equal(1, closes);
        Assert.Equal(new[] { "provider=IronSource" }, Events("interstitial_ads").Where(e => e.StartsWith("provider")));

        ads.ShowRewardVideo(RewardType.Ruby, () => watched++, () => failed++);
        // A second request made right after the first runs neither of its callbacks, and
        // showRewardedVideo is called only once.
        ads.ShowRewardVideo(RewardType.Ruby, () => second++, () => second++);
        EngineHost.Run(30f);
        Assert.Equal((1, 0, 0), (watched, failed, second));
        Assert.Single(IronSource.Calls, "showRewardedVideo");
    }

    [Fact]
    public void InterstitialAskedDuringALoadIsRetriedAfterTenSecondsAndWithoutFillFailsThere()
    {
        Commands commands = Open("Ads", true);
        commands.Run("call Global AdHelper.Initialize");
        Func<int> loads = () => IronSource.Calls.Count(c => c == "loadInterstitial");
        // The first interstitial load starts within 6 seconds of Initialize.
        Assert.True(EngineHost.RunUntil(() => loads() == 1, 6f));
        int closes = 0;
        AdHelper.Instance.onIntertitialClose = () => closes++;
        // Asked while the first load is pending: nothing opens, so the timeout shows again after 10 s.
        commands.Run("call Global AdHelper.ShowInterstitial");
        // Without fill, three loads have been made after 9 seconds. Past 10 seconds the show's
        // timeout starts three more, giving 6 at 11 seconds.
        EngineHost.Run(9f);
        Assert.Equal(3, loads());
        EngineHost.Run(2f);
        Assert.Equal(6, loads());
        // The three failed loads of that show report it failed, which ends the retries.
        EngineHost.Run(40f);
        // No interstitial ever closed, and no load followed the sixth.
        Assert.Equal((0, 6), (closes, loads()));
    }

    [Fact]
    public void RewardedVideoWithoutFillFailsOnceAndItsTimeoutDoesNotFailAgain()
    {
        Commands commands = Open("Ads", true);
        commands.Run("call Global AdHelper.Initialize");
        int watched = 0, failed = 0;
        // Without fill the failure callback runs at once and loading stops.
        AdHelper.Instance.ShowRewardVideo(RewardType.Ruby, () => watched++, () => failed++);
        Assert.Equal((0, 1), (watched, failed));
        Assert.False(AdHelper.Instance.LoadingRewardVideo);
        // The timeout still fires and logs its failure event with reason Time out, but the failure
        // callback does not run again.
        EngineHost.Run(26f);
        Assert.Equal((0, 1), (watched, failed));
        Assert.Contains("reason=Time out", Events("rewardedvideo_ads_failed"));
    }

    [Fact]
    public void InterstitialManagerShowsOnceThreeGamesStartedAndEndedUnlessRemoteConfigSaysNo()
    {
        Commands commands = Open("Ads");
        // AdHelper's path alone: IronSourceAdsManager would count the shown interstitial too.
        UnityEngine.Object.Destroy(EngineHost.Find("IronSource"));
        commands.Run("call Global AdHelper.Initialize");
        // Six seconds lets the first interstitial load before the game count starts.
        EngineHost.Run(6f);
        // Three starts and then three ends: the interstitial is shown only on the third end.
        for (int i = 0; i < 3; i++)
        {
            commands.Run("call Global InterstitialManager.OnGameStart");
        }
        commands.Run("call Global InterstitialManager.OnGameEnd");
        commands.Run("call Global InterstitialManager.OnGameEnd");
        Assert.DoesNotContain("showInterstitial", IronSource.Calls);
        commands.Run("call Global InterstitialManager.OnGameEnd");
        Assert.Single(IronSource.Calls, "showInterstitial");

        EngineHost.Run(2f);
        // The shown interstitial is counted once it closes.
        Assert.Equal("1", FirebaseAnalytics.UserProperties["FAd"]);
        // With IsInterstitialEnable set to false and read again by Init, the next start and end
        // show nothing.
        FirebaseRemoteConfig.Values["IsInterstitialEnable"] = false;
        FirebaseManager.Instance.Init();
        EngineHost.Run(1f);
        commands.Run("call Global InterstitialManager.OnGameStart");
        commands.Run("call Global InterstitialManager.OnGameEnd");
        EngineHost.Run(2f);
        Assert.Single(IronSource.Calls, "showInterstitial");
    }

    [Fact]
    public void IronSourceAdsManagerLogsEveryStepThroughAdsServiceAndCountsShownAds()
    {
        Commands commands = Open("Ads");
        commands.Run("call IronSource IronSourceAdsManager.Initialize");
        commands.Run("call IronSource IronSourceAdsManager.LoadInterstitial");
        EngineHost.Run(1f);
        commands.Run("call IronSource IronSourceAdsManager.ShowInterstitial");
        EngineHost.Run(1f);
        commands.Run("call IronSource IronSourceAdsManager.ShowRewardedVideo");
        EngineHost.Run(1f);

        // Interstitial statuses run in order: the load, its success, the show, then a new request
        // that begins before ads_close is logged and succeeds after it.
        Assert.Equal(new[] { "request_ads", "request_ads_success", "ads_open", "show_success", "request_ads", "ads_close", "request_ads_success" },
            Events("interstitial_ads").Select(e => e.Replace("from=IronSource,status=", "")));
        // The rewarded video is already available, so its statuses open with a request success,
        // then the show, a new request, and the playback steps through to close.
        Assert.Equal(new[] { "ads_request_success", "ads_show", "ads_request", "ads_open", "ads_start", "ads_end", "ads_success", "ads_close" },
            Events("rewardedvideo_ads").Select(e => e.Replace("from=IronSource,status=", "")));
        // Each shown ad adds one to its counter: FAd for interstitials and RAd for rewarded video.
        Assert.Equal(("1", "1"), (FirebaseAnalytics.UserProperties["FAd"], FirebaseAnalytics.UserProperties["RAd"]));

        // Queued for Firebase until it is ready, each with its own status.
        FirebaseManager.Instance.Init();
        // Every Unity event appears as a Firebase LogEvent in the same order, each with its own
        // status.
        Assert.Equal(Analytics.Events.Select(e => "LogEvent " + e.Key + " {from=IronSource, status=" + e.Value["status"] + "}"),
            FirebaseAnalytics.Calls.Where(c => c.StartsWith("LogEvent")));
    }

    [Fact]
    public void KnifeStartActivatesCrossPromotionAndAnInterstitialReportsTrue()
    {
        KnifeGame.Start();
        InHouseCrossPromotionHelper helper = InHouseCrossPromotionHelper.Instance;
        Assert.NotEmpty(helper.advertisingId);
        // Activation sends the advertising id and the package name in the first plugin call, then
        // sets the id and loads the cross promotion config from its URL.
        Assert.StartsWith("ActiveUnity " + helper.advertisingId + ";com.example.standin;", InHouseAdsPlugin.Calls[0]);
        Assert.Contains("SetAdsId " + helper.advertisingId, InHouseAdsPlugin.Calls);
        Assert.Contains("InitialAds https://crosspromo.example/config/CROSS_PROMOTION_CONFIG_ID", InHouseAdsPlugin.Calls);

        List<bool> results = new List<bool>();
        // Within a second the interstitial runs its course and the callback gets true once.
        helper.ShowIntertitialAds(results.Add);
        EngineHost.Run(1f);
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void CrossPromotionCallbacksAnswerOnceTrueOnEndAndFalseOnError()
    {
        KnifeGame.Start();
        InHouseCrossPromotionHelper helper = InHouseCrossPromotionHelper.Instance;
        List<bool> results = new List<bool>();
        helper.ShowRewardVideoAds(results.Add);
        EngineHost.Run(1f);
        helper.ShowIntertitialAds(results.Add);
        UnityPlayer.UnitySendMessage("Global", "LogEvent", InHouseEventCallback.fullads_error);
        EngineHost.Run(1f);
        // The rewarded video answers true when it ends. The interstitial answers false when
        // fullads_error is sent to Global through UnitySendMessage, and each callback runs only
        // once.
        Assert.Equal(new[] { true, false }, results);
    }
}
