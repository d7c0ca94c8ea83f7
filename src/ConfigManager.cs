using System;
using System.Reflection;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Holds every config table. The LoadConfig* loaders fill the downloadable ones; the knife levels
/// and the latency table are read from Resources/Configs on first use.
/// </summary>
public class ConfigManager : Singleton<ConfigManager>
{
    private KHConfigDifficultyData khConfigDifficulty;
    private ConfigLatency configLatency;

    public ConfigGameVersion ConfigGameVersion { get; set; }
    public ConfigGameSetting ConfigGameSetting { get; set; }
    public ConfigSongData ConfigSong { get; private set; }
    public ConfigIAPData ConfigIAPData { get; set; }
    public ConfigUserLevel ConfigLevel { get; set; }
    public ConfigLocalization ConfigLocalization { get; set; }

    public KHConfigDifficultyData KHConfigDifficulty
    {
        get
        {
            if (khConfigDifficulty == null)
            {
                khConfigDifficulty = new KHConfigDifficultyData();
                khConfigDifficulty.LoadFromResources();
            }
            return khConfigDifficulty;
        }
    }

    public ConfigLatency ConfigLatency
    {
        get
        {
            if (configLatency == null)
            {
                configLatency = new ConfigLatency();
                configLatency.LoadFromResources();
            }
            return configLatency;
        }
    }

    /// <summary>
    /// ConfigSong becomes the parsed song table, or null when the text does not parse.
    /// </summary>
    public void InitSongDataFromString(string data)
    {
        ConfigSongData songData = new ConfigSongData();
        LoadDataConfigFromString(ref songData, data);
        ConfigSong = songData;
    }

    /// <summary>
    /// Parses data into a new table of type T (a GConfigDataTable) and sets result to it, or to
    /// null when the text does not parse.
    /// </summary>
    public void LoadDataConfigFromString<T>(ref T result, string data) where T : class, new()
    {
        try
        {
            T table = new T();
            typeof(T).GetMethod("LoadFromString").Invoke(table, new object[] { data });
            result = table;
        }
        catch (Exception e)
        {
            Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            Debug.LogError("ConfigManager->LoadDataConfigFromString " + typeof(T).Name + ": " + cause.Message);
            result = null;
        }
    }
}
