/*
 * Keeps running per-user totals and reports each new total to Firebase Analytics as a user
 * property. Most Add methods follow the same steps: read the total from PlayerPrefs, add to it,
 * send the total through SetProperty under the short name from keyMap, then write it back. Total
 * play time is measured from wall-clock stamps taken at pause, resume and quit. Song play time
 * comes from amounts callers pass to AddPlayTimePass, which are added to TimeSP when AddSongEnd
 * runs. Initialize must fill keyMap before any SetProperty call, and Awake does this only on the
 * instance that wins.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Evvezo.Utils;
using Firebase.Analytics;

[RequireComponent(typeof(GlobalData))]
public class UserPropertiesTracker : MonoBehaviour {
    /// <summary>
    /// Each constant serves both as the PlayerPrefs key for the cached total and as the lookup key
    /// into keyMap.
    /// </summary>
    private const string LEVEL_KEY = "properties_level_key";
    private const string INTERSTITIAL_COUNT_KEY = "properties_interstitial_key";
    private const string REWARD_VIDEO_COUNT_KEY = "properties_reward_video_key";
    private const string SUBSCRIPTION_LTV_KEY = "properties_subscription_key";
    private const string SESSION_COUNT_KEY = "properties_session_key";
    private const string SONGSTART_COUNT_KEY = "properties_song_start_key";
    private const string SONGEND_COUNT_KEY = "properties_song_end_key";
    private const string SONGBUY_COUNT_KEY = "properties_song_buy_key";
    private const string TOTALTIME_KEY = "properties_totaltime_key";
    private const string TIMESP_KEY = "properties_time_sp_key";
    private const string UID_KEY = "properties_google_ads_id_key";


    /// <summary>
    /// Sum of the amounts passed to AddPlayTimePass since the last AddSongStart reset it.
    /// </summary>
    private float playTimePassed;
    private Dictionary<string, string> keyMap = new Dictionary<string, string>();

    /// <summary>
    /// A stamp with zero ticks means nothing has been recorded yet, and the two GetDiff methods
    /// check for exactly that.
    /// </summary>
    private DateTime curTotalTime = new DateTime(0);
    private DateTime curPlayTime = new DateTime(0);

    private static UserPropertiesTracker instance = null;

    public static UserPropertiesTracker Instance {
        get {
            if (instance == null)
                Debug.LogError("InterstitialManager instance is null, is this an error?");
            return instance;
        }
    }

    private void Awake() {
        if (instance == null) {
            instance = this;
            instance.Initialize();
        }
        else if (this != instance)
            Destroy(this);
    }

    private void Initialize() {
        keyMap[LEVEL_KEY] = "lvl";
        keyMap[INTERSTITIAL_COUNT_KEY] = "FAd";
        keyMap[REWARD_VIDEO_COUNT_KEY] = "RAd";
        keyMap[SUBSCRIPTION_LTV_KEY] = "IAPLTV";
        keyMap[SESSION_COUNT_KEY] = "Session";
        keyMap[SONGSTART_COUNT_KEY] = "Songstart";
        keyMap[SONGEND_COUNT_KEY] = "Songend";
        keyMap[SONGBUY_COUNT_KEY] = "SongBuy";
        keyMap[TOTALTIME_KEY] = "TotalTime";
        keyMap[TIMESP_KEY] = "TimeSP";
        keyMap[UID_KEY] = "UID";
    }

    /// <summary>
    /// Returns false and logs the error for a key that is not in keyMap. A null value throws at the
    /// ToString call in the log line.
    /// </summary>
    private bool SetProperty(string key, object value) {
        if (!keyMap.ContainsKey(key)) {
            Debug.LogError(name + " you are not init for this key, and it not be tracked!");
            return false;
        }

        Development.Log("UserPropertiesTracker [" + key + "] : " + value.ToString());

        // Firebase receives the short name and the value as text, so SetLevel(7) sends "lvl" =
        // "7".
        FirebaseAnalytics.SetUserProperty(keyMap[key], value.ToString());

        return true;
    }

    private int GetCachedInt(string key) {
        // A key that was never saved reads as 0, so the first increment reports 1.
        return PlayerPrefs.GetInt(key, 0);
    }

    private float GetCachedFloat(string key) {
        return PlayerPrefs.GetFloat(key, 0f);
    }

    private void CacheInt(string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }

    private void CacheFloat(string key, float value) {
        PlayerPrefs.SetFloat(key, value);
    }

    private void CacheString(string key, string value) {
        PlayerPrefs.SetString(key, value);
    }


    /// <summary>
    /// The first call only stamps the current time and returns 0. Each later call returns the
    /// seconds since the previous stamp and restamps, so stamps at 10:00:00 and 10:00:30 give 30.
    /// </summary>
    private double GetDiffTotalDateTime() {
        if (curTotalTime.Ticks == 0) {
            curTotalTime = DateTime.Now;
            return 0;
        }
        var now = DateTime.Now;
        TimeSpan difference = now - curTotalTime;
        curTotalTime = now;
        return difference.TotalSeconds;
    }

    /// <summary>
    /// Works the same way as GetDiffTotalDateTime, but on the song-level stamp that AddSongStart
    /// resets.
    /// </summary>
    private double GetDiffPlayDateTime() {
        if (curPlayTime.Ticks == 0) {
            curPlayTime = DateTime.Now;
            return 0;
        }

        var now = DateTime.Now;
        TimeSpan difference = now - curPlayTime;
        curPlayTime = now;
        return difference.TotalSeconds;
    }

    /// <summary>
    /// Pausing adds the time since the last stamp. Resuming restamps without adding anything, so
    /// time in the background is not counted: play 120 s, pause, wait an hour, resume, and only 120
    /// s is added.
    /// </summary>
    private void OnApplicationPause(bool isPause) {
        if (isPause) {
            UpdateTotalPlayTime();
        }
        else {
            curTotalTime = DateTime.Now;
        }
    }

    private void OnApplicationQuit() {
        UpdateTotalPlayTime();
    }

    public void AddPlayTimePass(float time) {
        playTimePassed += time;
    }

    /// <summary>
    /// The level is only sent to Firebase and is not cached, so nothing accumulates.
    /// </summary>
    public void SetLevel(int level) {
        SetProperty(LEVEL_KEY, level);
    }

    public void AddInterstitialCount() {
        var currentCount = GetCachedInt(INTERSTITIAL_COUNT_KEY);
        currentCount++;

        SetProperty(INTERSTITIAL_COUNT_KEY, currentCount);

        CacheInt(INTERSTITIAL_COUNT_KEY, currentCount);
    }

    public void AddRewardVideoCount() {
        var currentCount = GetCachedInt(REWARD_VIDEO_COUNT_KEY);
        currentCount++;

        SetProperty(REWARD_VIDEO_COUNT_KEY, currentCount);

        CacheInt(REWARD_VIDEO_COUNT_KEY, currentCount);
    }

    /// <summary>
    /// Values add up across calls: a cached 5 plus 10 sends "15" and stores 15. The cache is
    /// written even if SetProperty returns false.
    /// </summary>
    public void AddSubscriptionValue(float value) {
        var curValue = GetCachedFloat(SUBSCRIPTION_LTV_KEY);
        curValue += value;

        SetProperty(SUBSCRIPTION_LTV_KEY, curValue);

        CacheFloat(SUBSCRIPTION_LTV_KEY, curValue);
    }

    public void AddSubscriptionValue(string value) {
        // The price is read with a dot decimal whatever the device locale; float.Parse throws
        // FormatException on text it cannot read.
        AddSubscriptionValue(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
    }

    public void AddSessionCount() {
        var count = GetCachedInt(SESSION_COUNT_KEY);
        count++;

        SetProperty(SESSION_COUNT_KEY, count);

        CacheInt(SESSION_COUNT_KEY, count);
    }

    public void AddSongStart() {
        var count = GetCachedInt(SONGSTART_COUNT_KEY);
        count++;

        SetProperty(SONGSTART_COUNT_KEY, count);

        CacheInt(SONGSTART_COUNT_KEY, count);

        // Restamping here and clearing the sum means the next AddSongEnd adds only this song's
        // time to TimeSP.
        curPlayTime = DateTime.Now;
        playTimePassed = 0;
    }

    public void AddSongEnd() {
        var count = GetCachedInt(SONGEND_COUNT_KEY);
        count++;

        SetProperty(SONGEND_COUNT_KEY, count);

        CacheInt(SONGEND_COUNT_KEY, count);

        // Adds the current playTimePassed to the TimeSP total. The sum is not cleared here, only
        // by AddSongStart.
        UpdateTotalTimeSP();
    }

    public void UpdateTotalPlayTime() {
        // GetDiffTotalDateTime gives a double number of seconds, which is narrowed to float for
        // PlayerPrefs.
        AddTotalPlayTime((float) GetDiffTotalDateTime());
    }

    public void AddTotalPlayTime(float value) {
        var cur = GetCachedFloat(TOTALTIME_KEY);
        cur += value;

        SetProperty(TOTALTIME_KEY, cur);

        CacheFloat(TOTALTIME_KEY, cur);
    }

    public void UpdateTotalTimeSP() {
        AddTimeSP(playTimePassed);
    }

    public void AddTimeSP(float value) {
        var cur = GetCachedFloat(TIMESP_KEY);
        cur += value;

        SetProperty(TIMESP_KEY, cur);

        CacheFloat(TIMESP_KEY, cur);
    }

    /// <summary>
    /// The id is sent to Firebase but never cached.
    /// </summary>
    public void SetUID(string value) {
        SetProperty(UID_KEY, value);
    }
}
