/*
 * Forwards audio requests to the AmaNativeAudio singleton: one main background track that is
 * loaded, seeked, paused, polled and set in volume, plus indexed pad sound effects. Background
 * state and recording go to static methods on AmaNativeAudio rather than through the Singleton
 * instance. Times arrive in seconds as floats and are turned into whole milliseconds before
 * seeking. Initial ignores its GameObject argument and only initialises the native player.
 */
using UnityEngine;
using Evvezo.Utils;

public class AudioByNativeSPProxy : AudioBaseProxy
{
    public void Initial(GameObject main)
    {
        Evvezo.Utils.Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.Init();
    }

    public void PlaySoundEffect(int index)
    {
        Evvezo.Utils.Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.PlayPadAudio(index);
    }

    public void StopMainGamePlayAudio()
    {
        Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.SetPlayOrPause(false);
    }

    /// <summary>
    /// Starts from the beginning by seeking to 0 ms; it does not call SetPlayOrPause.
    /// </summary>
    public void PlayMainGamePlayAudio()
    {
        Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.OnSeekTo(0);
    }

    public void PlayMainGamePlayAudioSeekTime(float time)
    {
        // The cast truncates toward zero, so 1.2345 seconds becomes 1234 ms.
        long milisecondsSeek = (long)(time * 1000);
        Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.OnSeekTo(milisecondsSeek);
    }

    public void SeekMainGamePlayAudio(float seekTime)
    {
        // Keeps the fraction, as PlayMainGamePlayAudioSeekTime does: 2.5 s becomes 2500 ms.
        Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.OnSeekTo((long)(seekTime * 1000));
    }

    /// <summary>
    /// Passes the negation, so isPause true sends false, the same value StopMainGamePlayAudio
    /// sends.
    /// </summary>
    public void PauseMainGamePlayAudio(bool isPause)
    {
        Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.SetPlayOrPause(!isPause);
    }

    public void InitSoundEffect(string path, int index, bool isLocal, int bpm, int firstBeatms)
    {
        // The native call takes isLocal before index, a different order from this method's
        // parameters.
        Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.LoadPadAudioFile(path, isLocal, index, bpm, firstBeatms);

    }

    public void InitMainGamePlayAudio(string path, bool isLocal, int bpm, int firstBeatms)
    {
        Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.LoadMainBGMusicPlayer(path, isLocal, bpm, firstBeatms);
    }

    public float GetCurrentMaingameAudioTime()
    {
        return Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.GetCurrentTimeInClip();
    }

    /// <summary>
    /// Floors the reported length at 1 second: a length of 0 or 0.4 is returned as 1, while 3.2
    /// stays 3.2.
    /// </summary>
    public float GetDurationMaingameAudio()
    {
        float clipLength = Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.GetClipLength();
        if (clipLength < 1f)
        {
            clipLength = 1f;
        }
        return clipLength;
    }

    public void SetVolumeMaingameAudio(float volume)
    {
        Singleton<Evvezo.NativeAudioBySP.AmaNativeAudio>.Instance.OnChangeVolume(volume);
    }

    public void ResetMaingameAudio()
    {

    }

    public void ResetDataEffectAudio()
    {
    }

    public void SetInBackground(bool isBackground)
    {
        Evvezo.NativeAudioBySP.AmaNativeAudio.UnityPlayerActivity_onSetBackground(isBackground);
    }

    public void InitRecordAudio(string pathTemp, string pathDesc)
    {
        Evvezo.NativeAudioBySP.AmaNativeAudio.UnityPlayerActivity_onInitRecord(pathTemp, pathDesc);
    }

    public void StartRecordAudio()
    {
        Evvezo.NativeAudioBySP.AmaNativeAudio.UnityPlayerActivity_onStartRecord();
    }

    public void StopRecordAudio()
    {
        Evvezo.NativeAudioBySP.AmaNativeAudio.UnityPlayerActivity_onStopRecord();
    }
}
