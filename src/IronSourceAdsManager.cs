/*
 * Drives the IronSource ads SDK for interstitials and rewarded video. Initialize configures and
 * starts the SDK, and LoadInterstitial, ShowInterstitial and ShowRewardedVideo make requests. The
 * SDK answers through IronSourceEvents callbacks, which are subscribed only while the component is
 * enabled. Each callback reports the outcome to AdsService, for example by resetting or flagging
 * its interstitial and reward queues, and logs an analytics event through AdsService.LogEvent.
 * Each event is named interstitial_ads or rewardedvideo_ads and carries "from" = "IronSource" plus
 * a "status" string for the step. One shared dictionary holds those parameters and is cleared and
 * refilled before every log call.
 */
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

public class IronSourceAdsManager : MonoBehaviour
{
	private const string eventInterstitial = "interstitial_ads";

	private const string eventRewardedVideo = "rewardedvideo_ads";

	/// <summary>
	/// Passed to IronSource.Agent.init, so it must hold the app key before Initialize runs; as a
	/// public field, Unity can set it from the inspector.
	/// </summary>
	public string ironSourceAppKey = string.Empty;

	/// <summary>
	/// Shared by every event in this class and changed in place, so anything holding the reference
	/// sees whatever the latest event wrote. The 5 is only the starting capacity; two keys are
	/// used.
	/// </summary>
	private Dictionary<string, object> paramData = new Dictionary<string, object>(5);

	/// <summary>
	/// Set on each LoadInterstitial call; when true, one load failure triggers a single reload.
	/// </summary>
	private bool isFirstTime;

	/// <summary>
	/// The handlers must be attached before any SDK callback arrives; OnDisable detaches the same
	/// set, so callbacks stop while disabled and re-enabling adds no duplicates.
	/// </summary>
	private void OnEnable()
	{
		IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
		IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
		IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
	}

	private void OnDisable()
	{
		IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailEvent;
		IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
		IronSourceEvents.onInterstitialAdRewardedEvent -= InterstitialAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
	}

	/// <summary>
	/// Client-side callbacks are switched on and the user id is set to the advertiser id before
	/// init, which runs last with ironSourceAppKey. validateIntegration and the unity version only
	/// feed the log, and adapter debug output follows AdsService.isCanShowLog.
	/// </summary>
	public void Initialize()
	{
		Debug.Log("[IronSourceAdsManager : ] IronSource Start Initialize");
		IronSourceConfig.Instance.setClientSideCallbacks(true);
		string advertiserId = IronSource.Agent.getAdvertiserId();
		Debug.Log("[IronSourceAdsManager : ] IronSource.Agent.getAdvertiserId : " + advertiserId);
		IronSource.Agent.validateIntegration();
		Debug.Log("[IronSourceAdsManager : ] unity version" + IronSource.unityVersion());
		IronSource.Agent.setUserId(advertiserId);
		if (AdsService.Instance.isCanShowLog)
		{
			IronSource.Agent.setAdaptersDebug(true);
		}
		IronSource.Agent.init(ironSourceAppKey);
	}

	/// <summary>
	/// Asks the SDK each time; nothing is cached here.
	/// </summary>
	public string GetAdvertiserId()
	{
		return IronSource.Agent.getAdvertiserId();
	}

