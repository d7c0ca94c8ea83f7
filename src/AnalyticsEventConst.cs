/// <summary>
/// Holds the event names handed to analytics logging as compile-time string constants, so every
/// caller uses the same text. Some values are string.Format templates with {0} or {1} slots.
/// Several fixed values are those templates already filled in with a tutorial number, so a caller
/// can use either the template or the ready-made name. Because these are const, their values are
/// copied into calling code when it is compiled, and a changed value takes effect in a caller only
/// after that caller is rebuilt.
/// </summary>
public class AnalyticsEventConst {
    public const string Init_IAP = "Init_IAP";

    public const string TUTORIAL_SCREEN = "Tutorial_Screen_{0}";

    public const string TUTORIAL_SCREEN_START = "Tutorial_Screen_{0}_Start";

    public const string TUTORIAL_SCREEN_1 = "Tutorial_Screen_1";

    public const string TUTORIAL_SCREEN_1_START = "Tutorial_Screen_1_Start";

    public const string TUTORIAL_SCREEN_2 = "Tutorial_Screen_2";

    public const string TUTORIAL_SCREEN_2_START = "Tutorial_Screen_2_Start";

    public const string TUTORIAL_PASS = "Tutorial_{0}_Pass";

    public const string TUTORIAL_FAIL = "Tutorial_{0}_Fail";

    public const string TUTORIAL_1_PASS = "Tutorial_1_Pass";

    public const string TUTORIAL_1_FAIL = "Tutorial_1_Fail";

    public const string TUTORIAL_2_PASS = "Tutorial_2_Pass";

    public const string TUTORIAL_2_FAIL = "Tutorial_2_Fail";

    public const string TUTORIAL_3_PASS = "Tutorial_3_Pass";

    public const string TUTORIAL_3_FAIL = "Tutorial_3_Fail";

    public const string LEVEL_UP_1ST_SHOWN = "Level_Up_1st_Shown";

    public const string SONG_START = "Song_start";

    public const string SONG_FINISH = "Song_finish";

    public const string SONG_PURCHASE = "Song_purchase";

    public const string LEVEL_UP = "Level_Up";

    public const string PREVIEW = "Preview";

    public const string FAVORITE = "Favorite";

    public const string LOADING_FAIL = "Loading_Fail";

    public const string LOADING_FAIL_ACTION = "Loading_Fail_Action";

    public const string PAUSE = "Pause";

    public const string PAUSE_ACTION = "Pause_Action";

    public const string PRACTICE_MODE_SHOWN = "Practice_Mode_Shown";

    public const string PRACTICE_MODE_CLICK = "Practice_Mode_Click";

    public const string PRACTICE_MODE_ACCESS = "Practice_Mode_Access";

    public const string PRATICE_MODE_SONG_START = "Pratice_Mode_Song_Start";

    public const string PRATICE_SONG_LESSON = "Song_{0}_Lesson_{1}";

    public const string VIP_SCREEN_ACCESS = "VIP_Screen_Access";

    public const string VIP_MONTH = "VIP_Month";

    public const string VIP_YEAR = "VIP_Year";

    public const string VIP_THREE_MONTHS = "VIP_3_Months";

    public const string VIP_CANCEL = "VIP_Cancel";

    public const string VIP_RENEW_MONTH = "VIP_Renew_Month";

    public const string VIP_RENEW_THREE_MONTH = "VIP_Renew_Three_Month";

    public const string VIP_RENEW_YEAR = "VIP_Renew_Year";

    public const string CURRENCY_SCREEN_ACCESS = "Currency_Screen_Access";

    public const string LIKE_FANPAGE = "Like_Fanpage";

    public const string RATE_GAME = "Rate_Game";

    public const string REWARDED_VIDEO = "Rewarded_Video";

    public const string COVER_MODE_UNLOCKED_SHOWN = "Cover_Mode_Unlocked_Shown";

    public const string COVER_MODE_UNLOCKED_ACTION = "Cover_Mode_Unlocked_Action";

    public const string COVER_MODE_ACCESS = "Cover_Mode_Access";

    public const string CM_LOCAL_SONG_START = "CM_Local_Song_Start";

    public const string CM_ONLINE_SONG_START = "CM_Online_Song_Start";

    public const string COVER_MODE_SAVE = "Cover_Mode_Save";

    public const string PLAYLIST_ACCESS = "Playlist_Access";

    public const string PLAYLIST_REPLAY = "Playlist_Replay";

    public const string SFX_ACCESS = "SFX_Access";

    public const string SFX_SELECT = "SFX_Select";
}
