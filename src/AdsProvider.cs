/*
 * Base contract for an ad network: AdHelper drives the abstract methods to initialize and show
 * ads, and a provider reports each outcome by invoking the public Action fields, which AdHelper
 * subscribes to before starting Initialize.
 */
using System;
using System.Collections;

public abstract class AdsProvider {
	public Action OnInitialized;
	public Action OnInterstitialAdOpened;
	public Action OnInterstitialFailed;
	public Action OnInterstitialClosed;
	public Action OnRewardVideoOpened;
	public Action OnRewardVideoFailed;
	public Action OnRewardVideoWatched;
	public Action OnRewardVideoEnded;
	public Action OnRewardVideoClosed;

	public abstract string Name();
	public abstract IEnumerator Initialize();
    public abstract void OnApplicationPaused(bool isPaused);
    public abstract void OnEnabled();
    public abstract void ShowInterstitial();
	public abstract void ShowRewardVideo();
	public abstract bool IsInterstitialReady();
	public abstract bool IsRewardVideoReady();
	public abstract bool IsRewardVideoAvailable();
}
