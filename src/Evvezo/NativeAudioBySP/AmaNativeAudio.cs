using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Runtime.InteropServices;
using System.IO;
using Evvezo.Utils;

namespace Evvezo.NativeAudioBySP
{
	/// <summary>
	/// Plain singleton wrapping the NativeAudio plugin. isLoad turns on after any successful main
	/// or pad load, and every guarded call is a no-op with a warning until then.
	/// </summary>
	public class AmaNativeAudio : Singleton<AmaNativeAudio> {
		AndroidJavaClass javaClass;
		#region External_C_method_call

		const string IMPORT = "NativeAudio";
		bool isLoad = false;
        bool hasInited = false;

		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_MagicBeatAudioControl(int samplerate, int buffersize);

		//Background music: file, offset, length, bpm and first beat in ms
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onSettingMusicPlayer(string filePath, int fileAoffset, int fileAlength, int bpm, int firstBeatms);

		//Pad audio by index: file, offset, length, index, bpm and first beat in ms
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onLoadPadAudio(string filePath, int fileAoffset, int fileAlength, int index, int bpm, int firstBeatms);

		//Control play bg, true = play, false = pause
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onPlayPause(bool play);

		//set change pitch, when play music speed != 1, true = apply pitch , false = just to change speed
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onSetChangePitch(bool changePitch);

		//play Pitch for Bg from 0-1 = decrease, 1 = normal, > 1 = increase
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onChangePitch(float pitch);

		//seek for seconds 
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onSeek(float seek);

		//Play Background Pad from 0->15
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onPlayPad(int index);

		//play BG at time ms, volume = 0 -> 1, pitch
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onPlayAtPosition(long location, float volume, float pitch);

		//Seek to time ms
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onSeekTo(long location);

		//Change the volume for bg: 0 -1
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onChangeVolume(float volume);

		//Change the volume for pad: 0 -1
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onChangePadVolume(float volume);

		//Check if bg is playing, return bool
		[DllImport (IMPORT)]
		public static extern bool UnityPlayerActivity_onIsPlay();

		//Length of bg in ms
		[DllImport (IMPORT)]
		public static extern int UnityPlayerActivity_onClipLength();

		//Get current time in ms
		[DllImport (IMPORT)]
		public static extern float UnityPlayerActivity_onCurrentTimeInClip();

		//Get Current Volume
		[DllImport (IMPORT)]
		public static extern float UnityPlayerActivity_onGetCurrentVolume();


		//Release old data ram when play new music!
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onReleaseData ();

		//Change volume + pitch
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onChangeVolumeAndPitch(float volume, float pitch);


		//Change crossfader
		[DllImport (IMPORT)]
		public static extern void	UnityPlayerActivity_onCrossfader(int value);

		//FX Select
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onFxSelect(int value);

		//FX OFF
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onFxOff();

		//FX Value
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onFxValue(int value);

		//Check app is background or foreground
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onSetBackground(bool isBackground);

		////RECORD
		//Init record with path
		//PathTemp & pathDesc :File name and folder
		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onInitRecord(string pathTemp, string pathDesc);

		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onStartRecord();

		[DllImport (IMPORT)]
		public static extern void UnityPlayerActivity_onStopRecord();
		#endregion
		bool isLog = true;
		public void Init()
		{
            // Init runs once; later calls are ignored, so sample rate and buffer size are fixed
            // from the first call.
            if (hasInited)
            {
                return;
            }
			bool changePitch = false;
			// Fallbacks used below API 17 or when the device properties are unavailable.
			int sampleRate = 44100;
			int buffersize = 512;

			int _SDKVersion = GetSDKLevel();
			ShowLog("Init() NativeAudio Android SDK version: " + _SDKVersion);
			if(_SDKVersion >=17)
			{

				AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject playerActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject audioManager = playerActivity.Call<AndroidJavaObject>("getSystemService", "audio");

				// Uses the device's native output rate and buffer size to keep latency low.
				string sampleRateText = audioManager.Call<string> ("getProperty", "android.media.property.OUTPUT_SAMPLE_RATE");
				string bufferSizeText = audioManager.Call<string> ("getProperty", "android.media.property.OUTPUT_FRAMES_PER_BUFFER");
				ShowLog("Init() Audio Sample rate: " + sampleRateText);
				ShowLog("Init() Audio Buffer size: " + bufferSizeText);

				if (sampleRateText != null && bufferSizeText != null)
				{
					// If parsing fails, TryParse writes 0 rather than keeping the fallback.
					int.TryParse(sampleRateText, out sampleRate);
					int.TryParse(bufferSizeText, out buffersize);
				}
			}

			UnityPlayerActivity_MagicBeatAudioControl(sampleRate, buffersize);
			UnityPlayerActivity_onSetChangePitch(changePitch);
            hasInited = true;
		}

