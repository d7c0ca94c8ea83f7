/*
 * Drives the songs program end to end in a stepped engine host. Each scene test starts from a
 * reset world at the menu, steers it with text commands (click, touch, pause, scene, wait) and
 * reads back labels, active objects and private fields to check menu rows, song loading, the
 * download cache, error recovery and play. The remote-song tests open a ConfigServer for the song
 * host and read which files were requested from it. The last test checks the note hand-out class
 * on its own, without any scene. xUnit builds a new instance for each test, so the command runner
 * is never shared between tests.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Evvezo.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The songs program's jobs from its start (Splash, MainMenu) through the player's scenes: the menu, the
/// song loading with its cache and errors, the rhythm play; and the note hand-out the play rests on.
/// </summary>
public class SongDemoTests
{
    /// <summary>
    /// The runner writes its output to TextWriter.Null, so script lines print nothing; Run feeds it
    /// one line at a time, in order.
    /// </summary>
    readonly Commands commands = new Commands(TextWriter.Null);

    [Fact]
    public void MenuListsEachSongAndARowOpensTheGameWithIt()
    {
        StartMenu();
        // Each row shows the song name with its source in parentheses, and the singer in a
        // separate label.
        Assert.Equal("First Light(Local Song)", Label("Menu/Scroll/Content/Row0/SongName"));
        Assert.Equal("Demo Band", Label("Menu/Scroll/Content/Row0/Singer"));
        Assert.Equal("Night Drive(Remote Song)", Label("Menu/Scroll/Content/Row1/SongName"));
        Assert.Equal("Morning Run(Remote Song)", Label("Menu/Scroll/Content/Row2/SongName"));
        Assert.Equal("Demo Trio", Label("Menu/Scroll/Content/Row2/Singer"));
        // There are exactly three rows, so no Row3 object exists at all.
        Assert.Null(EngineHost.Find("Menu/Scroll/Content/Row3"));
        // After 1.6 s of idle running the loading overlay is hidden, so the check after the click
        // shows that the click brought it up.
        EngineHost.Run(1.6f);
        Assert.False(Shown("Transition/Loading"));

        Run("click Menu/Scroll/Content/Row0");
        Assert.True(Shown("Transition/Loading"));
        Assert.True(EngineHost.RunUntil(() => Shown("UIManager/DialogLoadingSong"), 2f));
        Assert.Equal("First Light", Label("UIManager/DialogLoadingSong/Begin/SongName"));
        // Assert.Same checks by reference: the selection must be the very record object from the
        // config list, not an equal copy.
        Assert.Same(ConfigManager.Instance.ConfigSong.records[0], GameGlobalServices.Instance.CurrentSongSelection);
        // The local chart is read from StreamingAssets: its six notes at Master.
        Assert.True(EngineHost.RunUntil(() => Stage() == AmaDemoGameStage.Playing, 3f));
        // KnifeGame.Field takes the private field by its name as a string, so renaming
        // listDataNote breaks this line only when the test runs.
        Assert.Equal(6, KnifeGame.Field<List<NoteData>>(Game().GetDataLogic(), "listDataNote").Count);
    }

    [Fact]
    public void RemoteSongDownloadsWithProgressIsCachedAndAChangedVersionDownloadsAgain()
    {
        StartMenu();
        List<int> percents = new List<int>();
        // Every ProgressLoading message's data is recorded as an int, so the list holds the
        // percent sequence of the download.
        MessageBus.Instance.Subscribe(MessageBusType.ProgressLoading, m => percents.Add((int)m.data));
        // The host can be reached only inside this block. Take yields the file names requested
        // since the previous Take, which is why the cached open below expects none.
        using (ConfigServer server = new ConfigServer("songs", "https://media.example"))
        {
            Open(1);
            // A remote song fetches its audio first and then its note data, in that order.
            Assert.Equal(new[] { "song2.mp3", "song2.bin" }, server.Take());
            string cache = Application.persistentDataPath + "/DownloadSongCache/";
            // Both files land byte for byte under persistentDataPath/DownloadSongCache.
            Assert.Equal(File.ReadAllBytes(server.PathOf("song2.mp3")), File.ReadAllBytes(cache + "song2.mp3"));
            Assert.Equal(File.ReadAllBytes(server.PathOf("song2.bin")), File.ReadAllBytes(cache + "song2.bin"));
            // The pref key carries the song's index and stores its version. The default of -1
            // would show that no entry was written.
            Assert.Equal(1, PlayerPrefs.GetInt("Pref_Cache_Song_Index2", -1));
            // Progress must pass 60 and 90 and end at 100. OrderBy is stable, so the list equals
            // its sorted copy only if it never went down.
            Assert.Contains(60, percents);
            Assert.Contains(90, percents);
            Assert.Equal(100, percents.Last());
            Assert.Equal(percents.OrderBy(p => p), percents);

            // Back at the menu, the same song opens from the cache with no request.
            Run("scene MainMenu");
            Open(1);
            Assert.Empty(server.Take());

            // Raising songVersion above the cached value makes the cache stale. Both files are
            // fetched again and the stored version becomes 2.
            ConfigManager.Instance.ConfigSong.records[1].songVersion = 2;
            Run("scene MainMenu");
            Open(1);
            Assert.Equal(new[] { "song2.mp3", "song2.bin" }, server.Take());
            Assert.Equal(2, PlayerPrefs.GetInt("Pref_Cache_Song_Index2", -1));
        }
    }

    [Fact]
    public void WithoutTheServerTheErrorPanelShowsRetryLoadsOnceItIsBackAndExitReturnsToTheMenu()
    {
        StartMenu();
        // Row2 is clicked before any server exists, so its download fails.
        Run("click Menu/Scroll/Content/Row2");
        Assert.True(EngineHost.RunUntil(() => Shown("UIManager/DialogLoadingSong/Failed"), 5f));
        // On failure the begin view and the overlay are both hidden; only the Failed panel and its
        // error text remain.
        Assert.Equal("Loading File Interrupt", Label("UIManager/DialogLoadingSong/Failed/Error"));
        Assert.False(Shown("UIManager/DialogLoadingSong/Begin"));
        Assert.False(Shown("Transition/Loading"));
        using (ConfigServer server = new ConfigServer("songs", "https://media.example"))
        {
            // Retry is clicked inside the server block, so the second attempt reaches the host and
            // goes on to play.
            Run("click UIManager/DialogLoadingSong/Failed/RetryButton");
            Assert.True(Shown("Transition/Loading"));
            Assert.True(EngineHost.RunUntil(() => Stage() == AmaDemoGameStage.Playing, 5f));
            Assert.Equal(new[] { "song3.mp3", "song3.bin" }, server.Take());
        }

        // Leaving the using block closes the server, so Row1 fails as well. Exit must then return
        // to the menu and leave no GamePlay object.
        Run("scene MainMenu");
        Assert.True(EngineHost.RunUntil(() => Shown("Menu/Scroll/Content/Row1"), 2f));
        Run("click Menu/Scroll/Content/Row1");
        Assert.True(EngineHost.RunUntil(() => Shown("UIManager/DialogLoadingSong/Failed"), 5f));
        Run("click UIManager/DialogLoadingSong/Failed/ExitButton");
        Assert.True(EngineHost.RunUntil(() => Shown("Menu/Scroll/Content/Row1"), 2f));
        Assert.Null(EngineHost.Find("GamePlay"));
    }

    [Fact]
    public void PlayStartsTheMusicAfterTheLeadInBallsScorePadsLightPauseAndGameOver()
    {
        StartMenu();
        Open(0);
        // This is Time.time when the stage turned Playing; the timing ranges below are measured
        // from here.
        float playing = Time.time;
        // Balls spawn 1.5 s ahead of their note: the first note (0.5 s) during the lead-in, at lane 1's top.
        Assert.True(EngineHost.RunUntil(() => Balls().Length > 0, 1f));
        Assert.InRange(Time.time - playing, 0.45f, 0.55f);
        // The first ball starts at x = -3 with y between 7.5 and 8.
        Assert.Equal(-3f, Balls()[0].position.x);
        Assert.InRange(Balls()[0].position.y, 7.5f, 8f);
        // From here on, frames follow real time so that the audio clock advances. The finally
        // block turns this off even when an assertion fails, so later tests are not left running
        // in real time.
        EngineHost.RealTime = true;
        try
        {
            AudioManager audio = AudioManager.Instance;
            // Audio time stays at zero through the lead-in and starts about 1.5 s after Playing,
            // matching the balls' head start.
            Assert.Equal(0f, audio.GetCurrentMainGameAudioTime());
            Assert.True(EngineHost.RunUntil(() => audio.GetCurrentMainGameAudioTime() > 0f, 2f));
            Assert.InRange(Time.time - playing, 1.45f, 1.55f);

            // A touch at 540,384 lights Button2 only, and lifting the finger turns the light off.
            Run("touch 0 began 540 384", "wait 0.1");
            Assert.True(Shown("GamePlay/Button2/Light"));
            Assert.False(Shown("GamePlay/Button1/Light"));
            Run("touch 0 ended 540 384");
            Assert.False(Shown("GamePlay/Button2/Light"));
            // Pressed, slid off the pads and lifted there: the pad is released all the same.
            Run("touch 0 began 540 384", "touch 0 moved 540 1500", "touch 0 ended 540 1500");
            Assert.False(Shown("GamePlay/Button2/Light"));
            Assert.True(EngineHost.RunUntil(() => Label("Canvas/Score") == "10", 1f));

            // Pause opens the PauseGame dialog and freezes the audio clock, which reads the same
            // value 0.3 s later. No resumes play with the stage still Playing.
            Run("pause on");
            Assert.Equal("PauseGame", Label("UIManager/MessageDialog/Title"));
            float paused = audio.GetCurrentMainGameAudioTime();
            Run("wait 0.3");
            Assert.Equal(paused, audio.GetCurrentMainGameAudioTime());
            Run("click UIManager/MessageDialog/NoButton");
            Assert.False(Shown("UIManager/MessageDialog"));
            Assert.Equal(AmaDemoGameStage.Playing, Stage());

            // Left running, the song ends within 5 s. The end dialog's body and the score label
            // must both report 60.
            Assert.True(EngineHost.RunUntil(() => Shown("UIManager/MessageDialog"), 5f));
            Assert.Equal("Game End with Score:60", Label("UIManager/MessageDialog/Body"));
            Assert.Equal("60", Label("Canvas/Score"));
            Run("click UIManager/MessageDialog/OkCenterButton");
            Assert.True(EngineHost.RunUntil(() => Shown("Menu/Scroll/Content/Row0"), 1f));

            // Real time is off only while Open runs its waits, then turned back on so the audio
            // clock can move.
            EngineHost.RealTime = false;
            Open(0);
            EngineHost.RealTime = true;
            Assert.True(EngineHost.RunUntil(() => AudioManager.Instance.GetCurrentMainGameAudioTime() > 0f, 2f));
            // Yes on the pause dialog leaves for the menu and removes GamePlay.
            Run("wait 0.1", "pause on", "click UIManager/MessageDialog/YesButton");
            Assert.True(EngineHost.RunUntil(() => Shown("Menu/Scroll/Content/Row0"), 1f));
            Assert.Null(EngineHost.Find("GamePlay"));
        }
        finally
        {
            EngineHost.RealTime = false;
        }
    }

    [Fact]
    public void DataLogicHandsOutEachNoteOnceInTimeOrder()
    {
        // Four notes with ids 1 to 4; notes 2 and 3 share time 1.
        List<NoteData> notes = new List<NoteData>();
        foreach (float time in new[] { 0.5f, 1f, 1f, 2f })
        {
            notes.Add(new NoteData { timeAppear = time, nodeID = notes.Count + 1 });
        }
        AmaDemoGamePlayDataLogic logic = new AmaDemoGamePlayDataLogic(notes);
        // A note is handed out only once the time is strictly past its timeAppear. At 0.5 nothing
        // comes and at 0.6 note 1 does. At 1.5 both notes at time 1 come together, and asking
        // again at 1.5 gives nothing, since each note leaves only once.
        Assert.Empty(logic.GetOutcomeBallEffect(0.5f));
        Assert.Equal(new[] { 1 }, Ids(logic.GetOutcomeBallEffect(0.6f)));
        Assert.Empty(logic.GetOutcomeBallEffect(0.9f));
        Assert.Equal(new[] { 2, 3 }, Ids(logic.GetOutcomeBallEffect(1.5f)));
        Assert.Empty(logic.GetOutcomeBallEffect(1.5f));
        // Note 4 comes at any later time; after that the list is exhausted.
        Assert.Equal(new[] { 4 }, Ids(logic.GetOutcomeBallEffect(9f)));
        Assert.Empty(logic.GetOutcomeBallEffect(10f));
        // A late first call hands every note due at once, in order.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Ids(new AmaDemoGamePlayDataLogic(notes).GetOutcomeBallEffect(9f)));
    }

    /// <summary>
    /// A fresh world through Splash up to MainMenu's rows.
    /// </summary>
    void StartMenu()
    {
        // The world is reset and the culture made invariant before Splash loads, so number
        // formatting is the same on every machine.
        TestWorld.Reset();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SongScenes.Register();
        SceneManager.LoadScene("Splash");
        // Splash must hand over to MainMenu, and all three rows must appear within 5 s.
        Assert.True(EngineHost.RunUntil(() => Shown("Menu/Scroll/Content/Row2"), 5f));
    }

    /// <summary>
    /// Clicks the song's row and waits until its game plays (loaded, the lead-in begun).
    /// </summary>
    void Open(int row)
    {
        Assert.True(EngineHost.RunUntil(() => Shown("Menu/Scroll/Content/Row" + row), 2f));
        Run("click Menu/Scroll/Content/Row" + row);
        // The 10 s limit leaves room for a download before the stage reaches Playing.
        Assert.True(EngineHost.RunUntil(() => Stage() == AmaDemoGameStage.Playing, 10f));
    }

    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            commands.Run(line);
        }
    }

    static AmaDemoGamePlay Game()
    {
        return (AmaDemoGamePlay)Object.FindObjectOfType(typeof(AmaDemoGamePlay));
    }

    static AmaDemoGameStage Stage()
    {
        // With no AmaDemoGamePlay in the world, this reports None instead of reading a field, so
        // waits can poll it before the game scene exists.
        return Game() == null ? AmaDemoGameStage.None : KnifeGame.Field<AmaDemoGameStage>(Game(), "stage");
    }

    /// <summary>
    /// The balls on their way.
    /// </summary>
    static Transform[] Balls()
    {
        Transform root = EngineHost.Find("GamePlay/Balls/Root").transform;
        // Only children whose status is Active count; the other children under Root are left out.
        return Enumerable.Range(0, root.childCount).Select(root.GetChild)
            .Where(b => b.GetComponent<BallRhythmEffect>().GetStatus() == BallRhythmEffectStatus.Active).ToArray();
    }

    static int[] Ids(List<NoteData> notes)
    {
        return notes.Select(n => n.nodeID).ToArray();
    }

    static string Label(string path)
    {
        // Unlike Shown, this expects the object to exist and to carry a Text.
        return EngineHost.Find(path).GetComponent<Text>().text;
    }

    static bool Shown(string path)
    {
        GameObject go = EngineHost.Find(path);
        // A missing object counts as hidden, and so does an object under an inactive parent.
        return go != null && go.activeInHierarchy;
    }
}
