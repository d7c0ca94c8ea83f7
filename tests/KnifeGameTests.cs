/*
 * Runs the knife game end to end through KnifeGame, which starts from the splash scene with the
 * offline config. It exposes the UI, the game operator, the knife holder and the rotating board.
 * Each test plays a job as a player would: open the menu, begin a normal or challenge run, throw,
 * win or lose, continue, or use the tuning panel. Time moves only while EngineHost runs, so every
 * change that follows a delay is awaited with RunUntil and a limit. PlayerPrefs keeps the best
 * score and the saved challenge level, and passing the same data folder to Start carries them into
 * a new run.
 */
using System;
using System.IO;
using System.Linq;
using KH_Utils;
using UnityEngine;
using Xunit;

/// <summary>
/// The knife program's jobs, each from its start (Splash, offline config) through the player's scenes.
/// </summary>
public class KnifeGameTests
{
    [Fact]
    public void StartUpOfflineLoadsTheConfigAndOpensTheMenu()
    {
        KnifeGame game = KnifeGame.Start();

        // 28 is the bundled level count, the same count ConfigDifficultyTests checks against
        // NUMBER_LOCAL_CONTENTS.
        Assert.Equal(28, ConfigManager.Instance.KHConfigDifficulty.records.Count);
        Assert.True(game.ui.menuCanvas.activeSelf);
        Assert.False(game.ui.IngameUI.activeSelf);
        Assert.Equal("best 0", game.ui.bestScoreMenu.text);
        // With nothing saved, the challenge record shows level 1.
        Assert.Equal("level 1", game.ui.challengeRecord.text);
        // The splash scene is gone after start-up, while the lasting Global object carries the
        // user property tracker.
        Assert.Null(EngineHost.Find("SplashScene"));
        Assert.NotNull(EngineHost.Find("Global").GetComponent<UserPropertiesTracker>());

        // The online path's empty links fail to download: the board does not start.
        game.op.boardController.StartLoading(true, 0);
        // The finally block turns RealTime off even when the assertion throws, so later tests do
        // not inherit it.
        EngineHost.RealTime = true;
        try
        {
            Assert.False(EngineHost.RunUntil(() => game.op.boardController.isPlayable, 1f));
        }
        finally
        {
            EngineHost.RealTime = false;
        }
    }

    [Fact]
    public void LevelBoardTurnsToTheChartKnivesScoreAndTheLastOneWins()
    {
        KnifeGame game = KnifeGame.Start();
        var levels = ConfigManager.Instance.KHConfigDifficulty.records;
        game.Begin();

        Assert.Equal("STAGE 1", game.ui.stageText.text);
        // The weapon canvas has one icon per knife of level 1.
        Assert.Equal(levels[0].numKnife, game.ui.uiWeaponCanvas.transform.childCount);
        Assert.Single(game.InBoard<KHFruitScript>());
        // The chart's first note sets the low speed; a lane-4 note makes the fruit jump.
        float z = game.dynamic.eulerAngles.z;
        Transform fruit = game.InBoard<KHFruitScript>()[0].transform.GetChild(0);
        // The fruit's child rises above 0.5 when it jumps, and the board's angle has moved since
        // it was read.
        Assert.True(EngineHost.RunUntil(() => fruit.localPosition.y > 0.5f, 8f));
        Assert.NotEqual(z, game.dynamic.eulerAngles.z);

        // Throw returns true when the knife sticks. A stuck knife scores one point, stays on the
        // board and hides the first weapon icon.
        Assert.True(game.Throw());
        Assert.Equal("1", game.ui.scoreText.text);
        Assert.Single(game.StuckKnives());
        Assert.False(game.ui.uiWeaponCanvas.transform.GetChild(0).gameObject.activeSelf);

        // After the win the score equals level 1's knife count, which is one point per knife.
        game.WinLevel();
        Assert.Equal(levels[0].numKnife.ToString(), game.ui.scoreText.text);
        // The next stage arrives after a delay. Stuck knives are cleared, level 2's knife count is
        // loaded and the throw index is back at 0.
        Assert.True(EngineHost.RunUntil(() => game.ui.stageText.text == "STAGE 2", 3f));
        Assert.True(EngineHost.RunUntil(() => game.op.boardController.isPlayable, 3f));
        Assert.Empty(game.StuckKnives());
        Assert.Equal(levels[1].numKnife, game.knives.numKnives);
        Assert.Equal(0, game.knives.currentIndex);
    }

