using UnityEngine;

/// <summary>
/// Main-track player behind AudioManager; AudioByNativeSPProxy plays through the native audio
/// plug-in. Times are in seconds.
/// </summary>
public interface AudioBaseProxy
{
    void Initial(GameObject main);
    void InitMainGamePlayAudio(string path, bool isLocal, int bpm, int firstBeatms);
    void PlayMainGamePlayAudio();
    void PauseMainGamePlayAudio(bool isPause);
    void StopMainGamePlayAudio();
    float GetCurrentMaingameAudioTime();
    float GetDurationMaingameAudio();
}
