using System;
using System.Globalization;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Time-limited purchases: a purchase leaves its expiry (UTC, ISO 8601) under EXPIRY_KEY; this
/// only checks it.
/// </summary>
public class IapCountDown : Singleton<IapCountDown>
{
    public const string EXPIRY_KEY = "iap_countdown_expiry";

    /// <summary>
    /// Logs the time left, or removes an expired key.
    /// </summary>
    public void CheckTimeCoutDown()
    {
        string value = PlayerPrefs.GetString(EXPIRY_KEY, string.Empty);
        DateTime expiry;
        if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out expiry))
        {
            Debug.Log("IapCountDown: no running purchase time");
            return;
        }
        TimeSpan left = expiry - DateTime.UtcNow;
        if (left <= TimeSpan.Zero)
        {
            PlayerPrefs.DeleteKey(EXPIRY_KEY);
            Debug.Log("IapCountDown: purchase time ended at " + value);
            return;
        }
        Debug.Log("IapCountDown: purchase time left " + (int)left.TotalSeconds + " s");
    }
}
