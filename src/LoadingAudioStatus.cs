/// <summary>
/// Loading state of the native audio samples screen; its name is shown as the status text.
/// </summary>
public enum LoadingAudioStatus
{
    None,
    Load_StreamingAsset,
    Load_FromInternet,
    Load_Success,
    Load_Fail
}
