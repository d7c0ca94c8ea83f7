/*
 * MonoBehaviour singleton that fronts the AmaNativeAudio singleton and tracks a playback status of
 * its own. Start adds an AudioSource if none is attached and initializes the native layer. A
 * successful main-track load marks the status READY, caches the clip length in seconds and starts
 * a muted play from 0. Playback calls take seconds and pass milliseconds to the native layer.
 * OnApplicationPause pauses on going to the background and resumes only what it paused itself.
 */
using UnityEngine;
using Evvezo.Utils;
using System;

namespace Evvezo.NativeAudioBySP
{
	public class AmaSoundControl : SingletonMono<AmaSoundControl> {

        public bool isShowLog = false;

		/// <summary>
		/// Set to READY by a successful main load, PLAYING by PlaySound, STOP by StopSound and
		/// PAUSE_BY_BACKGROUND by OnApplicationPause, which is the only place that reads it.
		/// </summary>
		AmaSoundStatus audioStatus = AmaSoundStatus.UNKNOWN;
		AudioSource audioSource;
		AudioClip mainClip;

		/// <summary>
		/// Clip length in seconds. It is 1 when read before any native load, because GetClipLength
		/// falls back to 1 in that case.
		/// </summary>
		float timeClip = 0;

		private AmaSoundStatus GetStatus()
		{
			return audioStatus;
		}

		// Use this for initialization
		void Start () {			
			if (audioSource == null) {
				audioSource = gameObject.AddComponent<AudioSource> ();
			}		
			Init ();
		}

		void Init()
		{
            // The log flag is set before Init so that Init's own log lines obey it. Init returns
            // at once on later calls.
            Singleton<AmaNativeAudio>.Instance.SetActiveLog(isShowLog);
			Singleton<AmaNativeAudio>.Instance.Init ();
		}

		public void LoadNativeMainAudioFromPath(string path, bool isLocal, Action<bool> action)
		{
            // The main track is always loaded with bpm 120 and a first beat at 0 ms.
            if (Singleton<AmaNativeAudio>.Instance.LoadMainBGMusicPlayer(path, isLocal, 120, 0))
			{
				this.audioStatus = AmaSoundStatus.READY;
				// SetupInfo comes after the native load because the clip length is read from the
				// native layer.
				this.SetupInfo ();
				this.SetupForReduceLatency ();
                if (action != null)
                {
                    action(true);
                }
			}
			else
            {
                if (action != null)
                {
                    action(false);
                }
            }
		}

        public void LoadPathAudioFromPath(string path, bool isLocal, int index, Action<bool> action)
        {
            // Pads are loaded with bpm 105. The status is left unchanged.
            if (Singleton<AmaNativeAudio>.Instance.LoadPadAudioFile(path, isLocal, index, 105, 0))
            {
                if (action != null)
                {
                    action(true);
                }
            }
            else
            {
                if (action != null)
                {
                    action(false);
                }
            }
        }

        public void PlayAudioPad(int index)
        {
            Singleton<AmaNativeAudio>.Instance.PlayPadAudio(index);
        }

		public void LoadAudioClip(AudioClip clip)
		{
			mainClip = clip;
			audioSource.clip = mainClip;
			this.SetupInfo ();
			this.SetupForReduceLatency ();
        }

		void SetupInfo()
		{
			// Reads the length from the native player, not from mainClip.
			timeClip = Singleton<AmaNativeAudio>.Instance.GetClipLength();
		}

		public void SetupForReduceLatency()
		{
			// Plays from 0 ms at volume 0 and pitch 1. It only warns if nothing is loaded.
			Singleton<AmaNativeAudio>.Instance.PlayMuteAtStart ();
		}
			

		public void StopSound()
		{
			audioStatus = AmaSoundStatus.STOP;
			Singleton<AmaNativeAudio>.Instance.SetPlayOrPause (false);
			// After pausing, the pitch is set to 0.
			Singleton<AmaNativeAudio>.Instance.OnChangePitch (0);
		}

		public void PlaySound(float fromTime, float _speed, float volume)
		{
			audioStatus = AmaSoundStatus.PLAYING;

			// For example, 2.5 s becomes 2500 ms. The cast truncates any fraction of a
			// millisecond.
			long seek = (long)(fromTime * 1000.0f);
			
			Singleton<AmaNativeAudio>.Instance.PlayAtPostion (seek, volume, _speed);
			Singleton<AmaNativeAudio>.Instance.OnSeekTo (seek);
		}

		public bool IsPlaying()
		{
			return Singleton<AmaNativeAudio>.Instance.IsPlay();
		}

		public void SetPause(bool isPause)
		{
			// The argument is inverted because the native flag means true = play.
			Singleton<AmaNativeAudio>.Instance.SetPlayOrPause (!isPause);
		}

		float GetTimeInPlayNow()
		{
			return Singleton<AmaNativeAudio>.Instance.GetCurrentTimeInClip();
		}

		public float GetCurrentClipLength()
		{
			return timeClip;
		}

		public void OnApplicationPause(bool pause) {
			if (pause) {
				if (this.IsPlaying ()) {
					audioStatus = AmaSoundStatus.PAUSE_BY_BACKGROUND;
					this.SetPause (true);
				}
			} else {
				// Only playback that was paused by going to the background resumes; a pause from
				// SetPause(true) stays paused.
				if (audioStatus == AmaSoundStatus.PAUSE_BY_BACKGROUND) {
					audioStatus = AmaSoundStatus.PLAYING;
					this.SetPause (false);
				}
			}
        }

        public void ShowLog(string log, LogType logType = LogType.Log)
        {
            if (isShowLog)
            {
                switch (logType)
                {
                    case LogType.Assert:
                        break;
                    case LogType.Error:
                        {
                            Debug.LogError("AmaSoundControl->" + log);
                        }
                        break;
                    case LogType.Exception:
                        {
                            Debug.LogError("AmaSoundControl Exception->" + log);
                        }
                        break;
                    case LogType.Warning:
                        {
                            Debug.LogWarning("AmaSoundControl->" + log); ;
                        }
                        break;
                    case LogType.Log:
                        {
                            Debug.Log("AmaSoundControl->" + log);
                        }
                        break;
                }
            }
        }
    }
}
