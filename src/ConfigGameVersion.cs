using System;

/// <summary>
/// Version table read with JsonUtility. Each loader compares its version_* with the one it cached
/// in PlayerPrefs and downloads its table from the matching link_* when they differ.
/// </summary>
[Serializable]
public class ConfigGameVersion
{
    public int version_game_config;
    public int version_song_data;
    public int version_user_level;
    public int version_localization;
    public int version_iap_version;
    public string link_game_config;
    public string link_song_data;
    public string link_user_level;
    public string link_game_localization;
    public string link_iap_data;
}
