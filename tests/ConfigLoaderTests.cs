/*
 * Drives the version, setting, song, localization, level and IAP config loaders through three
 * sources: the bundled tables read offline, the writable cache read online, and a download from a
 * URL. An online load writes the table to the cache in encoded form from another thread, so
 * WaitForCache polls until the decoded cache holds an expected string. Downloads report through a
 * callback, and Download turns that into a return value by stepping the engine until the callback
 * fires. The Pref_Index_SongData key stays unset whenever nothing was cached, whether offline or
 * after a failed download.
 */
using System.IO;
using Evvezo.Utils;
using UnityEngine;
using Xunit;

/// <summary>
/// The LoadConfig* loaders over the bundled config, the encoded cache and downloads.
/// </summary>
public class ConfigLoaderTests
{
    /// <summary>
    /// File name of the song cache under the writable path; the tests read and overwrite this file
    /// directly.
    /// </summary>
    const string SongCacheName = "c591ss1aFa26";

    /// <summary>
    /// A one-row song table in the tab-separated layout the loader parses, with a header line of
    /// column names first. Its name, Cached Song, is the marker the tests look for after decoding.
    /// </summary>
    const string OneSong = "id\tsongVersion\tsongName\tsinger\tisLocalSong\tmp3Link\tcontentLink\n" +
        "7\t2\tCached Song\tSomeone\tfalse\thttps://media.example/songs/a.mp3\thttps://media.example/songs/a.bin\n";

    static LoadingConfigStatus? Download(LoadConfigBase loader, string url)
    {
        // Stays null until the loader reports. After 60 seconds RunUntil gives up, so a loader
        // that never calls back returns null and fails the caller's Assert.Equal.
        LoadingConfigStatus? result = null;
        loader.LoadFromInternet(url, status => result = status, null);
        EngineHost.RunUntil(() => result != null, 60f);
        return result;
    }

    static void WaitForCache(string path, string decodedPart)
    {
        Assert.True(EngineHost.RunUntil(() => TestWorld.CacheHolds(path, decodedPart), 10f));
    }

    [Fact]
    public void LoadFromLocal_Offline_ReadsBundledConfigAndCachesNothing()
    {
        TestWorld.Reset();
        LoadConfigBase[] loaders = { new LoadConfigVersion(), new LoadConfigGameSetting(), new LoadConfigSongData(),
            new LoadConfigLocalization(), new LoadConfigLevel(), new LoadConfigIap() };
        foreach (LoadConfigBase loader in loaders)
        {
            loader.LoadFromLocal(false);
        }
        ConfigManager config = ConfigManager.Instance;
        // The expected values come from the bundled tables: song data version 1, five level
        // records and a single non-consumable product.
        Assert.Equal(1, config.ConfigGameVersion.version_song_data);
        Assert.True(config.ConfigGameSetting.APPFLYER_ENABLE);
        Assert.Contains(config.ConfigSong.records, song => song.isLocalSong);
        Assert.Contains(config.ConfigSong.records, song => !song.isLocalSong && song.mp3Link.StartsWith("https://media.example/"));
        Assert.Equal("No connection.\nPlease try again.", 3.ToLocalizedText());
        Assert.Equal(5, config.ConfigLevel.records.Count);
        Assert.Equal(new[] { "remove_ads" }, config.ConfigIAPData.nonConsumableProductIDs);
        // Offline the bundle is not cached, so no version is recorded either.
        Assert.Equal(-1, PlayerPrefs.GetInt("Pref_Index_SongData", -1));
    }

    [Fact]
    public void LoadFromLocal_Online_ReadsEncodedCacheAndFallsBackWhenItCannotBeParsed()
    {
        TestWorld.Reset();
        new LoadConfigVersion().LoadFromLocal(false);
        LoadConfigSongData loader = new LoadConfigSongData();
        string cache = FileUtilities.GetWritablePath(SongCacheName);

        // First online start: no cache, so the bundled table is used and written encoded.
        loader.LoadFromLocal(true);
        WaitForCache(cache, "First Light");
        // The decoded cache holds First Light, but the raw file must not hold it as plain text,
        // which shows that the cache is written encoded.
        Assert.DoesNotContain("First Light", File.ReadAllText(cache));

        // Plain text saved this way still decodes to Cached Song, so SaveFileInOtherThread stores
        // files in the same encoded form the loader reads.
        GameGlobalServices.Instance.SaveFileInOtherThread(OneSong, cache);
        WaitForCache(cache, "Cached Song");
        loader.LoadFromLocal(true);
        // The cached table replaces the bundled one completely, leaving one record and not the
        // bundle's three plus one.
        Assert.Equal("Cached Song", Assert.Single(ConfigManager.Instance.ConfigSong.records).songName);

        // Not Base64, then Base64 of text that is not a song table: both fall back to the bundle.
        string[] broken = { "%% not encoded %%", System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("header\nnot\ta\tsong\n")) };
        foreach (string content in broken)
        {
            File.WriteAllText(cache, content);
            loader.LoadFromLocal(true);
            // Three is the bundled song count. Each fallback also rewrites the cache from the
            // bundle, which the wait for First Light confirms.
            Assert.Equal(3, ConfigManager.Instance.ConfigSong.count);
            WaitForCache(cache, "First Light");
        }
    }

    [Fact]
    public void CheckNeedDownload_TrueForChangedVersionAndFalseOnceCached()
    {
        string folder = TestWorld.Reset();
        // Loading online caches the bundled song table and records its version, so no download is
        // needed at first.
        new LoadConfigVersion().LoadFromLocal(true);
        LoadConfigSongData loader = new LoadConfigSongData();
        loader.LoadFromLocal(true);
        Assert.False(loader.CheckNeedDownload());

        // A configured version above the recorded one makes a download necessary.
        ConfigManager.Instance.ConfigGameVersion.version_song_data = 2;
        Assert.True(loader.CheckNeedDownload());

        string table = Path.Combine(folder, "songs.txt");
        File.WriteAllText(table, OneSong);
        // The URL here is a local file path, and the loader reads it like a remote table.
        Assert.Equal(LoadingConfigStatus.DONE, Download(loader, table));
        Assert.False(loader.CheckNeedDownload());
        WaitForCache(FileUtilities.GetWritablePath(SongCacheName), "Cached Song");
    }

    [Theory]
    [InlineData("not a table")]
    [InlineData("no network")]
    public void LoadFromInternet_ReportsFailedAndKeepsNothing(string failure)
    {
        string folder = TestWorld.Reset();
        new LoadConfigVersion().LoadFromLocal(false);
        LoadConfigSongData loader = new LoadConfigSongData();
        string table = Path.Combine(folder, "songs.txt");
        // There are two ways to fail: content that is not a song table, or a valid table while
        // Application reports no network. Both must end in Failed.
        File.WriteAllText(table, failure == "not a table" ? "header\nnot\ta\tsong\n" : OneSong);
        if (failure == "no network")
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }
        Assert.Equal(LoadingConfigStatus.Failed, Download(loader, table));
        // A failed download records no version, so the next check still asks for a download.
        Assert.True(loader.CheckNeedDownload());
        Assert.Equal(-1, PlayerPrefs.GetInt("Pref_Index_SongData", -1));
    }
}
