/*
 * Handles the two choices on the continue screen. Continuing plays a reward video and resumes the
 * game through UIcontroller.Continue once the ad callback returns. Going back either ends the game
 * at once or first shows an interstitial, depending on how many games have passed and how long it
 * has been since the last ad. lockContinue lets only the first choice through until the object is
 * enabled again. Board volume is forced to 0 while an ad runs and set back to 1 in the ad
 * callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using Evvezo.CrossPromotion;
using Evvezo.Utils;
using KH_Utils;
using UnityEngine;

public class KHUIContinue : MonoBehaviour
{
private const int OffsetLevel = 1 ;
public KHUIController UIcontroller;
public KHGameOperator gameOperator;
private bool isUsingRewardAds = false;
private int CountGame = 0;
private bool isShowInterstitialAds = false;
private bool isShowRewardAds = false;
private bool isShowedRewardVideoAds = false;
private float currTimeVideoAds;
private bool isShowedRewardAds = false;
private bool isShowReward;
private bool isRewardVideoEnded;
private bool isShowInterstitial;
private bool lockContinue;

public void OnClickContinue()
{
    // This stops the 3-second timeout so it cannot call OnClickOnBack after the player chose to
    // continue; it runs even before the lock check.
    UIcontroller.continueTween.Kill(false);
    if(lockContinue) return;
    lockContinue = true;
    isShowedRewardAds = true;
    isShowReward = true;
    isRewardVideoEnded = false;
    // Records AdsTime when the reward video starts, so that a back press made while
    // isUsingRewardAds is set measures the interstitial limit from it.
    currTimeVideoAds = gameOperator.AdsTime;
    SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(0);
    InHouseCrossPromotionHelper.Instance.ShowRewardVideoAds(OnAdsRewardWatched);
    
}

public void OnClickOnBack()
{
    if(lockContinue) return;
    lockContinue = true;
    float interstitialTimeLimit = KHGameConsts.DELAY_TIME_BETWEEN_INTERTITIAL_ADS;

    if (isUsingRewardAds)
    {
        isUsingRewardAds = false;
        interstitialTimeLimit = currTimeVideoAds + KHGameConsts.ADD_DELAY_TIME_AFTER_VIDEO_REWARD;
    }
    // An interstitial shows when CountGame has reached DELAY_GAME_BETWEEN_INTERTITIAL_ADS or
    // AdsTime exceeds the limit. Showing one resets both counters; otherwise the game is only
    // counted and refused at once.
    if ( CountGame >= KHGameConsts.DELAY_GAME_BETWEEN_INTERTITIAL_ADS || gameOperator.AdsTime > interstitialTimeLimit)
    {
        gameOperator.AdsTime = 0;
        CountGame = 0;
        isShowInterstitial = true;
        SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(0);
        InHouseCrossPromotionHelper.Instance.ShowIntertitialAds(OnAdsClosed);
        
    } else
    {
        CountGame++;
        UIcontroller.ContinueRefuse();
    }
}

private void OnAdsClosed(bool isSuccess)
{
    UIcontroller.ContinueRefuse();
    SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(1);
}
private void OnRewardVideo(bool isSuccess)
{
    if (isSuccess) {
            SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(1);
        UIcontroller.Continue();
        }
    else
    {
        SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(1);
        UIcontroller.Continue();
    }
}

void OnDisable()
{

}

void OnEnable()
{
    // Reopening the continue screen unlocks it for a new choice.
    lockContinue = false;
}
private void OnRewardVideoEnded()
{
    isRewardVideoEnded = true;
}

private void OnAdsRewardWatched(bool isSuccess)
{
    if (isSuccess)
    {
        SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(1);
        UIcontroller.Continue();
    }
    else
    {
        SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(1);
        UIcontroller.Continue();
    }
}

private IEnumerator IDelayOnRewardVideoEnd()
{
    if (isRewardVideoEnded)
    {
        isShowReward = false;
        isRewardVideoEnded = false;

        // The half-second wait comes before volume is restored and the game continues; otherwise
        // the game is refused.
        yield return new WaitForSeconds(0.5f);
        SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(1);
        UIcontroller.Continue();
        yield break;
    }

    isShowInterstitial = false;
    isShowReward = false;
    isRewardVideoEnded = false;

    UIcontroller.ContinueRefuse();
    SingletonMono<KHGameOperator>.Instance.boardController.ForceVolume(1);
}
}
