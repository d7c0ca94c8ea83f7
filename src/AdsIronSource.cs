using System.Collections;
using UnityEngine;

using Evvezo.Utils;

/// <summary>
/// AdsProvider backed by the ironSource SDK, mapping its static events onto the base-class Actions.
/// </summary>
public class AdsIronSource : AdsProvider {
	public const string NAME = "IronSource";
	private const int MAX_INTERSTITIAL_ATTEMPTS = 3;

	private string APP_KEY = string.Empty;

	private bool initialized = false;
	private int nInterstitialAttempts;
	private bool showingInterstitial;
	private bool requestingInterstitial;

	public AdsIronSource() : base() {
		try{
                               
		}
		catch(System.Exception e){

		}
	}

	/// <summary>
	/// Always raises OnInitialized through finally, even if setup throws, so AdHelper's count still
	/// advances; a failed setup leaves initialized false and both readiness checks report false.
	/// </summary>
	public override IEnumerator Initialize () {
                       APP_KEY = Singleton<ConfigManager>.instance.ConfigGameSetting.IRONSRC_ANDROID_KEY;
		Development.Log("Ads - Initializing IronSource");

        initialized = false;
		try
		{
            //Register to the callbacks
            IronSourceConfig.Instance.setClientSideCallbacks(true);
			// The advertiser id is used as both the ironSource user id and the tracked UID.
			string id = IronSource.Agent.getAdvertiserId();
			Development.Log("Ads - IronSource Advertiser Id : " + id);

			Development.Log("Ads - IronSource validateIntegration");
		    IronSource.Agent.validateIntegration();
			
            //Check the SDK version
			Development.Log("Ads - IronSource: Unity version " + IronSource.unityVersion());
            //For manual initialization use IronSource.Agent.init(APP_KEY,[AD_UNITS])
			Development.Log("Ads - IronSource Init");
			IronSource.Agent.setUserId(id);
            IronSource.Agent.init(APP_KEY);
            // Subscribes to the SDK events after init; a second call would subscribe each handler
            // again, since there is no matching unsubscribe.
            OnEnabled();

            initialized = true;
            UserPropertiesTracker.Instance.SetUID(id);
		}
		catch(System.Exception ex){

		}
		finally
		{
			OnInitialized();
		}


        // Waits 5 seconds after init before preloading the first interstitial without showing it.
        yield return new WaitForSeconds(5f);
		
		try 
		{
			RequestInterstial(false);
		}
		catch {}
	}

	public override void OnApplicationPaused(bool isPaused) {

		try{
			IronSource.Agent.onApplicationPause(isPaused);
		}
		catch(System.Exception e){

		}
	}

    // Subscribe to the ironSource events /
    public override void OnEnabled() {
        try
        {
            //Subscribe to basic callback events - Interstitial
            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

            IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;

            //Subscribe to RewardedVideo events
            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        }
        catch (System.Exception e)
        {

        }
    }

	public override bool IsInterstitialReady(){
		return this.initialized;
	}

	public override bool IsRewardVideoReady(){
		return this.initialized;
	}

	public override bool IsRewardVideoAvailable(){
		return IronSource.Agent.isRewardedVideoAvailable();
	}

	public override string Name() {
		return AdsIronSource.NAME;
	}

	public override void ShowInterstitial () {
		// Ignores calls while a load or show is pending, so repeated triggers do not start
		// parallel loads.
		if(!this.showingInterstitial && !this.requestingInterstitial){
			if(IronSource.Agent.isInterstitialReady()){
				this.showingInterstitial = false;
				this.ShowReadyInterstitial();
			}
			else {
				// Loads first and shows from InterstitialAdReadyEvent once the load completes.
				this.RequestInterstial(true);
			}
		}
	}

	public override void ShowRewardVideo () {
		// Without an available video it reports failure at once, which makes AdHelper fail over to
		// the next provider.
		if(IronSource.Agent.isRewardedVideoAvailable()){
			try{
				IronSource.Agent.showRewardedVideo();
			}
			catch (System.Exception e) {
				OnRewardVideoFailed();
			}
		}
		else {
			OnRewardVideoFailed();
		}
	}

	private void ShowReadyInterstitial() {
		// Refusal by AdHelper.CanShowInterstitial is reported as a failure so AdHelper's failover
		// runs.
		if(AdHelper.CanShowInterstitial()) {
			this.showingInterstitial = false;
			try{
				IronSource.Agent.showInterstitial();
			}
			catch (System.Exception e) {
				OnInterstitialFailed();
			}
		}
		else {
			OnInterstitialFailed();
		}
	}

	/// <summary>
	/// Resets the attempt count, so each request gets up to MAX_INTERSTITIAL_ATTEMPTS loads.
	/// </summary>
	private void RequestInterstial(bool thenShow = false) {
		this.showingInterstitial = thenShow;
		this.nInterstitialAttempts = 0;
		this.requestingInterstitial = true;
		IronSource.Agent.loadInterstitial();
	}

