/// <summary>
/// Playback state kept by AmaSoundControl.
/// </summary>
public enum AmaSoundStatus
{
    UNKNOWN,
    READY,
    PLAYING,
    STOP,
    PAUSE_BY_BACKGROUND
}
