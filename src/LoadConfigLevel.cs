/*
 * Loads the user level configuration through the shared loading flow, keeps it in
 * ConfigManager.ConfigLevel and tracks its version in PlayerPrefs under Pref_Index_UserLevel.
 */
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigLevel : LoadConfigBase
{
    public LoadConfigLevel()
	{
        resourceFile = "Configs/ConfigUserLevel";
        persistentFile = "c652leHJ6a3";
    }

    /// <summary>
    /// Returns true when the parse leaves a non-null result through the ref parameter, which then
    /// becomes ConfigManager's level config.
    /// </summary>
    protected override bool LoadToConfigData(string data)
    {
        ConfigUserLevel result = new ConfigUserLevel();
        Singleton<ConfigManager>.instance.LoadDataConfigFromString<ConfigUserLevel>(ref result, data);
        if (result != null)
        {
            Singleton<ConfigManager>.instance.ConfigLevel = result;
            return true;
        }
        return false;
    }

    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_UserLevel", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_user_level);
    }

    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_UserLevel", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_user_level);
    }

    /// <summary>
    /// Reads version_user_level, so the version config must be loaded first. A missing pref reads
    /// -1; for example, cached 2 against current 5 asks for a download. Matching versions still ask
    /// when no level records are loaded.
    /// </summary>
    public override bool CheckNeedDownload()
    {
        int cachedVersion = PlayerPrefs.GetInt("Pref_Index_UserLevel", -1);
        if (cachedVersion != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_user_level)
        {
            return true;
        }
        if (Singleton<ConfigManager>.Instance.ConfigLevel == null || Singleton<ConfigManager>.Instance.ConfigLevel.records.Count<1)
        {
            return true;
        }
        return false;
    }
}