    [Fact]
    public void KnifeOnKnifeOffersContinueThenTimesOutToGameOver()
    {
        // The data folder is kept so that the later Start reads the same saved best score.
        string data = TestWorld.Reset();
        KnifeGame game = KnifeGame.Start(data);
        game.Begin();

        Assert.True(game.Throw());
        // Throw(true) hits a stuck knife and returns false, which ends the level and offers a
        // continue.
        Assert.False(game.Throw(true));
        Assert.True(EngineHost.RunUntil(() => game.ui.continueCanvas.activeSelf, 1f));
        EngineHost.Run(1.5f);
        Assert.InRange(game.ui.progressBar.fillAmount, 0.4f, 0.6f);
        // Continuing resumes the same level with the next knife: index 1, with its icon still
        // shown.
        game.Run("click Canvas/ContinueCanvas/ContinueButton");
        Assert.True(EngineHost.RunUntil(() => KHGameOperator.gamePlayable, 2f));
        Assert.False(game.ui.continueCanvas.activeSelf);
        Assert.Equal(1, game.knives.currentIndex);
        Assert.True(game.ui.uiWeaponCanvas.transform.GetChild(1).gameObject.activeSelf);

        // A second knife-on-knife in the same run gets no continue offer. It goes straight to game
        // over with the two points scored, which become the best score.
        Assert.True(game.Throw());
        Assert.False(game.Throw(true));
        Assert.True(EngineHost.RunUntil(() => game.ui.gameoverCanvas.activeSelf, 5f));
        Assert.False(game.ui.continueCanvas.activeSelf);
        Assert.Equal("2", game.ui.gameoverScoreText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("Bestscore", 0));

        // A challenge run lost after it: its end is logged too.
        game.Run("click Canvas/GameOverCanvas/MenuButton");
        game.Begin("ChallengeButton");
        Assert.True(game.Throw());
        Assert.False(game.Throw(true));
        Assert.True(EngineHost.RunUntil(() => game.ui.gameoverCanvas.activeSelf, 5f));
        // The normal run and the lost challenge run each log one end-game event, giving two.
        Assert.Equal(2, UnityEngine.Analytics.Analytics.Events.Count(e => e.Key == KHGameConsts.ANALYTIC_END_GAME));

        // A new run of the app shows the best score on the menu.
        game = KnifeGame.Start(data);
        // A fresh start on the same data folder reads the saved best score of 2.
        Assert.Equal("best 2", game.ui.bestScoreMenu.text);
    }

    [Fact]
    public void ChallengeStartsAtRecord13SavesTheNextAndEndsAfterRecord27()
    {
        KnifeGame game = KnifeGame.Start();
        var levels = ConfigManager.Instance.KHConfigDifficulty.records;
        game.Begin("ChallengeButton");

        Assert.True(game.op.isThisChallengeMode());
        Assert.Equal("STAGE 1", game.ui.stageText.text);
        // Challenge stage 1 plays records[13], not records[0].
        Assert.Equal(levels[13].numKnife, game.knives.numKnives);
        game.WinLevel();
        Assert.True(EngineHost.RunUntil(() => game.ui.stageText.text == "STAGE 2", 3f));
        // Winning saves the next record index, 14. The menu shows the saved index minus 12: 14 -
        // 12 = 2, and with nothing saved it shows level 1.
        Assert.Equal(14, PlayerPrefs.GetInt(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL));
        Assert.Equal("level 2", game.ui.challengeRecord.text);

        // Lost at stage 2, back to the menu: the challenge goes on from the saved level, here the last one.
        Assert.True(game.Throw());
        Assert.False(game.Throw(true));
        Assert.True(EngineHost.RunUntil(() => game.ui.gameoverCanvas.activeSelf, 5f));
        // Saving 27, the last record, makes the next challenge open at stage 27 - 12 = 15.
        PlayerPrefs.SetInt(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL, 27);
        game.Run("click Canvas/GameOverCanvas/MenuButton");
        game.Begin("ChallengeButton");
        Assert.Equal("STAGE 15", game.ui.stageText.text);
        game.WinLevel();
        Assert.True(EngineHost.RunUntil(() => game.ui.challengeoverCanvas.activeSelf, 3f));
        // Winning the last record saves 28, one past the table, and shows the challenge-over
        // canvas in place of another stage.
        Assert.Equal(28, PlayerPrefs.GetInt(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL));
    }

    [Fact]
    public void TuningPanelShowsLiveValuesSavesNumbersAndApplyStartsAGame()
    {
        KnifeGame game = KnifeGame.Start();
        game.Run("click Canvas/MenuCanvas/ConfigButton");

        string[] shown = new[] { "KnifeThrowForce", "KnifeSize", "DonutRotationSpeedOffset", "DonutShakeAngle", "FruitsSize",
            "FruitsJumpDistance", "KnifeDepthInDonut" }.Select(v => EngineHost.Find("Canvas/ConfigCanvas/" + v + "/Current").GetComponent<UnityEngine.UI.Text>().text).ToArray();
        // The current values shown are the live tuning defaults, read from each field's Current
        // text.
        Assert.Equal(new[] { "130", "1", "0.75", "8", "0.6", "1.5", "0.7" }, shown);

        // Typing a number and locking the field saves it to PlayerPrefs under that setting's key.
        game.Run("type Canvas/ConfigCanvas/KnifeSize/Input 1.25",
            "call Canvas/ConfigCanvas KHConfigPopup.LockEditKnifeSize @Canvas/ConfigCanvas/KnifeSize/Input");
        Assert.Equal(1.25f, PlayerPrefs.GetFloat(KHGameConsts.CONFIG_KNIFE_SIZE, 0f));

        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to read the message logged when an empty field is locked. The
        // console is restored before the asserts, and nothing is saved for that field.
        Console.SetOut(log);
        game.Run("call Canvas/ConfigCanvas KHConfigPopup.LockEditFruitsSize @Canvas/ConfigCanvas/FruitsSize/Input");
        Console.SetOut(console);
        Assert.Contains("Main Input Empty!", log.ToString());
        Assert.False(PlayerPrefs.HasKey(KHGameConsts.CONFIG_FRUITS_SIZE));

        // Apply closes the panel and starts a playable game in which a knife can be thrown.
        game.Run("click Canvas/ConfigCanvas/ApplyButton");
        Assert.False(game.ui.configCanvas.activeSelf);
        Assert.True(KHGameOperator.gamePlayable);
        Assert.True(EngineHost.RunUntil(() => game.op.boardController.isPlayable, 3f));
        Assert.True(game.Throw());
    }
}
