using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The knife program's online start-up against a copy of stubs/server: the download chain, the encoded
/// cache, the retry screen and Retry, the cache of an older app version.
/// </summary>
public class OnlineConfigTests
{
    /// <summary>
    /// The tables in the order of the chain: served file, cache file, PlayerPrefs key of its version.
    /// </summary>
    static readonly string[][] Tables =
    {
        new[] { "ConfigGameSetting.json", "c65sGa76CCa4", "Pref_Index_GameSetting" },
        new[] { "ConfigSongData.txt", "c591ss1aFa26", "Pref_Index_SongData" },
        new[] { "ConfigUserLevel.txt", "c652leHJ6a3", "Pref_Index_UserLevel" },
        new[] { "ConfigLocalization.txt", "cR3sLoHuCzb6", "Pref_Index_Localization" },
        new[] { "ConfigIapData.txt", "cR2sLoHnjs4", "Pref_Index_Iap" },
    };

    static bool Opened()
    {
        return UnityEngine.Object.FindObjectOfType(typeof(KHUIController)) != null;
    }

    [Fact]
    public void OnlineStartDownloadsEachChangedTableInChainOrderCachesItEncodedAndTheNextStartReadsTheCache()
    {
        using (ConfigServer server = new ConfigServer())
        {
            string data = TestWorld.Reset();
            KnifeGame.Start(data, ConfigServer.VersionLink);
            Assert.Equal(new[] { "version.json" }.Concat(Tables.Select(t => t[0])), server.Take());
            foreach (string[] table in Tables)
            {
                Assert.True(EngineHost.RunUntil(() => TestWorld.CacheHolds(Path.Combine(data, table[1]), File.ReadAllText(server.PathOf(table[0]))), 2f), table[0]);
                Assert.Equal(2, PlayerPrefs.GetInt(table[2]));
            }
            Assert.Equal("Loading the latest config...", 1.ToLocalizedText());

            // A new run, same versions: only the version file; the tables come from the cache.
            TestWorld.Reset();
            KnifeGame.Start(data, ConfigServer.VersionLink);
            Assert.Equal(new[] { "version.json" }, server.Take());
            Assert.Equal("Loading the latest config...", 1.ToLocalizedText());
            Assert.Equal(6, ConfigManager.Instance.ConfigLevel.records.Count);

            // One table's version raised on the server: only that table is downloaded again.
            string version = server.PathOf("version.json");
            File.WriteAllText(version, File.ReadAllText(version).Replace("\"version_localization\": 2", "\"version_localization\": 3"));
            File.WriteAllText(server.PathOf("ConfigLocalization.txt"), "id\ttext\n1\tLoading v3\n");
            TestWorld.Reset();
            KnifeGame.Start(data, ConfigServer.VersionLink);
            Assert.Equal(new[] { "version.json", "ConfigLocalization.txt" }, server.Take());
            Assert.Equal("Loading v3", 1.ToLocalizedText());
            Assert.Equal(3, PlayerPrefs.GetInt("Pref_Index_Localization"));
        }
    }

    /// <summary>
    /// Waits for the retry screen (the overlay's Loading hidden without effect), sees that nothing goes on for
    /// 2 s, and returns the files asked for.
    /// </summary>
    static string[] RetryScreen(ConfigServer server)
    {
        Assert.True(EngineHost.RunUntil(() => EngineHost.Find("Transition/Loading") is GameObject l && !l.activeSelf, 10f));
        Assert.Equal("HideWithoutEffect", EngineHost.Find("Transition").GetComponent<Animator>().triggers.Last());
        EngineHost.Run(2f);
        Assert.False(Opened());
        return server.Take();
    }

    /// <summary>
    /// Clicks Retry (beneath the overlay), which shows the overlay again.
    /// </summary>
    static void ClickRetry()
    {
        List<string> triggers = EngineHost.Find("Transition").GetComponent<Animator>().triggers;
        int shown = triggers.Count(t => t == "ShowWithoutEffect");
        new Commands(TextWriter.Null).Run("click SplashScene/RetryButton");
        Assert.Equal(shown + 1, triggers.Count(t => t == "ShowWithoutEffect"));
    }

    [Fact]
    public void AFailedStepShowsTheRetryScreenAndRetryResumesAtThatStep()
    {
        using (ConfigServer server = new ConfigServer())
        {
            // Two steps fail: the game setting and the user levels are missing.
            TestWorld.Reset();
            string setting = server.PathOf("ConfigGameSetting.json"), levels = server.PathOf("ConfigUserLevel.txt");
            File.Move(setting, setting + ".away");
            File.Move(levels, levels + ".away");
            KnifeScenes.Register(ConfigServer.VersionLink);
            SceneManager.LoadScene("Splash");
            Assert.Equal(new[] { "version.json", "ConfigGameSetting.json" }, RetryScreen(server));

            File.Move(setting + ".away", setting);
            ClickRetry();
            Assert.Equal(new[] { "ConfigGameSetting.json", "ConfigSongData.txt", "ConfigUserLevel.txt" }, RetryScreen(server));

            File.Move(levels + ".away", levels);
            ClickRetry();
            Assert.True(EngineHost.RunUntil(Opened, 10f));
            Assert.Equal(new[] { "ConfigUserLevel.txt", "ConfigLocalization.txt", "ConfigIapData.txt" }, server.Take());
            Assert.Equal(2, PlayerPrefs.GetInt("Pref_Index_UserLevel"));
        }
    }

    [Fact]
    public void ACacheWrittenByAnOlderAppVersionIsClearedBeforeItIsRead()
    {
        using (ConfigServer server = new ConfigServer())
        {
            // The older build's localization, recorded at the server's version: kept, it would never be replaced.
            string data = TestWorld.Reset();
            File.WriteAllText(Path.Combine(data, Tables[3][1]), Convert.ToBase64String(Encoding.UTF8.GetBytes("id\ttext\n1\tOld build\n")));
            PlayerPrefs.SetInt("Pref_Index_Localization", 2);
            PlayerPrefs.SetString("Pref_Cache_Version", "0.9.0");

            KnifeGame.Start(data, ConfigServer.VersionLink);
            Assert.Contains("ConfigLocalization.txt", server.Take());
            Assert.Equal("Loading the latest config...", 1.ToLocalizedText());
            Assert.Equal(Application.version, PlayerPrefs.GetString("Pref_Cache_Version", null));
        }
    }
}
