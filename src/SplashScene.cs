/*
 * Drives the splash screen's startup: it fixes a design resolution and frame rate, starts several
 * global services, then loads six configuration sets from local cache. When isUseOnlineConfig is
 * set, it then downloads each set from the internet in a fixed chain before initialising services
 * and loading the MainGame scene. Each download step records itself in status, calls the next step
 * when its loader reports DONE or skips straight on when no download is needed, and otherwise
 * hides the transition; Retry then re-enters the recorded step. Progress percentages go out on the
 * MessageBus as ProgressLoading messages.
 */
using UnityEngine;
using System.Collections;
using Evvezo.Utils;
using UnityEngine.SceneManagement;
using Evvezo.CrossPromotion;
using Evvezo.Push;


public class SplashScene : MonoBehaviour
{
	/// <summary>
	/// Last download step entered; each step sets it before starting so Retry resumes from the step
	/// that failed instead of from the beginning.
	/// </summary>
	SplashLoadingStatus status;

	/// <summary>
	/// When false, the cache is never cleared and the chain goes straight from local loading to
	/// InitialService with no downloads.
	/// </summary>
	public bool isUseOnlineConfig;

	/// <summary>
	/// Inspector-set links; the version step picks the iOS one on iPhone and the Android one on
	/// every other platform.
	/// </summary>
	public string gameVersionAndroidLink = string.Empty;
	public string gameVersionIOSLink = string.Empty;
	public string contentToolLink = string.Empty;

	/// <summary>
	/// One loader per configuration set; each loads local data first and, in online mode, is asked
	/// to download in its own chain step.
	/// </summary>
	private LoadConfigVersion loadConfigVersion = new LoadConfigVersion();
	private LoadConfigGameSetting loadGameSetting = new LoadConfigGameSetting();
	private LoadConfigSongData loadConfigSongData = new LoadConfigSongData();
	private LoadConfigLocalization loadConfigLocaliation = new LoadConfigLocalization();
	private LoadConfigLevel loadConfigUserLevel = new LoadConfigLevel();
	private LoadConfigIap loadConfigIap = new LoadConfigIap();

	void Start()
	{
		// Design resolution starts at 640x1136; only the height is adjusted to match the screen's
		// aspect ratio.
		int designWidth = 640;
		int designHeight = 1136;
		// 0.5625 is a 9:16 portrait ratio, close to 640 / 1136.
		float designRatio = 0.5625f;

		float screenRatio = (Screen.width * 1f) / (Screen.height);
		float delta = Mathf.Abs(designRatio - screenRatio);
		// Screens within 0.02 of 9:16 keep 1136; otherwise height becomes 640 / ratio, e.g. a
		// 768x1024 screen gives ratio 0.75 and 853.
		if (delta > 0.02f)
		{
			designHeight = (int) (designWidth / screenRatio);
			// Heights within 1 of 1280, 853 or 960 snap to that value, absorbing float and
			// truncation error; e.g. 640x960 gives ratio 0.6667 and a truncated 959, which snaps
			// to 960.
			if (Mathf.Abs(designHeight - 1280) < 2)
			{
				designHeight = 1280;
			}
			else if (Mathf.Abs(designHeight - 853) < 2)
			{
				designHeight = 853;
			}
            else if (Mathf.Abs(designHeight - 960) < 2)
            {
                designHeight = 960;
            }
		}
        // The resolution is forced, full screen, only in the Windows standalone player; other
        // platforms keep their own resolution but still get the 60 fps target.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Screen.SetResolution(designWidth, designHeight, true);
        }
		Application.targetFrameRate = 60;

		InHouseCrossPromotionHelper.Instance.ActiveUnity("https://crosspromo.example/config/CROSS_PROMOTION_CONFIG_ID");
		
		Initial();

		//Init UserProperty
		UserPropertiesTracker.Instance.AddSessionCount();

