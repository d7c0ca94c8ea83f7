/*
 * Loads the localization configuration through the shared loading flow, keeps it in
 * ConfigManager.ConfigLocalization and tracks its version in PlayerPrefs under
 * Pref_Index_Localization.
 */
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigLocalization : LoadConfigBase
{
    public LoadConfigLocalization()
    {
        resourceFile = "Configs/ConfigLocalization";
        persistentFile = "cR3sLoHuCzb6";
    }

    /// <summary>
    /// Succeeds when the parse leaves a non-null result through the ref parameter; that result
    /// replaces the current localization data.
    /// </summary>
    protected override bool LoadToConfigData(string data)
    {
        ConfigLocalization result = new ConfigLocalization();
        Singleton<ConfigManager>.instance.LoadDataConfigFromString<ConfigLocalization>(ref result,data);
        if (result != null)
        {
            Singleton<ConfigManager>.instance.ConfigLocalization = result;
            return true;
        }
        return false;
    }

    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_Localization", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_localization);
    }

    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_Localization", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_localization);
    }

    /// <summary>
    /// Compares the cached number, -1 when absent, with version_localization from the already
    /// loaded version config; for example, cached 1 against current 1 does not ask for a download,
    /// while cached -1 against current 1 does. Matching versions still ask when the record list is
    /// missing or empty.
    /// </summary>
    public override bool CheckNeedDownload()
    {
        int cachedVersion = PlayerPrefs.GetInt("Pref_Index_Localization", -1);
        if (cachedVersion != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_localization)
        {
            return true;
        }
        if (Singleton<ConfigManager>.Instance.ConfigLocalization == null || Singleton<ConfigManager>.Instance.ConfigLocalization.records.Count < 1)
        {
            return true;
        }
        return false;
    }
}