	// Invoked when the Interstitial is Ready to shown after load function is called
	void InterstitialAdReadyEvent()
	{
		Development.Log("Ads - IronSource interstitial ready");
		this.requestingInterstitial = false;
		if(this.showingInterstitial){
			this.ShowReadyInterstitial();
		}
	}
	// called after loadInterstitial if no interstitial is available for the current user.
	void InterstitialAdLoadFailedEvent(IronSourceError error)
	{
		Development.Log("Ads - IronSource interstitial not loaded, code: " + error.getCode() + ", description : " + error.getDescription());
		this.nInterstitialAttempts++;
		// With 3 attempts: the first and second failures reload, the third clears the pending
		// flags and, when a show was asked for, reports it failed.
		if(this.nInterstitialAttempts < AdsIronSource.MAX_INTERSTITIAL_ATTEMPTS) {
			IronSource.Agent.loadInterstitial();
		}
		else {
			bool showFailed = this.showingInterstitial;
			this.requestingInterstitial = false;
			this.showingInterstitial = false;
			if(showFailed) {
				OnInterstitialFailed();
			}
		}
	}
	// Invoked when the interstitial has been shown.
	void InterstitialAdShowSucceededEvent()
	{
		Development.Log("Ads - IronSource interstitial shown");
	}

	// Invoked when the ad fails to show.
	// @param description - string - contains information about the failure.
	void InterstitialAdShowFailEvent(IronSourceError error)
	{
		Development.Log("Ads - IronSource interstitial not shown, code :  "+ error.getCode() + ", description : " + error.getDescription());
		OnInterstitialFailed();
	}
	// Invoked when end user clicked on the interstitial ad
	void InterstitialAdClickedEvent()
	{
		Development.Log("Ads - IronSource interstitial clicked");
	}

	// Invoked when the interstitial ad has opened.
	void InterstitialAdOpenedEvent()
	{
		Development.Log("Ads - IronSource interstitial opened");
		OnInterstitialAdOpened();
	}
	// Invoked when the interstitial ad closed and the user goes back to the application screen.
	void InterstitialAdClosedEvent()
	{
		Development.Log("Ads - IronSource interstitial closed");
		OnInterstitialClosed();
		//Immediately request Interstitial
		this.RequestInterstial(false);
	}

	void InterstitialAdRewardedEvent()
	{
		Development.Log("Ads - IronSource interstitial rewarded");
	}

    /// Callback functions of RewardedVideo events ///

    // Invoked when there is a change in the ad availability status.
    // @param - available - value will change to true when rewarded videos are available. 
    //          You can then show the video by calling showRewardedVideo().
    //          Value will change to false when no videos are available.
    void RewardedVideoAvailabilityChangedEvent(bool canShowAd){
		Development.Log("Ads - IronSource rewarded video ready = " + canShowAd);
		// Every availability change is logged as a request success or failure.
		AdHelper.Instance.LogRewardVideoRequestStatus(AdsIronSource.NAME, canShowAd);
	}
	// Invoked when the RewardedVideo ad view has opened.
	// Your Activity will lose focus. Please avoid performing heavy 
	// tasks till the video ad will be closed.
	void RewardedVideoAdOpenedEvent(){
		Development.Log("Ads - IronSource rewarded video opened");
		OnRewardVideoOpened();
	}
	/* Invoked when the user completed the video and should be rewarded. 
	* If using server-to-server callbacks you may ignore this events and wait for the callback from the ironSource server.
	* 
	* @param - placement - the Placement the user completed a video from.
	*/
	void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		Development.Log("Ads - IronSource rewarded video rewarded: amount = " + placement.getRewardAmount () + " name = " + placement.getRewardName());
		OnRewardVideoWatched();
	}
	// Invoked when the video ad is closed.  
	// Your activity will regain its focus.
	void RewardedVideoAdClosedEvent(){
		Development.Log("Ads - IronSource rewarded video closed");
		OnRewardVideoClosed();
	}
	// Invoked when the Rewarded Video ad starts playing.
	void RewardedVideoAdStartedEvent(){
		Development.Log("Ads - IronSource rewarded video started");
	}
	// Invoked when the Rewarded Video ad stops playing.
	void RewardedVideoAdEndedEvent(){
		Development.Log("Ads - IronSource rewarded video ended");
		OnRewardVideoEnded();
	}

	/*
	 * Invoked when the Video Ad Unit has failed to show.
	 * @param description - string - contains information about the failure.
	 */
	private void RewardedVideoAdShowFailedEvent(IronSourceError error) {
		Development.Log("Ads - IronSource rewarded video failed, code :  "+ error.getCode() + ", description : " + error.getDescription());
		OnRewardVideoFailed();
	}
}