		public FileDataInfo GetFileInfo(string filePath, bool isLocal)
		{
			string fileName = filePath;
			FileDataInfo fileInfo = new FileDataInfo();
			// The Java helper resolves a path (asset or file) into the file name, offset and
			// length the native loaders expect.
			javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
            string res = javaClass.CallStatic<string>("GetFileInfoFromUnity", filePath, isLocal, fileName);
            Debug.LogError("AAAA GetFileInfo:" + res);
            fileInfo.Init(res);
			return fileInfo;
		}

		public int GetSDKLevel()
		{
			return Singleton<MobileNativeService>.Instance.GetAndroidSDKVersion ();
		}

		public void SetActiveLog(bool isLog)
		{
			this.isLog = isLog;
		}

		public bool IsLoadedSP()
		{
			return isLoad;
		}

        public bool LoadMainBGMusicPlayer(string filePath, bool isLocal, int bpm, int firstBeatms)
		{
            // Relative downloaded paths are resolved under persistentDataPath; absolute existing
            // paths pass through unchanged.
            if(!isLocal && !File.Exists(filePath))
            {
                filePath = Application.persistentDataPath + "/" + filePath;
            }

            Debug.LogError("LoadMainBGMusicPlayer Full Path:" + filePath+"/"+ isLocal);
            FileDataInfo fileInfo = GetFileInfo(filePath, isLocal);
			// A zero-length result is treated as a failure even when result is true.
			if (fileInfo.result && fileInfo.fileLength > 0)
			{
				UnityPlayerActivity_onSettingMusicPlayer(fileInfo.fileName, fileInfo.fileOffset, fileInfo.fileLength, bpm, firstBeatms);
                isLoad = true;
				ShowLog("LoadMusicPlayer() File Exists to get Native Audio,"+ JsonUtility.ToJson(fileInfo));
                return true;
			}
            return false;
		}

		/////
		/// filepath: path of sp file
		/// index: index of background music
		/// return true = succceess, false = failed to load to play 
		//

		//true = sucess load sp file for background pad music
		public bool LoadPadAudioFile(string filePath, bool isLocal, int index, int bpm, int firstBeatms)
		{
            if (!isLocal)
            {
                // Unlike the main loader, a non-local pad path is always prefixed, even if it is
                // already absolute.
                filePath = Application.persistentDataPath + "/" + filePath;

            }

            Debug.LogError("LoadPadAudioFile Full Path:" + filePath);
            FileDataInfo fileInfo = GetFileInfo(filePath, isLocal);
			if (fileInfo.result && fileInfo.fileLength > 0)
			{
				UnityPlayerActivity_onLoadPadAudio(fileInfo.fileName, fileInfo.fileOffset, fileInfo.fileLength, index, bpm, firstBeatms);
                isLoad = true;
                ShowLog("LoadMusicPlayer() Load Pad Native Audio:"+ index+","+JsonUtility.ToJson(fileInfo));

                return true;
			}
            return false;
		}

		/// <summary>
		/// Play the pad audio.
		/// </summary>
		/// <param name="index">Index from 0-15</param>
		public void PlayPadAudio(int index)
		{
			if (!isLoad)
            {
                ShowLog("PlayPadAudio Not load audio file by Native", LogType.Warning);
                return;
			}
			UnityPlayerActivity_onPlayPad (index);
		}
			
		//Release old data ram when play new music!
		public void ReleaseOldData ()
		{
			UnityPlayerActivity_onReleaseData ();
		}

