/*
 * Opens the sample scenes through SampleScenes and drives them with Commands, the same text
 * commands a player script uses. What the scenes log is then read back from captured console
 * output. The constructor sends Console.Out to the log for the whole test, Commands writes to the
 * same log, and Dispose restores the console. Open resets the world, registers the scenes with the
 * given arguments and loads one, so every test starts from a clean state. The last two tests check
 * how FileDataInfo parses plugin replies and how AmaNativeAudio behaves before a load.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Evvezo.NativeAudioBySP;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The samples program's sample screens opened with its scene builders and driven with
/// the player's commands; what the scripts log is read back. Plus the native audio rules they rest on.
/// </summary>
public class SampleScreenTests : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly Commands commands;

    public SampleScreenTests()
    {
        Console.SetOut(log);
        commands = new Commands(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>
    /// Reset comes first so that PlayerPrefs, files and objects from an earlier test cannot leak
    /// into the scene.
    /// </summary>
    void Open(string scene, params string[] args)
    {
        TestWorld.Reset();
        SampleScenes.Register(args);
        Run("scene " + scene);
    }

    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            commands.Run(line);
        }
    }

    /// <summary>
    /// Polls the log for up to 5 seconds, because scripts log in later frames or after downloads
    /// finish.
    /// </summary>
    bool Logged(string text)
    {
        return EngineHost.RunUntil(() => log.ToString().Contains(text), 5f);
    }

    [Fact]
    public void NativeAudioLoadsPlaysPausesSeeksDownloadsOnceAndRecords()
    {
        // The server answers the song URL from a local folder and records each fetched file. Take
        // returns those names and empties the record, as the second, empty Take shows.
        using (ConfigServer server = new ConfigServer("song", "https://media.example/song"))
        {
            Open("NativeAudioSamples");
            const string ui = "NativeAudioSamples/", group = ui + "GroupUIControl/";
            Text info = EngineHost.Find(ui + "TextInfo").GetComponent<Text>();
            AmaNativeAudio audio = Singleton<AmaNativeAudio>.Instance;
            // A short wait lets the scene start before the button is pressed.
            Run("wait 0.1", "click " + ui + "LoadAssetButton");
            Assert.Equal("Load_Success", info.text);
            Assert.True(EngineHost.Find(ui + "GroupUIControl").activeSelf);
            // Loading also loads 16 pad sounds, and each logs one line.
            Assert.Equal(16, Regex.Matches(log.ToString(), "Load Pad Native Audio:").Count);
            // Clip length is in seconds and is compared to two decimal places.
            Assert.Equal(15.012f, audio.GetClipLength(), 2);

            Run("click " + group + "PlayButton", "wait 0.5");
            Assert.InRange(audio.GetCurrentTimeInClip(), 0.4f, 2f);
            Run("click " + group + "PauseButton");
            float paused = audio.GetCurrentTimeInClip();
            Run("wait 0.3");
            // While paused, the position does not move across 0.3 seconds.
            Assert.Equal(paused, audio.GetCurrentTimeInClip());
            Run("click " + group + "Seek10Button");
            Assert.InRange(audio.GetCurrentTimeInClip(), 10f, 10.5f);

            Run("click " + ui + "LoadInternetButton");
            Assert.True(EngineHost.RunUntil(() => info.text == "Load_Success", 5f));
            // The first internet load fetches one file and replaces the loaded clip. The second is
            // served from the downloaded copy with no new request.
            Assert.Equal(new[] { "BurnInMe.mp3" }, server.Take());
            Assert.Equal(11.988f, audio.GetClipLength(), 2);
            Run("click " + ui + "LoadInternetButton");
            Assert.Equal("Load_Success", info.text);
            Assert.Empty(server.Take());

            Run("click " + ui + "InitRecordButton", "click " + ui + "StartRecordButton", "wait 0.2", "click " + ui + "StopRecordButton");
            FileInfo saved = new FileInfo(Path.Combine(Application.persistentDataPath, "Music", "temp.wav"));
            long first = saved.Length;
            // A WAV file longer than its 44-byte header holds recorded samples.
            Assert.True(first > 44);
            // A second, longer recording replaces the first.
            Run("click " + ui + "StartRecordButton", "wait 0.4", "click " + ui + "StopRecordButton");
            // FileInfo keeps the length it first read, so Refresh is needed to see the second
            // recording.
            saved.Refresh();
            Assert.True(saved.Length > first);
        }
    }

    [Fact]
    public void ContentToolLogsTheCatalogueNewestFirstAndAnErrorWhenNothingAnswers()
    {
        using (new ConfigServer("content", "https://content.example/api"))
        {
            Open("ContentTool");
            Assert.True(Logged("Content Song 3:"));
            // Takes each song name after "Content Song n:" up to the next comma, in log order,
            // which is newest first.
            string[] songs = Regex.Matches(log.ToString(), @"Content Song \d:([^,]*)").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "Burn In Me", "Accessories", "Night Drive" }, songs);

            // The content URL is mapped to a local port where nothing answers, so the catalogue
            // download fails and the scene logs the error.
            Environment.SetEnvironmentVariable("STUB_URL_MAP", "https://content.example/api=http://127.0.0.1:1");
            Open("ContentTool");
            Assert.True(Logged("Content Tool Load Song Have Error:Catalogue download failed"));
        }
    }

    [Fact]
    public void NoteSamplesLogsTheCountAndTheNotesOfTheExpertChart()
    {
        Open("NoteSamples");
        // The scene writes at error level the note count, 8, on its own line and the expert
        // chart's notes as a JSON array. The array is checked by its first two notes and its last.
        Assert.True(Logged("[Error] [{"));
        Assert.Contains("[Error] 8" + Environment.NewLine, log.ToString());
        Assert.Contains("[{\"timeAppear\":0.5,\"stringIndex\":0,\"nodeID\":1},{\"timeAppear\":1,\"stringIndex\":1,\"nodeID\":2}", log.ToString());
        Assert.Contains("{\"timeAppear\":4,\"stringIndex\":3,\"nodeID\":8}]", log.ToString());
    }

    [Fact]
    public void CountrySavesTheGeocodersCountryForThePositionAndNothingForAnotherStatus()
    {
        using (ConfigServer server = new ConfigServer("geocode", "https://maps.googleapis.com/maps/api/geocode"))
        {
            // --position gives the scene a fixed location, which it logs as latitude and
            // longitude.
            Open("Country", "--position", "21.0285,105.8542");
            Run("click Country/GetCountryButton");
            Assert.True(EngineHost.RunUntil(() => PlayerPrefs.HasKey("CountryOfDevice"), 5f));
            // The geocoder's reply for that point gives the country code, which is saved under
            // CountryOfDevice.
            Assert.Equal("VN", PlayerPrefs.GetString("CountryOfDevice", null));
            Assert.Contains("Location: 21.0285 105.8542", log.ToString());

            // The served reply's status is changed to ZERO_RESULTS. Take clears the first run's
            // requests, so the next wait counts only the new one.
            File.WriteAllText(server.PathOf("xml"), File.ReadAllText(server.PathOf("xml")).Replace("<status>OK", "<status>ZERO_RESULTS"));
            server.Take();
            Open("Country", "--position", "21.0285,105.8542");
            Run("click Country/GetCountryButton");
            Assert.True(EngineHost.RunUntil(() => server.Take().Length == 1, 5f));
            Run("wait 0.5");
            // The extra half second lets the reply be handled, and a status other than OK saves
            // nothing.
            Assert.False(PlayerPrefs.HasKey("CountryOfDevice"));
        }
    }

    [Fact]
    public void BoardTestEachTapShowsThePopupForASecondThenTheNextBoardAndKnife()
    {
        Open("BoardTest");
        GameObject popup = EngineHost.Find("Popup"), canvas = EngineHost.Find("MainCanvas");
        Transform dynamic = EngineHost.Find("Dynamic").transform;
        // There are six levels. Each tap shows the popup and hides the canvas for about a second,
        // then brings the canvas back with that level's Board and Knife clones as the only
        // children of Dynamic.
        for (int i = 0; i < 6; i++)
        {
            Run("tap", "wait 0.9");
            Assert.True(popup.activeSelf && !canvas.activeSelf);
            Run("wait 0.2");
            Assert.True(!popup.activeSelf && canvas.activeSelf);
            Assert.Equal(new[] { "Board" + i + "(Clone)", "Knife" + i + "(Clone)" },
                Enumerable.Range(0, dynamic.childCount).Select(c => dynamic.GetChild(c).name));
        }
        // A seventh tap is past the last level, so it only logs a message.
        Run("tap");
        Assert.Contains("MAX LEVELS!", log.ToString());

        // Two taps within the second: both levels load, the second in place of the first.
        Open("BoardTest");
        dynamic = EngineHost.Find("Dynamic").transform;
        Run("tap", "wait 0.1", "tap", "wait 1.2");
        Assert.Equal(new[] { "Board1(Clone)", "Knife1(Clone)" }, Enumerable.Range(0, dynamic.childCount).Select(c => dynamic.GetChild(c).name));
    }

    [Fact]
    public void RotatorTurnsBySpeedTimesTime()
    {
        Open("Rotator");
        Transform rotator = EngineHost.Find("Rotator").transform;
        // Speed is read from the component, so the check holds for any set value: after one second
        // the y angle has grown by speed.
        float speed = rotator.GetComponent<CodeStage.AntiCheat.Examples.ActRotatorExample>().speed, before = rotator.eulerAngles.y;
        Run("wait 1");
        Assert.Equal(before + speed, rotator.eulerAngles.y, 2);
    }

    [Fact]
    public void FileDataInfoReadsThePluginsReplyAndAShortOrNonNumericOneIsNoFile()
    {
        // Init splits a reply into four semicolon-separated fields: result, file name, offset and
        // length.
        FileDataInfo found = new FileDataInfo(), missing = new FileDataInfo(), shortReply = new FileDataInfo(), notNumeric = new FileDataInfo();
        found.Init("true;/sa/test.mp3;16;15012");
        missing.Init("false;/sa/none.mp3;0;0");
        shortReply.Init("true;/sa/test.mp3;0");
        notNumeric.Init("true;/sa/test.mp3;0;many");
        Assert.True(found.result);
        Assert.Equal(("/sa/test.mp3", 16, 15012), (found.fileName, found.fileOffset, found.fileLength));
        Assert.False(missing.result);
        // Fewer than four fields means no file even when the first field says true. A length that
        // is not a number is left at 0.
        Assert.False(shortReply.result);
        Assert.Equal(0, notNumeric.fileLength);
    }

    [Fact]
    public void AmaNativeAudioRefusesEveryCallUntilALoadSucceeds()
    {
        TestWorld.Reset();
        // The static seek sets the position to 5000 directly. The instance's own OnSeekTo(1000) is
        // refused while nothing is loaded, so the position stays at least 5000.
        AmaNativeAudio.UnityPlayerActivity_onSettingMusicPlayer(Application.streamingAssetsPath + "/test.mp3", 0, 0, 120, 0);
        AmaNativeAudio.UnityPlayerActivity_onSeekTo(5000);
        AmaNativeAudio audio = Singleton<AmaNativeAudio>.Instance;

        Assert.False(audio.LoadMainBGMusicPlayer("missing.mp3", true, 120, 0));
        Assert.False(audio.IsLoadedSP() || audio.IsPlay());
        Assert.Equal(0f, audio.GetCurrentTimeInClip());
        // With no clip loaded, the current time reads 0 and the length reads 1.
        Assert.Equal(1f, audio.GetClipLength());
        audio.OnSeekTo(1000);
        Assert.True(AmaNativeAudio.UnityPlayerActivity_onCurrentTimeInClip() >= 5000f);

        // A file that exists in streaming assets loads, and the length then becomes the clip's own
        // 15.012 seconds.
        Assert.True(audio.LoadMainBGMusicPlayer("test.mp3", true, 120, 0));
        Assert.Equal(15.012f, audio.GetClipLength(), 2);
    }
}
