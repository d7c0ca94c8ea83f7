/*
 * Bridges the cross-promotion ad provider to a Java plugin class on Android through
 * AndroidJavaClass, creating a new handle to the plugin class by name for each call and invoking
 * one of its static methods. Initialize sends the advertising id and link held by
 * InHouseCrossPromotionHelper.Instance, so the helper must store them before starting this
 * provider. Both ready checks report only whether Initialize's Java calls completed. Event strings
 * coming back from the plugin arrive through LogEvent, which turns them into the provider events
 * that the helper subscribes to.
 */
using System;
using UnityEngine;

namespace Evvezo.CrossPromotion
{
    public class InHouseCrossPromotionAndroid : InHouseCrossPromotionProvider
    {
        public const string NAME = "CrossPromotion";
        /// <summary>
        /// Set only after both Java calls in Initialize succeed, and returned by both ready checks.
        /// </summary>
        bool initialized = false;
        AndroidJavaClass javaClass = null;
        AndroidJavaObject toastExample = null;
        AndroidJavaObject activityContext = null;
        

        /// <summary>
        /// Fully qualified Java class name passed to every AndroidJavaClass constructor here; if it
        /// does not match the plugin's class, each call throws.
        /// </summary>
        const string PackageClassName = "com.evvezo.inhouseads2.InHouseAdsPlugin";

        string APP_KEY = string.Empty;

        public void ActiveLog(bool isShow)
        {
            string config = Application.identifier + ";";
            AndroidJavaClass javaClass = new AndroidJavaClass(PackageClassName);
            javaClass.CallStatic("SetCurrentBundleId", config);

        }
        public void SetCurrentBundleId()
        {
            // Bundle id with a trailing separator, for example "com.example.game;".
            string config = Application.identifier + ";";
            AndroidJavaClass javaClass = new AndroidJavaClass(PackageClassName);
            javaClass.CallStatic("SetCurrentBundleId", config);
        }

        public void SetCurrentAppName()
        {
            AndroidJavaClass javaClass = new AndroidJavaClass(PackageClassName);
            javaClass.CallStatic("SetCurrentAppName", Application.productName);
        }

        public void SetCurrentVersion()
        {
            AndroidJavaClass javaClass = new AndroidJavaClass(PackageClassName);
            javaClass.CallStatic("SetCurrentVersion", Application.version);
        }

        /// <summary>
        /// Receives the semicolon-joined device string built by the helper and hands it to the
        /// plugin; the int the Java method returns is discarded.
        /// </summary>
        public override void ActiveUnity(string param)
        {
            Debug.Log("[CrossPromotion: ] active unity  " + param);
            AndroidJavaClass javaClass = new AndroidJavaClass(PackageClassName);
            javaClass.CallStatic<int>("ActiveUnity", param);
        }

        public override System.Collections.IEnumerator Initialize()
        {
            Debug.Log("[CrossPromotion: ] Init 0 ");
            // Reset first so that a repeated Initialize reports not ready until the Java calls
            // succeed again.
            initialized = false;
            try
            {
                Debug.Log("[CrossPromotion: ] Init ");
                javaClass = new AndroidJavaClass(PackageClassName);
                // The advertising id is sent before InitialAds starts the plugin with the link.
                javaClass.CallStatic("SetAdsId", InHouseCrossPromotionHelper.Instance.advertisingId);
                javaClass.CallStatic("InitialAds", InHouseCrossPromotionHelper.Instance.androidLink);
                initialized = true;
            }
            catch (Exception e)
            {
            }
            finally
            { }

            OnEnabled();
            // initialized stays false when the Java calls threw, so the ready checks report false.
            yield return new WaitForSeconds(1f);
        }

        public override void OnApplicationPaused(bool isPaused)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        public override void OnEnabled()
        {
            try
            {
                
            }
            catch (Exception ex)
            {
            }
        }

        public override bool IsInterstitialReady()
        {
            return initialized;
        }
        
        public override bool IsRewardVideoReady()
        {
            return initialized;
        }

        public override string Name()
        {
            return NAME;
        }

        public override void ShowInterstitial()
        {
            Debug.Log("[CrossPromotion: ] show intertitial ads ");
            // The field gets a new handle on each show, so showing does not depend on the handle
            // Initialize stored.
            javaClass = new AndroidJavaClass(PackageClassName);
            javaClass.CallStatic("ShowIntertitialAds");
        }

        public override void ShowRewardVideo()
        {
            Debug.Log("[CrossPromotion: ] show reward video ads ");
            javaClass = new AndroidJavaClass(PackageClassName);
            javaClass.CallStatic("ShowRewardAds");
        }

        /// <summary>
        /// Compares the plugin's event string with each known event name in turn. The checks are
        /// separate ifs, so every name that matches fires its handler, and an unknown string fires
        /// none.
        /// </summary>
        public void LogEvent(string eventData)
        {
            Debug.Log("[CrossPromotion: ] callback from Android " + eventData);
            if (string.Compare(eventData, InHouseEventCallback.videoads_end) == 0)
            {
                OnRewardVideoEndedJni();
            }

            if (string.Compare(eventData, InHouseEventCallback.videoads_close) == 0)
            {
                OnRewardVideoClosedJni();
            }

            if (string.Compare(eventData, InHouseEventCallback.fullads_end) == 0)
            {
                OnIntertitialEndJni();
            }

            if(string.Compare(eventData, InHouseEventCallback.fullads_close) == 0)
            {
                OnIntertitialClosedJni();
            }
        }

        /// <summary>
        /// Raises the base provider's event only when something has subscribed; the helper
        /// subscribes in its Initialize.
        /// </summary>
        public void OnRewardVideoClosedJni()
        {
            Debug.Log("[CrossPromotion: ] unity OnRewardVideoClosed ");
            if(OnRewardVideoClosed != null)
            {
                OnRewardVideoClosed();
            }
        }

        public void OnRewardVideoEndedJni()
        {

            Debug.Log("[CrossPromotion: ] unity OnRewardVideoEnded ");
            if(OnRewardedVideoAdEnded != null)
            {
                OnRewardedVideoAdEnded();
            }
        }

        public void OnIntertitialClosedJni()
        {
            Debug.Log("[CrossPromotion: ] unity OnIntertitialClosed ");
            if (OnInterstitialClosed != null)
            {
                OnInterstitialClosed();
            }
        }

        public void OnIntertitialEndJni()
        {
            Debug.Log("[CrossPromotion: ] unity OnIntertitialEnd ");
            if (OnInterstitialEnd != null)
            {
                OnInterstitialEnd();
            }
        }
    }
}
