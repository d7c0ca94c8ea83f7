using System;
using System.Collections.Generic;
using Evvezo.Utils;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using UnityEngine;

/// <summary>
/// Firebase analytics and remote config. Init makes analytics ready, sends what AnalyticService
/// queued before that, and fetches the remote config.
/// </summary>
public class FirebaseManager : SingletonMono<FirebaseManager>
{
    /// <summary>
    /// Raised when a remote config fetch has completed; values are then read with
    /// GetBoolValueRemoteConfig.
    /// </summary>
    public static event Action OnRemoteFetchComplete;

    /// <summary>
    /// False until Init: AnalyticService queues Firebase events until then.
    /// </summary>
    public bool isFirebaseAnalyticInitSuccess;

    /// <summary>
    /// Kept across scenes as the SDK is: a new scene's events still find analytics ready.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Runs once; later calls are ignored.
    /// </summary>
    public void Init()
    {
        if (isFirebaseAnalyticInitSuccess)
        {
            return;
        }
        isFirebaseAnalyticInitSuccess = true;
        SingletonMono<AnalyticService>.Instance.ReSendEventFailedFirebaseEventQueue();

        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>
        {
            { "IsInterstitialEnable", true }
        });
        FirebaseRemoteConfig.FetchAsync(() =>
        {
            Debug.Log("FirebaseManager: remote config fetched");
            if (OnRemoteFetchComplete != null)
            {
                OnRemoteFetchComplete();
            }
        });
    }

    /// <summary>
    /// The fetched value, or the default before a fetch; false for an unknown key.
    /// </summary>
    public bool GetBoolValueRemoteConfig(string key)
    {
        return FirebaseRemoteConfig.GetValue(key);
    }

    public void LogEvent(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }

    public void LogEvent(string eventName, Dictionary<string, object> parameters)
    {
        FirebaseAnalytics.LogEvent(eventName, parameters);
    }
}