		public float GetClipLength()
		{
			if (!isLoad)
            {
                ShowLog("UnityGetClipLength() Not load audio file by Native", LogType.Warning);
                // Returns 1 s, not 0, when nothing is loaded.
                return 1;
			}
			// Native length is in ms: 183500 becomes 183.5 s.
			return UnityPlayerActivity_onClipLength () / 1000.0f;
		}

		public float GetCurrentVolume()
		{
			if (!isLoad)
            {
                ShowLog("GetCurrentVolume() Not load audio file by Native", LogType.Warning);
                return 1;
			}
			return UnityPlayerActivity_onGetCurrentVolume ();
		}

		public float GetCurrentTimeInClip()
		{
			if (!isLoad)
            {
                ShowLog("GetCurrentTimeInClip() Not load audio file by Native", LogType.Warning);
                return 0;
			}
			// ms to seconds: 2500 becomes 2.5.
			return UnityPlayerActivity_onCurrentTimeInClip () / 1000.0f;
		}

		public bool IsPlay()
		{
			if (!isLoad)
            {
                ShowLog("IsPlay() Not load audio file by Native", LogType.Warning);
                return false;
			}

            return UnityPlayerActivity_onIsPlay();
		}

		/// <summary>
		/// The argument is passed as the native play flag: true plays, false pauses.
		/// </summary>
		public void SetPlayOrPause(bool play)
		{
			if (!isLoad)
            {
                ShowLog("SetPlayOrPause Not load audio file by Native", LogType.Warning);
                return;
            }
            UnityPlayerActivity_onPlayPause(play);
        }

		//prepare for sp file when load first time
		//We will play it in mute state
		public void PlayMuteAtStart()
		{
			if (!isLoad) {
                ShowLog("UnityPlayMuteAtStart Not load audio file by Native", LogType.Warning);
                return;
			}
			// Starts at position 0 with volume 0 and pitch 1, to prime the native player.
			UnityPlayerActivity_onPlayAtPosition (0,0,1);
		}

		//This one for user not auto, please call first time
		public void OnSeekTo(long timeMS)
		{
			if (!isLoad)
            {
                ShowLog("OnSeekTo Not load audio file by Native", LogType.Warning);
                return;
            }
            UnityPlayerActivity_onSeekTo(timeMS);
        }

		public void PlayAtPostion(long timeMS, float volume, float pitch)
		{
			if (!isLoad) {
                ShowLog("UnityPlayAtPostion Not load audio file by Native", LogType.Warning);

                return;
            }
            UnityPlayerActivity_onPlayAtPosition (timeMS, volume, pitch);
		}

		// speed = pitch then volume after play
		public void PlayChangePitchAndVolume(float volume, float pitch)
		{
			if (!isLoad) {
                ShowLog("PlayChangePitchAndVolume Not load audio file by Native", LogType.Warning);
                return;
            }
            UnityPlayerActivity_onChangeVolumeAndPitch (volume, pitch);
		}

		public void OnChangePitch(float pitch)
		{
			if (!isLoad)
            {
                ShowLog("UnityChangePitch Not load audio file by Native", LogType.Warning);
                return;
			}

            UnityPlayerActivity_onChangePitch (pitch);
		}

		public void OnChangeVolume(float volume)
		{
			if (!isLoad)
            {
                UnityEngine.Debug.LogWarning("Unity UnityChangePitch Not load SP file");
                return;
			}
            UnityPlayerActivity_onChangeVolume (volume);
		}

		public void SetLog(bool isShowLog)
		{
			this.isLog = isShowLog;
		}

        public void ShowLog(string log, LogType logType =  LogType.Log)
		{
			if (isLog)
			{
				switch(logType)
				{
                    case LogType.Assert:
                        break;
                    case LogType.Error:
                        {
                            Debug.LogError("AmaNativeAudio->" + log);
                        }
                        break;
                    case LogType.Exception:
                        {
                            Debug.LogError("AmaNativeAudio Exception->" + log);
                        }
                        break;
                    case LogType.Warning:
                        {
                            Debug.LogWarning("AmaNativeAudio->" + log); ;
                        }
                        break;
                    case LogType.Log:
                        {
                            Debug.Log("AmaNativeAudio->" + log);
                        }
                        break;
				}
			}
        }
	}
}
