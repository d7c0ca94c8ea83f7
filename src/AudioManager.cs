using Evvezo.Utils;

/// <summary>
/// Plays the rhythm demo's song through AudioByNativeSPProxy (the native audio plug-in). The
/// music stops when the manager goes with its scene.
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{
    /// <summary>
    /// The song list has no tempo, so the plug-in gets 120 BPM with the first beat at 0 ms.
    /// </summary>
    const int DEFAULT_BPM = 120;
    const int DEFAULT_FIRST_BEAT_MS = 0;

    AudioBaseProxy audioProxy;

    AudioBaseProxy Proxy
    {
        get
        {
            if (audioProxy == null)
            {
                audioProxy = new AudioByNativeSPProxy();
                audioProxy.Initial(gameObject);
            }
            return audioProxy;
        }
    }

    /// <summary>
    /// Loads the song (isLocal: a path inside StreamingAssets) in place of the last one, paused at 0.
    /// </summary>
    public void InitialMusicLocalSong(string path, bool isLocal)
    {
        Proxy.InitMainGamePlayAudio(path, isLocal, DEFAULT_BPM, DEFAULT_FIRST_BEAT_MS);
    }

    /// <summary>
    /// Plays the song from the start.
    /// </summary>
    public void PlayMainGameAudio()
    {
        Proxy.PlayMainGamePlayAudio();
    }

    public void OnPauseGame(bool isPause)
    {
        Proxy.PauseMainGamePlayAudio(isPause);
    }

    public float GetDurationClip()
    {
        return Proxy.GetDurationMaingameAudio();
    }

    public float GetCurrentMainGameAudioTime()
    {
        return Proxy.GetCurrentMaingameAudioTime();
    }

    void OnDestroy()
    {
        if (audioProxy != null)
        {
            audioProxy.StopMainGamePlayAudio();
        }
    }
}
