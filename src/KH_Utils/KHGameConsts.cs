/*
 * Holds the string codes the controllers exchange, config keys with their default values, and
 * counts that bound level records and model choices.
 */
using UnityEngine;

namespace KH_Utils
{
	public class KHGameConsts
	{
		/// <summary>
		/// KHKnifeController compares the collision tag string each knife reports against these.
		/// </summary>
		public const string COLLIDE_BOARD = "Gameboard";
		public const string COLLIDE_KNIFE = "Knife";
		public const string COLLIDE_FRUIT = "Fruit";

		/// <summary>
		/// Event codes passed to KHGameOperator.EventsCenter, which switches on them by exact
		/// string value.
		/// </summary>
		public const string EVENT_LEVEL_WIN = "winlvl";
		public const string EVENT_LEVEL_LOSE = "loselvl";
		public const string EVENT_GAME_START = "startgame";
		public const string EVENT_GAME_WIN = "wingame";
		public const string EVENT_GAME_PAUSE = "pausegame";
		public const string EVENT_GAME_CONTINUE = "continuegame";
		public const string EVENT_GAME_STOP = "stopgame";
		public const string EVENT_CHALLENGE_START = "startchallenge";

		// analytic
		public const string EVENT_START_GAME = "Game_Start";

		/// <summary>
		/// Keys in analytics event payloads; ANALYTIC_MAX_LEVEL also serves as the PlayerPrefs key
		/// for the saved highest level.
		/// </summary>
		public const string ANALYTIC_CURRENT_LEVEL = "CurrentLevel";
		public const string ANALYTIC_SONG_NAME = "SongName";
		public const string ANALYTIC_TIME_PLAY = "TimeToPlay";
		public const string ANALYTIC_TOTAL_TIME_PLAY = "TotalTimeToPlay";
		public const string ANALYTIC_NUMBER_BLADE = "NumberOfBlade";
		public const string ANALYTIC_NUMBER_CHERRY = "NumberOfCherry";
		public const string ANALYTIC_RESULT = "Result";
		public const string ANALYTIC_TOTAL_NUMBER_CHERRY = "TotalNumberOfCherry";
		public const string ANALYTIC_MAX_LEVEL = "Max_Level";

		public const string ANALYTIC_START_SESSION = "Start_Session";
		public const string ANALYTIC_END_GAME = "End_Game";
		public const string ANALYTIC_LEVEL_END = "Level_End";

		/// <summary>
		/// Count of level records; KHGameOperator sizes its angle arrays by it and wraps normal
		/// levels modulo it, so it must stay equal to the config record count.
		/// </summary>
		public const int NUMBER_LOCAL_CONTENTS = 28;
		/// <summary>
		/// Used as exclusive upper bounds: Random.Range draws knife models 0 to 13, and donut
		/// models 1 to 14 with model 0 kept for levels not divisible by 3.
		/// </summary>
		public const int NUMBER_KNIVES_MODELS = 14;
		public const int NUMBER_DONUTS_MODELS = 15;
		/// <summary>
		/// Matches the fifteen record indexes, 13 through 27, that challenge mode plays.
		/// </summary>
		public const int NUMBER_CHALLENGE_LEVELS = 15;

		// main config
		public const string CONFIG_KNIFE_THROW_FORCE = "ConfigKnifeThrowForce";
		public const string CONFIG_KNIFE_SIZE = "ConfigKnifeSize";
		public const string CONFIG_DONUT_ROTATION_SPEED_OFFSET = "ConfigDonutRotationSpeedOffset";
		public const string CONFIG_DONUT_SHAKE_ANGLE = "ConfigDonutShakeAngle";
		public const string CONFIG_FRUITS_SIZE = "ConfigFruitsSize";
		public const string CONFIG_FRUITS_JUMP_DISTANCE = "ConfigFruitsJumpDistance";
		public const string CONFIG_KNIFE_DEPTH_IN_DONUT = "ConfigKnifeDepthInDonut";

		// config values
		public const float CONFIG_VALUES_KNIFE_THROW_FORCE = 130.0f;
		public const float CONFIG_VALUES_KNIFE_SIZE = 0.85f;
		public const float CONFIG_VALUES_DONUT_ROTATION_SPEED_OFFSET = 0.9f;
		public const float CONFIG_VALUES_DONUT_SHAKE_ANGLE = 8.0f;
		public const float CONFIG_VALUES_FRUITS_SIZE = 0.6f;
		public const float CONFIG_VALUES_FRUITS_JUMP_DISTANCE = 1.5f;
		public const float CONFIG_VALUES_KNIFE_DEPTH_IN_DONUT = 0.7f;

		
		public const int RNG_MAX_RANGE_BEFORE_DUPLICATE = 3;
		
		public const int DELAY_TIME_BETWEEN_INTERTITIAL_ADS = 30; // seconds
		public const int DELAY_GAME_BETWEEN_INTERTITIAL_ADS = 3; // number of game
		public const int ADD_DELAY_TIME_AFTER_VIDEO_REWARD = 15; // seconds

		// challenge mode
		public const string CHALLENGE_MODE_SAVED_LEVEL = "ChallengeModeSavedLevel";
	}
}
