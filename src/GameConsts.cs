/// <summary>
/// Global constants of the song demo (the knife game keeps its own in KH_Utils.KHGameConsts).
/// </summary>
public static class GameConsts
{
    public static bool IS_ACTIVE_LOG = true;

    /// <summary>
    /// Fixed warm-up in seconds added to the measured audio latency.
    /// </summary>
    public const float TIME_LATENCY_WARNUP_AUDIO = 0.05f;

    /// <summary>
    /// Seconds the gameplay clock lags the audio clock; SplashScene sets it from the latency table.
    /// </summary>
    public static float TIME_DELAY_REALTIME_AUDIO_SYNC = TIME_LATENCY_WARNUP_AUDIO;
}
