/*
 * Loads the in-app purchase configuration through the shared loading flow, stores the parsed data
 * in ConfigManager and tracks its version in PlayerPrefs under Pref_Index_Iap.
 */
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigIap : LoadConfigBase
{
    public LoadConfigIap()
	{
        resourceFile = "Configs/ConfigIapData";
        persistentFile = "cR2sLoHnjs4";
    }

    /// <summary>
    /// Succeeds when the parse leaves a non-null result through the ref parameter; that result then
    /// replaces ConfigManager's IAP config.
    /// </summary>
    protected override bool LoadToConfigData(string data)
    {
        ConfigIAPData result = new ConfigIAPData();
        Singleton<ConfigManager>.instance.LoadDataConfigFromString<ConfigIAPData>(ref result, data);
        if (result != null)
        {
            Singleton<ConfigManager>.instance.ConfigIAPData = result;
            return true;
        }
        return false;
    }

    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_Iap", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_iap_version);
    }

    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_Iap", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_iap_version);
    }

    /// <summary>
    /// ConfigGameVersion must already be loaded, since this check and both caching hooks read
    /// version_iap_version. A missing pref reads -1, so for example a cached -1 or 3 against a
    /// current 4 gives true. When the versions match, a missing or empty record list still asks for
    /// a download.
    /// </summary>
    public override bool CheckNeedDownload()
    {
        int cachedVersion = PlayerPrefs.GetInt("Pref_Index_Iap", -1);
        if (cachedVersion != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_iap_version)
        {
            return true;
        }
        if (Singleton<ConfigManager>.Instance.ConfigIAPData == null || Singleton<ConfigManager>.Instance.ConfigIAPData.records.Count<1)
        {
            return true;
        }
        return false;
    }
}
