/// <summary>
/// Step of the splash start-up, kept so that Retry can rerun the step that failed.
/// </summary>
public enum SplashLoadingStatus
{
    LoadConfigCache,
    GameVersion,
    GameSetting,
    SongData,
    UserLevel,
    Localization,
    IapData
}
