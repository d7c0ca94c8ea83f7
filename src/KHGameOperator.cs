/*
 * Coordinates the game's level flow. Awake copies each difficulty record into parallel per-level
 * lists and splits its comma-separated angle strings; EventsCenter and CollisionsHandleCenter take
 * string codes from the knife controller and UI and route them to start, win, lose, continue, stop
 * or challenge handlers. Each level load clears leftovers, sets board speed, and spawns pre-placed
 * knives, the throwable hand and fruits for one record index. Normal play wraps that index modulo
 * NUMBER_LOCAL_CONTENTS, while challenge mode walks indexes upward from 13 and saves progress in
 * PlayerPrefs.
 */
using Evvezo.Utils;
using KH_Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KHGameOperator : SingletonMono<KHGameOperator>
{
	[Header("Fellow controllers")]
	public KHBoardController boardController;
	public KHKnifeController knifeController;
	public KHFruitsController fruitsController;
	public KHUIController uiController;
	public KHEffectController fxController;
	public KHPreKnivesController preknivesController;
	public KHRngController rngController;
	[Header("Game Objects")]
	public GameObject Dynamic;

	/// <summary>
	/// Parallel lists filled in record order, so index n of each holds level record n.
	/// </summary>
	private List<int> m_numKnives = new List<int>();
	private List<float> m_speedLow = new List<float>();
	private List<float> m_speedMed = new List<float>();
	private List<float> m_speedHigh = new List<float>();

	private List<string> m_preKnivesAnglesRaw = new List<string>();
	// converting angles which need to be split 
	private List<string>[] m_preKnivesAngles = new List<string>[KHGameConsts.NUMBER_LOCAL_CONTENTS];

	private List<string> m_fruitsAnglesRaw = new List<string>();
	// converting angles which need to be split
	private List<string>[] m_fruitsAngles = new List<string>[KHGameConsts.NUMBER_LOCAL_CONTENTS];

	private KHConfigDifficultyData khConfigDifficultyData;

	private int currentLevel;
	private int currentScore;
	/// <summary>
	/// currentFruitsHit totals the whole run, while FruitHitPerLevel restarts at zero after each
	/// level-end analytics event.
	/// </summary>
	public int currentFruitsHit;
	public int FruitHitPerLevel;
	private int currentBoardModelIndex;
	private int currentKnifeModel;
	private bool isRestart;
	/// <summary>
	/// Static so KHKnifeController reads it without a reference; throws are accepted and timePlay
	/// grows only while it is true.
	/// </summary>
	public static bool gamePlayable;
	private bool fruitCollideCheck;

	// analytic
	public float timePlay;
	public float totaltimePlay;
	public Dictionary<string, string> timePlayPerLevel = new Dictionary<string, string>();
	public int maxLevel;
	public float AdsTime;

	//challenge mode
	private bool isChallengeMode;
	private int challengeLevel;

	void Awake()
	{
		currentLevel = 0;
		currentScore = 0;
		currentFruitsHit = 0;
		FruitHitPerLevel = 0;
		currentBoardModelIndex = 0;
		isRestart = false;
		gamePlayable = false;
		isChallengeMode = false;
		// A record index, not a display number: the UI shows challengeLevel - 12, so 13 appears as
		// stage 1.
		challengeLevel = 13;
		// With the key deleted on each launch, StartChallengeMode's HasKey finds a value only
		// after this session has saved one.
		PlayerPrefs.DeleteKey(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL);

		khConfigDifficultyData = Singleton<ConfigManager>.Instance.KHConfigDifficulty;
		for (int i = 0; i < khConfigDifficultyData.records.Count; i++)
		{
			m_numKnives.Add(khConfigDifficultyData.records[i].numKnife);
			m_speedLow.Add(khConfigDifficultyData.records[i].speedLow);
			m_speedMed.Add(khConfigDifficultyData.records[i].speedMed);
			m_speedHigh.Add(khConfigDifficultyData.records[i].speedHigh);
			m_preKnivesAnglesRaw.Add(khConfigDifficultyData.records[i].knivesAngles);
			m_fruitsAnglesRaw.Add(khConfigDifficultyData.records[i].cherryAngles);
		}

		// The angle arrays hold NUMBER_LOCAL_CONTENTS slots, so this loop needs no more records
		// than that.
		for (int i = 0; i < m_preKnivesAnglesRaw.Count; i++)
		{
			m_preKnivesAngles[i] = new List<string>();
			string[] preKnivesAngleParts = m_preKnivesAnglesRaw[i].Split(char.Parse(","));
			// Splitting an empty string yields one empty part; skipping it leaves the list empty,
			// so that level spawns zero items of that kind.
			if (preKnivesAngleParts[0] != string.Empty)
				m_preKnivesAngles[i].AddRange(preKnivesAngleParts);

			m_fruitsAngles[i] = new List<string>();
			string[] fruitsAngleParts = m_fruitsAnglesRaw[i].Split(char.Parse(","));
			if (fruitsAngleParts[0] != string.Empty)
				m_fruitsAngles[i].AddRange(fruitsAngleParts);
		}

		// for ui
		uiController.SetBestscore(PlayerPrefs.GetInt("Bestscore", 0));
		// The saved key was just deleted, so the default 13 applies and the record shows 13 - 12 =
		// 1.
		uiController.SetChallengeRecord(PlayerPrefs.GetInt(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL, 13) - 12);

		currentKnifeModel = Random.Range(0, KHGameConsts.NUMBER_KNIVES_MODELS);
		rngController.AddToPreviousRandomized(currentKnifeModel);
		uiController.SetKnvesSpriteUI(currentKnifeModel);

		///analytic
		timePlayPerLevel = new Dictionary<string, string>();
	}

	void Start()
	{
		SingletonMono<AnalyticService>.Instance.LogEvent(KHGameConsts.EVENT_START_GAME, null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

		maxLevel = PlayerPrefs.GetInt(KHGameConsts.ANALYTIC_MAX_LEVEL, 0);
		SingletonMono<AnalyticService>.Instance.LogEvent(KHGameConsts.ANALYTIC_START_SESSION, new Dictionary<string, object>
		{
			{ KHGameConsts.ANALYTIC_MAX_LEVEL, maxLevel }
		}, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
	}

	private void Update()
	{
		if (gamePlayable)
			timePlay += Time.deltaTime;
		AdsTime += Time.deltaTime;
	}

	public void StartTheGame()
	{
		// Controllers append to their lists, so clearing first keeps the previous run's objects
		// from stacking under the new board.
		CleanTheMess();
		uiController.UIClean();
		boardController.ResetBoardConfig();
		fruitsController.ResetFruitsConfig();
		currentLevel = 0;
		currentScore = 0;
		currentFruitsHit = 0;
		FruitHitPerLevel = 0;
		currentBoardModelIndex = 0;
		gamePlayable = true;
		isChallengeMode = false;
		boardController.StartLoading(false, currentLevel);
		boardController.SetSpeed(m_speedLow[currentLevel], m_speedMed[currentLevel], m_speedHigh[currentLevel]);
		timePlayPerLevel = new Dictionary<string, string>();
		LoadALevel(currentLevel);
	}

	public void GoNextLevel()
	{
		// Cleared at once so no throw is accepted during the explosion and the one-second wait.
		gamePlayable = false;
		StartCoroutine(IDelayWin());
	}

	private IEnumerator IDelayWin()
	{
		if (isChallengeMode)
		{
			// Progress is saved before the increment below: clearing record 13 stores 14, and the
			// record shown becomes 13 - 11 = 2, the next stage's display number.
			PlayerPrefs.SetInt(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL, challengeLevel + 1);
			uiController.SetChallengeRecord(challengeLevel - 11);
		}

		CleanDonut();
		CleanFruits();
		knifeController.OnExplode();
		preknivesController.OnExplode();
		fxController.PlayBoardExplodeFx(currentBoardModelIndex);
		yield return new WaitForSeconds(1.0f);
		CleanKnives();
		CleanEffects();

		// analytic
		totaltimePlay += timePlay;

		SingletonMono<AnalyticService>.Instance.LogEvent(KHGameConsts.ANALYTIC_LEVEL_END, new Dictionary<string, object>
		{
			{ KHGameConsts.ANALYTIC_TIME_PLAY, timePlay.ToString() },
			{ KHGameConsts.ANALYTIC_CURRENT_LEVEL, currentLevel },
			{ KHGameConsts.ANALYTIC_NUMBER_BLADE, knifeController.currentIndex },
			{ KHGameConsts.ANALYTIC_NUMBER_CHERRY, FruitHitPerLevel},
			{ KHGameConsts.ANALYTIC_RESULT, true},
		}, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
		timePlay = 0;
		FruitHitPerLevel = 0;
		
		int realLevel;

		if (isChallengeMode)
		{
			// Past the last record (27 becomes 28), the win screen shows and the index steps back
			// so it stays valid; the coroutine ends without loading a board, leaving gamePlayable
			// false.
			challengeLevel++;
			if (challengeLevel >= KHGameConsts.NUMBER_LOCAL_CONTENTS)
			{
				uiController.OnChallengeWin();

				// challenge mode ends here
				--challengeLevel;
				yield break;
			}
			realLevel = challengeLevel;
		}
		else
		{
			// currentLevel keeps climbing for scoring and analytics while realLevel wraps: level
			// 30 loads record 30 % 28 = 2.
			currentLevel++;
			if (currentLevel > maxLevel)
			{
				maxLevel = currentLevel;
			}
			
			realLevel = currentLevel % KHGameConsts.NUMBER_LOCAL_CONTENTS;
		}

		boardController.StartLoading(false, realLevel);
		boardController.SetSpeed(m_speedLow[realLevel], m_speedMed[realLevel], m_speedHigh[realLevel]);
		currentKnifeModel = rngController.GetKnifeModelIndex(false);
		
		// Challenge record 13 shows stage 1; normal record 0 shows 1, and a wrapped normal level
		// shows its record number plus one rather than currentLevel.
		if (isChallengeMode)
			uiController.SetStageUI(realLevel - 12);
		else
			uiController.SetStageUI(realLevel + 1);

		LoadALevel(realLevel);
	}

	/// <summary>
	/// Final game over after a lose pause: a tie with the stored best also rewrites it, then a
	/// level result of false and a run summary are logged.
	/// </summary>
	private void StopTheGame()
	{
		boardController.isPlayable = false;

		uiController.OnLevelLose(currentScore);
		uiController.ResetKnivesUIData();

		if (PlayerPrefs.GetInt("Bestscore", 0) <= currentScore)
		{
			PlayerPrefs.SetInt("Bestscore", currentScore);
			uiController.SetBestscore(currentScore);
		}
		uiController.SetKnvesSpriteUI(currentKnifeModel);
        gamePlayable = false;

		// analytic
		timePlayPerLevel[currentLevel.ToString()] = timePlay.ToString();
		totaltimePlay += timePlay;

		SingletonMono<AnalyticService>.Instance.LogEvent(KHGameConsts.ANALYTIC_LEVEL_END, new Dictionary<string, object>
		{
			{ KHGameConsts.ANALYTIC_TIME_PLAY, (int) timePlay },
			{ KHGameConsts.ANALYTIC_CURRENT_LEVEL, currentLevel },
			{ KHGameConsts.ANALYTIC_NUMBER_BLADE, knifeController.currentIndex },
			{ KHGameConsts.ANALYTIC_NUMBER_CHERRY, FruitHitPerLevel},
			{ KHGameConsts.ANALYTIC_RESULT, false},
		}, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
		timePlay = 0;
		FruitHitPerLevel = 0;

		SingletonMono<AnalyticService>.Instance.LogEvent(KHGameConsts.ANALYTIC_END_GAME, new Dictionary<string, object>
		{
			{ KHGameConsts.ANALYTIC_CURRENT_LEVEL, currentLevel },
			{ KHGameConsts.ANALYTIC_MAX_LEVEL, maxLevel },
			{ KHGameConsts.ANALYTIC_TOTAL_TIME_PLAY, (int) totaltimePlay },
			{ KHGameConsts.ANALYTIC_NUMBER_BLADE, knifeController.currentIndex },
			{ KHGameConsts.ANALYTIC_TOTAL_NUMBER_CHERRY, currentFruitsHit},
		}, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);

		// Zeroed only here, so the total spans every level won since the previous game over.
		totaltimePlay = 0;

		PlayerPrefs.SetInt(KHGameConsts.ANALYTIC_MAX_LEVEL, maxLevel);
	}

	/// <summary>
	/// Entered after a knife hits a knife: input halts at once, and after 0.5 s the UI pause screen
	/// appears; ContinueTheGame and StopTheGame are the EventsCenter routes out of this state.
	/// </summary>
	private IEnumerator PauseTheGame()
	{
		boardController.SoundFX();
		boardController.isPlayable = false;
		uiController.SetKnvesSpriteUI(currentKnifeModel);
		gamePlayable = false;

		yield return new WaitForSeconds(0.5f);

		uiController.OnGamePause();
	}

	/// <summary>
	/// The failed throw already incremented currentIndex, so stepping back returns that knife: a
	/// failed throw at index 2 takes currentIndex from 3 to 2, a fresh knife spawns with numKnives
	/// unchanged, and UI icon 2 returns.
	/// </summary>
	private void ContinueTheGame()
	{
		knifeController.currentIndex--;
		knifeController.KnifePrep(knifeController.numKnives, currentKnifeModel);
		boardController.isPlayable = true;
		uiController.UnremoveKnifeUI(knifeController.currentIndex);
		gamePlayable = true;

	}

	public int GetCurrentLevel()
	{
		return currentLevel;
	}

	/// <summary>
	/// Loads the saved record index or 13; a saved index past the last record resets to 13 and is
	/// saved.
	/// </summary>
	private void StartChallengeMode()
	{
		isChallengeMode = true;
		uiController.UISetupChallengeMode();

		// using a saved challenge level
		if (PlayerPrefs.HasKey(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL))
		{
			challengeLevel = PlayerPrefs.GetInt(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL);
		}

		if (challengeLevel >= KHGameConsts.NUMBER_LOCAL_CONTENTS)
		{
			challengeLevel = 13;
			PlayerPrefs.SetInt(KHGameConsts.CHALLENGE_MODE_SAVED_LEVEL, challengeLevel);
		}

		CleanTheMess();
		uiController.UIClean();
		boardController.ResetBoardConfig();
		fruitsController.ResetFruitsConfig();
		currentScore = 0;
		currentFruitsHit = 0;
		FruitHitPerLevel = 0;
		currentBoardModelIndex = 0;
		gamePlayable = true;

		boardController.StartLoading(false, challengeLevel);
		boardController.SetSpeed(m_speedLow[challengeLevel], m_speedMed[challengeLevel], m_speedHigh[challengeLevel]);

		uiController.SetStageUI(challengeLevel - 12);

		LoadALevel(challengeLevel);
	}

	public void SetIsChallengeMode(bool t)
	{
		isChallengeMode = t;
	}

	public bool isThisChallengeMode()
	{
		return isChallengeMode;
	}

	/// <summary>
	/// Names with no case here, including EVENT_GAME_WIN and EVENT_GAME_PAUSE, are ignored.
	/// </summary>
	public void EventsCenter(string eventName)
	{
		switch (eventName)
		{
			case KHGameConsts.EVENT_LEVEL_WIN:
				GoNextLevel();
				break;
			case KHGameConsts.EVENT_LEVEL_LOSE:
				boardController.TwitchTheBoard(boardController.evenmoreShakeAngle);
				StartCoroutine(PauseTheGame());
				break;
			case KHGameConsts.EVENT_GAME_START:
				StartTheGame();
				break;
			case KHGameConsts.EVENT_GAME_CONTINUE:
				ContinueTheGame();
				break;
			case KHGameConsts.EVENT_GAME_STOP:
				StopTheGame();
				break;
			case KHGameConsts.EVENT_CHALLENGE_START:
				StartChallengeMode();
				break;
		}
	}

	public void CollisionsHandleCenter(string type)
	{
		switch (type)
		{
			// A board hit is the only thing that scores; fruit hits feed the two fruit counters
			// instead.
			case KHGameConsts.COLLIDE_BOARD:
				currentScore++;
				boardController.TwitchTheBoard(boardController.shakeAngle);
				fxController.PlayBoardHitFx();
				uiController.SetScoreUI(currentScore);
				break;
			case KHGameConsts.COLLIDE_FRUIT:
				currentFruitsHit++;
				FruitHitPerLevel++;
				fxController.PlayFruitsHitFx();
				uiController.SetFruitsHitUI(currentFruitsHit);
				break;
		}
	}

	// loads a neccessary board with content
	private void LoadALevel(int lvl)
	{
		// Record indexes divisible by 3 (0, 3, 6, ...) get a random donut model from 1 to 14; all
		// others use model 0.
		if (lvl % 3 == 0)
		{
			currentBoardModelIndex = Random.Range(1, KHGameConsts.NUMBER_DONUTS_MODELS);
			boardController.BoardSpawn(currentBoardModelIndex);
		}
		else
		{
			currentBoardModelIndex = 0;
			boardController.BoardSpawn(0);
		}

		// Pre-placed knife and fruit counts come from the split angle lists, so an empty angle
		// string spawns none.
		preknivesController.SetPreKnivesAngles(m_preKnivesAngles[lvl]);
		preknivesController.PreKnivesSpawn(currentKnifeModel, m_preKnivesAngles[lvl].Count);

		knifeController.KnifePrep(m_numKnives[lvl], currentKnifeModel);
		uiController.SetKnivesUI(m_numKnives[lvl]);

		fruitsController.SetFruitsAngles(m_fruitsAngles[lvl]);
		fruitsController.FruitsSpawn(m_fruitsAngles[lvl].Count);

		gamePlayable = true;
	}

	private void CleanTheMess()
	{
		CleanDonut();
		CleanKnives();
		CleanFruits();
		CleanEffects();
	}

	private void CleanEffects()
	{
		fxController.EffectsClean();
	}

	private void CleanFruits()
	{
		fruitsController.FruitsClean();
	}

	private void CleanKnives()
	{
		preknivesController.PreKnivesClean();
		// KnifeResetValues zeroes numKnives and currentIndex, so KnifePrep must run again before a
		// throw can happen.
		knifeController.KnifeClean();
		knifeController.KnifeResetValues();
	}

	private void CleanDonut()
	{
		boardController.isPlayable = false;
		boardController.BoardClean();
		boardController.StopPlaying();
	}

	public void FruitsJump()
	{
		// Only raises the flag; the hop starts on the fruits controller's next Update.
		fruitsController.doJump = true;
	}

	public void RemoveKnifeUI(int index)
	{
		// KnifeThrow passes the index before it is incremented, so the first throw removes icon 0.
		uiController.RemoveKnivesUI(index);
	}
}
