/*
 * Loads the game version config, whose numbers the other loaders compare with their cached pref
 * values, and the game setting config; both are parsed with JsonUtility. The version loader uses
 * an 8 second download timeout, keeps the base check that never asks for a download, and records
 * no pref. The game setting loader tracks Pref_Index_GameSetting against version_game_config.
 */
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigVersion : LoadConfigBase
{
    public LoadConfigVersion()
    {
        resourceFile = "Configs/ConfigGameVersion";
        persistentFile = "c99sVeHUSa7";
        timeoutDownload = 8f;
    }

    /// <summary>
    /// A non-null result replaces ConfigGameVersion, which every other loader reads when checking
    /// or caching its version.
    /// </summary>
    protected override bool LoadToConfigData(string data)
    {
        ConfigGameVersion result = JsonUtility.FromJson<ConfigGameVersion>(data);
        if (result != null) {
            Singleton<ConfigManager>.Instance.ConfigGameVersion = result;
            return true;
        }
        return false;
    }
}

public class LoadConfigGameSetting : LoadConfigBase
{
    public LoadConfigGameSetting()
    {
        resourceFile = "Configs/ConfigGameSetting";
        persistentFile = "c65sGa76CCa4";
    }

    protected override bool LoadToConfigData(string data)
    {
        ConfigGameSetting result = JsonUtility.FromJson<ConfigGameSetting>(data);
        if (result != null) {
            Singleton<ConfigManager>.Instance.ConfigGameSetting = result;
            return true;
        }
        return false;
    }

    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_GameSetting", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_game_config);
    }

    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_GameSetting", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_game_config);
    }

    /// <summary>
    /// Asks for a download when the cached number, -1 if absent, differs from version_game_config,
    /// or when no setting object is loaded; there is no record count to check here.
    /// </summary>
    public override bool CheckNeedDownload()
    {
        int gameSettingVersion = PlayerPrefs.GetInt("Pref_Index_GameSetting", -1);
        if (gameSettingVersion != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_game_config)
        {
            return true;
        }
        if (Singleton<ConfigManager>.Instance.ConfigGameSetting == null)
        {
            return true;
        }
        return false;
    }
}