		NotificationManager.Instance.SetActiveLog(true);
		NotificationManager.Instance.CheckFirstTimeComeFrom();
		NotificationManager.Instance.ClearAllShowingNotification();
	}

	void Update()
	{

	}

	#region Event Initial

	public void Initial()
	{
		StartCoroutine(RoutineInitial());
	}

	/// <summary>
	/// Waits one second before the cache step, so the loading chain never starts on the first
	/// frame.
	/// </summary>
	IEnumerator RoutineInitial()
	{
		yield return new WaitForSeconds(1f);
		ShowLog("Load Config...");
		OnLoadCacheConfig();
	}

	/// <summary>
	/// Re-shows the transition at once, then reruns only the step recorded in status; steps already
	/// finished are not repeated.
	/// </summary>
	public void Retry()
	{
		GameGlobalServices.Instance.ShowHideTransition(0f, TransitionShowHideEffect.ShowImmediately);
		switch (status)
		{
			case SplashLoadingStatus.LoadConfigCache:
				OnLoadCacheConfig();
				break;
			case SplashLoadingStatus.GameVersion:
				OnDownloadFromInternet_Step1_GameVersion();
				break;
			case SplashLoadingStatus.GameSetting:
				OnDownloadFromInternet_Step2_GameSetting();
				break;
			case SplashLoadingStatus.SongData:
				OnDownloadFromInternet_Step3_SongData();
				break;
			case SplashLoadingStatus.UserLevel:
				OnDownloadFromInternet_Step4_UserLevel();
				break;
			case SplashLoadingStatus.Localization:
				OnDownloadFromInternet_Step5_Localization();
				break;
			case SplashLoadingStatus.IapData:
				OnDownloadFromInternet_Step7_IapData();
				break;
			default:
				break;
		}
	}
	#endregion

	#region Load Local Config
	private void OnLoadCacheConfig()
	{
		string latestVersion = Application.version;

		string cacheVersion = PlayerPrefs.GetString("Pref_Cache_Version", string.Empty);

		if(isUseOnlineConfig)
		{
			// A changed app version clears all six caches and stores the new version, so data
			// cached by an earlier build is not loaded; offline mode skips this check.
			if(latestVersion.Equals(cacheVersion) == false)
			{
				loadConfigVersion.ClearCacheFile();
				loadGameSetting.ClearCacheFile();
				loadConfigSongData.ClearCacheFile();
				loadConfigLocaliation.ClearCacheFile();
				loadConfigUserLevel.ClearCacheFile();
				loadConfigIap.ClearCacheFile();

				PlayerPrefs.SetString("Pref_Cache_Version", latestVersion);
			}
		}
		StartCoroutine(OnLoadCacheConfigRoutine());
	}

	IEnumerator OnLoadCacheConfigRoutine()
	{
		ShowLog("OnLoadCacheConfigRoutine");

		AnalyticService.Instance.LogEvent("SplashLoading_Step0_CacheConfig", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

		// All six loaders are asked for local data in this order, before the 0.1 s pause and
		// before any download starts.
		loadConfigVersion.LoadFromLocal(isUseOnlineConfig);
		loadGameSetting.LoadFromLocal(isUseOnlineConfig);
		loadConfigSongData.LoadFromLocal(isUseOnlineConfig);
		loadConfigLocaliation.LoadFromLocal(isUseOnlineConfig);
		loadConfigUserLevel.LoadFromLocal(isUseOnlineConfig);
		loadConfigIap.LoadFromLocal(isUseOnlineConfig);

		yield return new WaitForSeconds(0.1f);
		AnalyticService.Instance.LogEvent("SplashLoading_Step1_CacheConfig", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

		if (isUseOnlineConfig)
		{
			OnDownloadFromInternet_Step1_GameVersion();
		}
		else
        {
			InitialService();
        }
	}
	#endregion

	#region Event Step - Version
	private void OnDownloadFromInternet_Step1_GameVersion()
	{
		// Set before the request so a failure leaves Retry pointing at this step; every later step
		// does the same.
		status = SplashLoadingStatus.GameVersion;

		// check link version android, or the iOS one on an iPhone
		string linkVersion = Application.platform == RuntimePlatform.IPhonePlayer ? gameVersionIOSLink : gameVersionAndroidLink;

		Debug.Log("Use " + Application.platform + " Link");


		// The result callback continues to the game-setting step on DONE and shows the retry state
		// on any other status.
		loadConfigVersion.LoadFromInternet(linkVersion,
		(LoadingConfigStatus res) =>
		{
			if (res == LoadingConfigStatus.DONE)
			{
				OnDownloadFromInternet_Step2_GameSetting();
			}
			else
			{
				ShowRetryScreen();
			}
		},
		(float progress) =>
		{

		});

        // Announced right after LoadFromInternet returns, not from its result callback.
        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 50));
	}
	#endregion

	#region Event Step - GameSetting
	void OnDownloadFromInternet_Step2_GameSetting()
	{
		status = SplashLoadingStatus.GameSetting;

		// CheckNeedDownload decides whether to fetch; when false the next step runs at once,
		// inside this call, and the link from the version config is not used.
		if (loadGameSetting.CheckNeedDownload() == true)
		{
			loadGameSetting.LoadFromInternet(ConfigManager.Instance.ConfigGameVersion.link_game_config,
			   (LoadingConfigStatus r) =>
			   {
				   if (r == LoadingConfigStatus.DONE)
				   {
					   OnDownloadFromInternet_Step3_SongData();
				   }
				   else
				   {
					   ShowRetryScreen();
				   }
			   },
			   (float progress) =>
			   {

			   });
		}
		else
		{
			OnDownloadFromInternet_Step3_SongData();
		}
		AnalyticService.Instance.LogEvent("SplashLoading_Step3_GameSetting", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

        // Posted after the next step has returned; when that step ran synchronously because no
        // download was needed, its higher percentages, up to 100 from InitialService, are posted
        // before this 65.
        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 65));
    }
	#endregion

	#region Event Step - SongData
	void OnDownloadFromInternet_Step3_SongData()
	{
        status = SplashLoadingStatus.SongData;
		// Same pattern with the test inverted: a false CheckNeedDownload skips to the user-level
		// step.
		if (loadConfigSongData.CheckNeedDownload() == false)
		{
			OnDownloadFromInternet_Step4_UserLevel();
		}
		else
		{
			loadConfigSongData.LoadFromInternet(ConfigManager.Instance.ConfigGameVersion.link_song_data,
				(LoadingConfigStatus r) =>
				{
					if (r == LoadingConfigStatus.DONE)
					{
						OnDownloadFromInternet_Step4_UserLevel();
					}
					else
					{
						ShowRetryScreen();
					}
				},
				(float progress) =>
				{

				});
		}

        AnalyticService.Instance.LogEvent("SplashLoading_Step4_SongData", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 70));

    }
	#endregion

	#region Event Step - UserLevel
	void OnDownloadFromInternet_Step4_UserLevel()
	{
		status = SplashLoadingStatus.UserLevel;

		if (loadConfigUserLevel.CheckNeedDownload() == true)
		{
			loadConfigUserLevel.LoadFromInternet(ConfigManager.Instance.ConfigGameVersion.link_user_level,
			   (LoadingConfigStatus r) =>
			   {
				   if (r == LoadingConfigStatus.DONE)
				   {
					   OnDownloadFromInternet_Step5_Localization();
				   }
				   else
				   {
					   ShowRetryScreen();
				   }
			   },
			   (float progress) =>
			   {

			   });
		}
		else
		{
			OnDownloadFromInternet_Step5_Localization();
		}
		AnalyticService.Instance.LogEvent("SplashLoading_Step5_UserLevel", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 75));
    }
    #endregion

    #region Event Step - Localization
    void OnDownloadFromInternet_Step5_Localization()
	{
		status = SplashLoadingStatus.Localization;

		if (loadConfigLocaliation.CheckNeedDownload() == true)
		{
			loadConfigLocaliation.LoadFromInternet(ConfigManager.Instance.ConfigGameVersion.link_game_localization,
			   (LoadingConfigStatus r) =>
			   {
				   if (r == LoadingConfigStatus.DONE)
				   {
					   // Localization hands over to the IAP step, which is the last download
					   // before InitialService.
					   OnDownloadFromInternet_Step7_IapData();
				   }
				   else
				   {
					   ShowRetryScreen();
				   }
			   },
			   (float progress) =>
			   {

			   });
		}
		else
		{
            OnDownloadFromInternet_Step7_IapData();
		}
		AnalyticService.Instance.LogEvent("SplashLoading_Step5_Localization", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 80));
    }

    #endregion

    #region Event Step - IapData

    void OnDownloadFromInternet_Step7_IapData()
    {
        status = SplashLoadingStatus.IapData;

        // Last step of the chain: both the download's DONE and the no-download path end in
        // InitialService.
        if (loadConfigIap.CheckNeedDownload() == true)
        {
            loadConfigIap.LoadFromInternet(ConfigManager.Instance.ConfigGameVersion.link_iap_data,
               (LoadingConfigStatus r) =>
               {
                   if (r == LoadingConfigStatus.DONE)
                   {
                       InitialService();
                   }
                   else
                   {
                       ShowRetryScreen();
                   }
               },
               (float progress) =>
               {

               });
        }
        else
        {
            InitialService();
        }


        AnalyticService.Instance.LogEvent("SplashLoading_Step7_IapData", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 90));
    }
    #endregion

    #region Retry Screen
    /// <summary>
    /// Hides the transition immediately; Retry shows it again before rerunning the failed step, so
    /// the two toggle it in pairs.
    /// </summary>
    void ShowRetryScreen()
	{
		GameGlobalServices.Instance.ShowHideTransition(0f, TransitionShowHideEffect.HideImmediately);
	}
    #endregion

    #region Initial Services
    /// <summary>
    /// Runs once the configs are in place: starts services in order, computes the audio sync delay,
    /// then loads MainGame and hides the transition.
    /// </summary>
    public void InitialService()
    {
        //Init Firebase
        FirebaseManager.instance.Init();

        //Init Player Data
        ShowLog("Load Player Data Services...");
        // Player data is initialised before IAP and before CheckBuyIapAuto, which reads the
        // player's iapData.
        PlayerDataService.Instance.Init();
        InitIAPService();

		FacebookManager.instance.Init();
        AppsFlyerService.Instance.Init();

        ShowLog("Load Remain Config...");

		int androidAPI = MobileNativeService.Instance.GetAndroidSDKVersion();
		int bufferSize = MobileNativeService.Instance.GetBufferSize();
		// GetLatency's result is divided by 1000 and clamped to 0..0.5 s: e.g. 120 gives 0.12, 800
		// gives 0.5, and a negative value gives 0.
		float latency = ConfigManager.Instance.ConfigLatency.GetLatency(androidAPI, bufferSize)/1000f;
        if (latency < 0f)
        {
            latency = 0f;
        }
        else
        if (latency > 0.5f)
        {
            latency = 0.5f;
        }
		// The audio sync delay is this clamped latency plus the fixed warm-up constant, e.g. 0.12
		// plus TIME_LATENCY_WARNUP_AUDIO.
		GameConsts.TIME_DELAY_REALTIME_AUDIO_SYNC = latency + GameConsts.TIME_LATENCY_WARNUP_AUDIO;
		Development.Log("Mobile API:" + androidAPI + ", BufferSize:" + bufferSize + ", Latency:" +latency + "," + GameConsts.TIME_DELAY_REALTIME_AUDIO_SYNC);
		AnalyticService.Instance.LogEvent("SplashLoading_Step7_InitialService", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

        GameGlobalServices.Instance.ProcessingLocalPush();

        // LoadSceneAsync only starts the load, so CheckBuyIapAuto, the 100 % message and the hide
        // below still run in this call.
        AccessGame();
        CheckBuyIapAuto();

        MessageBus.Annouce(new Message(MessageBusType.ProgressLoading, 100));
        GameGlobalServices.Instance.ShowHideTransition(0f, TransitionShowHideEffect.HideImmediately);
    }

    public void AccessGame()
    {
        ShowLog("AccessGame From Splash Scene");
        SceneManager.LoadSceneAsync("MainGame", LoadSceneMode.Single);
    }

    public void ShowLog(string message)
    {
        Development.Log("Unity MagicPad:SplashController->" + message);
    }

	public void InitIAPService()
	{
		// Passes the consumable, non-consumable and subscription product ID lists from
		// ConfigManager's IAP config.
		IAPService.Instance.Init(ConfigManager.Instance.ConfigIAPData.consumableProductIDs, ConfigManager.Instance.ConfigIAPData.nonConsumableProductIDs, ConfigManager.Instance.ConfigIAPData.subscriptionProductIDs, delegate(bool onComplete)
		{
		});
	}

    void CheckBuyIapAuto()
    {
        // The countdown check runs only for players whose saved iapData marks a purchase.
        if (PlayerDataService.Instance.GetPlayerData().iapData.IsBuyed)
        {
            IapCountDown.Instance.CheckTimeCoutDown();
        }
    }
    #endregion
}
