/// <summary>
/// Result of a config download. DONE is the name SplashScene waits for and Success the one
/// LoadConfigBase produces: one value under two names.
/// </summary>
public enum LoadingConfigStatus
{
    Failed,
    Success,
    DONE = Success
}