	/// <summary>
	/// Unity calls this on pause and resume, and the state goes straight to the SDK.
	/// </summary>
	private void OnApplicationPause(bool isPaused)
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}

	/// <summary>
	/// Requests a load and logs status request_ads at once; the result arrives later through
	/// InterstitialAdReadyEvent or InterstitialAdLoadFailedEvent.
	/// </summary>
	public void LoadInterstitial(bool isFirstTime = false)
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] IronSourceAdsManager->LoadInterstitial");
		}
		// The parameter shares the field's name, so this. is needed to store it. Calls with no
		// argument, including the reloads in the closed and failed callbacks, reset the flag to
		// false.
		this.isFirstTime = isFirstTime;
		IronSource.Agent.loadInterstitial();
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "request_ads";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
	}

	public void ShowInterstitial()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] IronSourceAdsManager->ShowInterstitial");
		}
		// When an ad is ready, AdsService.ResetRoutineAds runs before the show. Otherwise a new
		// load is started, AdsService is told through AdsInterstitialQueueError, and status
		// request_ads_failed is logged.
		if (IronSource.Agent.isInterstitialReady())
		{
			AdsService.Instance.ResetRoutineAds();
			IronSource.Agent.showInterstitial();
		}
		else
		{
			IronSource.Agent.loadInterstitial();
			AdsService.Instance.AdsInterstitialQueueError();
			Debug.Log("[IronSourceAdsManager : ] IronSource.Agent.isInterstitialReady - False");
			paramData.Clear();
			paramData["from"] = "IronSource";
			paramData["status"] = "request_ads_failed";
			AdsService.Instance.LogEvent(eventInterstitial, paramData);
		}
	}

	private void InterstitialAdReadyEvent()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] IronSourceAdsManager->I got InterstitialAdReadyEvent");
		}
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "request_ads_success";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
	}

	private void InterstitialAdLoadFailedEvent(IronSourceError error)
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] IronSourceAdsManager->I got InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
		}
		// Worked case: LoadInterstitial(true) fails, so this calls LoadInterstitial() with the
		// default false. If that load fails too, the flag is false and no further reload happens
		// here.
		if (isFirstTime)
		{
			LoadInterstitial();
		}
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "request_ads_failed";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
	}

	private void InterstitialAdShowSucceededEvent()
	{
		// Besides resetting interstitial state and counting the shown ad, this ends with
		// OnFinishRewardVideo(FINISH_REWARD_ADS), the same call the rewarded-video reward callback
		// makes.
		AdsService.Instance.ResetDefaultInterstitialAds();
		AdsService.instance.LogIncFullAds();
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "show_success";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
		AdsService.Instance.OnFinishRewardVideo(RewardVideoResult.FINISH_REWARD_ADS);
	}

	private void InterstitialAdShowFailEvent(IronSourceError error)
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got InterstitialAdShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
		}
		// A show failure is reported the same way as a not-ready show in ShowInterstitial, but no
		// reload is started here and the status logged is ads_expired.
		AdsService.Instance.AdsInterstitialQueueError();
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_expired";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
	}

	private void InterstitialAdClickedEvent()
	{
		// The click and reward callbacks reset AdsService's interstitial state too, as the show
		// and close callbacks do.
		AdsService.Instance.ResetDefaultInterstitialAds();
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got InterstitialAdClickedEvent");
		}
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_click";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
	}

	private void InterstitialAdOpenedEvent()
	{
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_open";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
	}

	private void InterstitialAdClosedEvent()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got InterstitialAdClosedEvent");
		}
		AdsService.Instance.ResetDefaultInterstitialAds();
		// Starts loading the next interstitial as soon as this one closes, with isFirstTime reset
		// to false.
		LoadInterstitial();
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_close";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
	}

	private void InterstitialAdRewardedEvent()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got InterstitialAdRewardedEvent");
		}
		AdsService.Instance.ResetDefaultInterstitialAds();
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_rewarded";
		AdsService.Instance.LogEvent(eventInterstitial, paramData);
	}

	public void ShowRewardedVideo()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] ShowRewardedVideo");
		}
		// When a video is available, the show starts and AdsService.ResetQueueVideoReward runs,
		// logged as ads_show. Otherwise AdsService.AdsVideoRewardQueueError runs and
		// ads_request_failed is logged.
		if (IronSource.Agent.isRewardedVideoAvailable())
		{
			IronSource.Agent.showRewardedVideo();
			AdsService.Instance.ResetQueueVideoReward();
			paramData.Clear();
			paramData["from"] = "IronSource";
			paramData["status"] = "ads_show";
			AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
		}
		else
		{
			if (AdsService.Instance.isCanShowLog)
			{
				Debug.Log("[IronSourceAdsManager : ] IronSource.Agent.isRewardedVideoAvailable - False");
			}
			AdsService.Instance.AdsVideoRewardQueueError();
			paramData.Clear();
			paramData["from"] = "IronSource";
			paramData["status"] = "ads_request_failed";
			AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
		}
		// Runs after either branch, so each call logs two events: ads_show then ads_request, or
		// ads_request_failed then ads_request.
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_request";
		AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
	}

	/// <summary>
	/// Availability true is logged as ads_request_success and false as ads_request_failed; nothing
	/// else is changed here.
	/// </summary>
	private void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
		}
		if (canShowAd)
		{
			paramData.Clear();
			paramData["from"] = "IronSource";
			paramData["status"] = "ads_request_success";
			AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
		}
		else
		{
			paramData.Clear();
			paramData["from"] = "IronSource";
			paramData["status"] = "ads_request_failed";
			AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
		}
	}

	private void RewardedVideoAdOpenedEvent()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got RewardedVideoAdOpenedEvent");
		}
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_open";
		AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
		// The video-ad counter is increased on open, before any reward callback.
		AdsService.instance.LogIncVideoAds();
	}

	private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got RewardedVideoAdRewardedEvent, amount = " + placement.getRewardAmount() + " name = " + placement.getRewardName());
		}
		// Completion is reported to AdsService before the event is logged and the reward queue is
		// reset.
		AdsService.Instance.OnFinishRewardVideo(RewardVideoResult.FINISH_REWARD_ADS);
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_success";
		AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
		AdsService.Instance.ResetQueueVideoReward();
	}

	private void RewardedVideoAdClosedEvent()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got RewardedVideoAdClosedEvent");
		}
		// A close reports JUST_CLOSE and then resets the reward queue, the same reset the reward
		// callback does.
		AdsService.Instance.OnFinishRewardVideo(RewardVideoResult.JUST_CLOSE);
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_close";
		AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
		AdsService.Instance.ResetQueueVideoReward();
	}

	private void RewardedVideoAdStartedEvent()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got RewardedVideoAdStartedEvent");
		}
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_start";
		AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
	}

	private void RewardedVideoAdEndedEvent()
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got RewardedVideoAdEndedEvent");
		}
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_end";
		AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
	}

	private void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		if (AdsService.Instance.isCanShowLog)
		{
			Debug.Log("[IronSourceAdsManager : ] I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
		}
		// Flags the reward queue error as an unavailable video does in ShowRewardedVideo, but logs
		// ads_show_failed.
		AdsService.Instance.AdsVideoRewardQueueError();
		paramData.Clear();
		paramData["from"] = "IronSource";
		paramData["status"] = "ads_show_failed";
		AdsService.Instance.LogEvent(eventRewardedVideo, paramData);
	}
}
