using System;

/// <summary>
/// Service settings read with JsonUtility: the AppsFlyer switch and key, the ironSource key and
/// whether analytics events are printed.
/// </summary>
[Serializable]
public class ConfigGameSetting
{
    public bool APPFLYER_ENABLE;
    public string APPFLYER_ANDROID_DEV_KEY;
    public string IRONSRC_ANDROID_KEY;
    public bool ENABLE_LOG_ANALYTICS;
}
