/*
 * Loads the song data configuration through the shared loading flow. ConfigManager parses the text
 * into ConfigSong itself, and the version is tracked in PlayerPrefs under Pref_Index_SongData.
 */
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigSongData : LoadConfigBase
{
    public LoadConfigSongData()
	{
        resourceFile = "Configs/ConfigSongData";
        persistentFile = "c591ss1aFa26";
    }

    /// <summary>
    /// ConfigManager parses the text into ConfigSong itself, so success is judged afterwards:
    /// ConfigSong must exist and its count must be above 0.
    /// </summary>
    protected override bool LoadToConfigData(string data)
    {
        Singleton<ConfigManager>.instance.InitSongDataFromString(data);
        if (Singleton<ConfigManager>.instance.ConfigSong != null && Singleton<ConfigManager>.instance.ConfigSong.count>0)
        {
            return true;
        }
        return false;
    }

    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_SongData", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_song_data);
    }

    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_SongData", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_song_data);
    }

    /// <summary>
    /// Uses version_song_data from the already loaded version config, with -1 when no pref exists.
    /// Matching versions still ask for a download when ConfigSong is missing or has no records.
    /// </summary>
    public override bool CheckNeedDownload()
    {
        int cachedVersion = PlayerPrefs.GetInt("Pref_Index_SongData", -1);
        if (cachedVersion != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_song_data)
        {
            return true;
        }
        if (Singleton<ConfigManager>.Instance.ConfigSong == null || Singleton<ConfigManager>.Instance.ConfigSong.records.Count < 1)
        {
            return true;
        }
        return false;
    }
}
