/*
 * MonoBehaviour for UI buttons that drives AmaSoundControl. It loads a main track and 16 pads from
 * local paths, or downloads a track, caches it under /Data/ and loads that. Every change to Status
 * refreshes the UI, which shows the control group only after a successful load. The other buttons
 * play, pause, seek, cycle through the pads, report native state and drive native recording.
 */
using System.Collections;
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

namespace Evvezo.NativeAudioBySP
{
    public class NativeAudioSamples : MonoBehaviour
    {
        public GameObject groupUIControl;
        public UnityEngine.UI.Text textInfo;
        static System.Action<bool> gc;
        private LoadingAudioStatus status = LoadingAudioStatus.None;
        /// <summary>
        /// Starts at -1 so that the first Stop call plays pad 0.
        /// </summary>
        private int index = -1;
        /// <summary>
        /// Writes go through this setter so that each change also runs UpdateUI.
        /// </summary>
        LoadingAudioStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                UpdateUI();
            }
        }

        // Use this for initialization
        void Start()
        {
        }
        private void Update()
        {

        }

        void UpdateUI()
        {
            if (Status == LoadingAudioStatus.Load_Success)
            {
                groupUIControl.SetActive(true);
            }
            else
            {
                groupUIControl.SetActive(false);
            }
            // Shows the enum name, such as Load_Fail.
            textInfo.text = Status.ToString();
        }

        public void LoadFileFromAssetSteam()
        {
            string pathSP = "x_song.mp3";
            // This second assignment replaces the first, so "test.mp3" is the path that gets
            // loaded.
            pathSP = "test.mp3";
            Debug.LogWarning("LoadFileFromAssetSteam:" + pathSP);
            Status = LoadingAudioStatus.Load_StreamingAsset;
            // The callback runs synchronously inside this call, so the log below already shows the
            // final Status.
            SingletonMono<AmaSoundControl>.Instance.LoadNativeMainAudioFromPath(pathSP, true, delegate (bool resNative)
            {
                if (resNative)
                {
                    Status = LoadingAudioStatus.Load_Success;
                }
                else {
                    Status = LoadingAudioStatus.Load_Fail;
                }
            });
            Debug.LogWarning("AAAA LoadNativeMainAudioFromPath:" + Status + "," + pathSP);


            string folderLoad = "Beat02/";
            // Pads 0–3 use .mp3 and 4–15 use .wav. For example, i = 2 gives Beat02/2.mp3 and i = 9
            // gives Beat02/9.wav.
            for (int i = 0; i < 16; i++)
            {
                string path = folderLoad + i + ".wav";
                if (i < 4)
                {
                    path = folderLoad + i + ".mp3";
                }
                // The pad callback is empty, so a failed pad load does not change Status.
                SingletonMono<AmaSoundControl>.Instance.LoadPathAudioFromPath(path, true, i, delegate (bool resNative2)
                 {

                 });
                Debug.LogWarning("AAAA LoadPathAudioFromPath:" + i + "," + Status + "," + folderLoad + i + ".wav");
            }
        }

        public void LoadFileFromInternet()
        {
            string url = "https://media.example/song/BurnInMe.mp3";
            Status = LoadingAudioStatus.Load_FromInternet;
            Debug.LogWarning("LoadFileFromInternet:" + url);
            Debug.LogWarning("AAAA Load Cache Internet:" + url);
            
            {
                // The cache name is "/Data/" plus the last segment of the URL; a URL ending in
                // song.mp3 gives /Data/song.mp3.
                string fileName = "/Data/" + System.IO.Path.GetFileName(url);
                if (FileUtilities.IsFileExist(fileName))
                {
                    LoadNative(url);
                }
                else
                {
                    // The callback receives null when the download fails.
                    StartCoroutine(DownloadAndCacheFile(url, true, delegate (WWW res) {
                        if(res != null)
                        {
                            LoadNative(url);
                        }
                        else
                        {
                            Status = LoadingAudioStatus.Load_Fail;
                        }
                    }));
                }
            }
            
        }

        private void LoadNative(string url)
        {
            string fileName = "/Data/" + System.IO.Path.GetFileName(url);
            // Passes a full writable path with isLocal false. AmaNativeAudio only prefixes
            // persistentDataPath when that path does not exist.
            string path = FileUtilities.GetWritablePath(fileName);
            Debug.LogError("AAA:" + path);
            SingletonMono<AmaSoundControl>.Instance.LoadNativeMainAudioFromPath(path, false, delegate (bool resNative)
            {

                    if (resNative)
                    {
                        Status = LoadingAudioStatus.Load_Success;
                    }
                    else
                    {
                        Status = LoadingAudioStatus.Load_Fail;
                    }
                Debug.LogError("LoadNative->LoadNativeMainAudioFromPath:" + Status);
            });
        }
       
        IEnumerator DownloadAndCacheFile(string url, bool isUseCache, System.Action<WWW> callback = null)
        {
            string finalURL = url;
            string fullPath = string.Empty;
            string fileCache = string.Empty;
            bool isNeedSave = false;
            if (isUseCache)
            {
                fileCache = "/Data/" + System.IO.Path.GetFileName(url);
                fullPath = Evvezo.Utils.FileUtilities.GetWritablePath(fileCache);
                if (Evvezo.Utils.FileUtilities.IsFileExist(fileCache))
                {
                    finalURL = "file://" + fullPath;
                }
                else
                {
                    isNeedSave = true;
                }
            }
            WWW www = new WWW(finalURL);
            yield return www;
            Debug.Log("Finish www:" + finalURL);
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                if (callback != null)
                {
                    callback(null);
                }
            }
            else
            {
                // Saves only on a fresh download, so a cached copy is not rewritten.
                if (isNeedSave && !string.IsNullOrEmpty(fileCache))
                {
                    Evvezo.Utils.FileUtilities.SaveFile(www.bytes, fileCache);
                }
                if (callback != null)
                {
                    callback(www);
                }
            }
            // The WWW is disposed after the callback returns, so callbacks must not keep it.
            www.Dispose();
        }
        public void GetInfo()
        {
            // Calls the native functions directly and skips AmaNativeAudio's loaded checks. The
            // time is raw milliseconds, not seconds.
            string info = "Info:" +AmaNativeAudio.UnityPlayerActivity_onCurrentTimeInClip() + "," + AmaNativeAudio.UnityPlayerActivity_onGetCurrentVolume() + "," + AmaNativeAudio.UnityPlayerActivity_onIsPlay();
            Debug.LogError(info);
            textInfo.text = info;
        }

        public void Play()
        {
            // Starts from 0 s at speed 1 and volume 1.
            SingletonMono<AmaSoundControl>.Instance.PlaySound(0, 1, 1);
        }

        public void Stop()
        {
            // Each call plays the next pad in turn: 0, 1, …, 15, then back to 0.
            index++;
            SingletonMono<AmaSoundControl>.Instance.PlayAudioPad(index % 16);
        }

        public void Pause()
        {
            SingletonMono<AmaSoundControl>.Instance.SetPause(true);
        }

        public void Seek10()
        {
            {
                // Seeks to 10000 ms through AmaNativeAudio directly, so AmaSoundControl's status
                // is unchanged.
                Singleton<AmaNativeAudio>.Instance.OnSeekTo(10 * 1000);

            }
        }

        public void InitRecord()
        {
            Debug.LogError("AAA InitRecord");
            // Asks for the external-storage write and audio-record permissions.
            Singleton<MobileNativeService>.Instance.RequestAndroidPermision(new string[] { "android.permission.WRITE_EXTERNAL_STORAGE", "android.permission.RECORD_AUDIO" });
            Debug.LogError("AAA InitRecord1");
            // Recording goes to temp.wav in the cache folder and is copied to temp.wav in the
            // external Music folder. StopRecord rebuilds these same paths.
            string pathTemp = Singleton<MobileNativeService>.Instance.GetTempolaryCachePath() + "/temp.wav";
            string pathDes = Singleton<MobileNativeService>.Instance.GetFullExternalPath("Music") + "/temp.wav";
            AmaNativeAudio.UnityPlayerActivity_onInitRecord(pathTemp, pathDes);
            Debug.LogError("AAA InitRecord Finish:" + pathTemp + "," + pathDes);
        }

        public void StartRecord()
        {
            Debug.LogError("AAA StartRecord");
            AmaNativeAudio.UnityPlayerActivity_onStartRecord();
            Debug.LogError("AAA StartRecord Finish");
        }

        public void StopRecord()
        {
            Debug.LogError("AAA StopRecord");
            AmaNativeAudio.UnityPlayerActivity_onStopRecord();
            Debug.LogError("AAA StopRecord Finish");

            string pathTemp = Singleton<MobileNativeService>.Instance.GetTempolaryCachePath() + "/temp.wav";
            string pathDes = Singleton<MobileNativeService>.Instance.GetFullExternalPath("Music") + "/temp.wav";

            // Logs the existence and size of the temp and destination files before the copy, for
            // comparison with the check after it.
            if (System.IO.File.Exists(pathTemp))
            {
                Debug.LogError("AAA StopRecord Temp exists:" + pathTemp);
                var fileInfo = new System.IO.FileInfo(pathTemp);
                Debug.LogError("AAA StopRecord Temp Info Length:" + fileInfo.Length);
            }

            if (System.IO.File.Exists(pathDes))
            {
                Debug.LogError("AAA StopRecord pathFile exists:" + pathDes);
                var fileInfo = new System.IO.FileInfo(pathDes);
                Debug.LogError("AAA StopRecord pathFile Info Length:" + fileInfo.Length);
            }

            // Overwrites the last recording's temp.wav in Music; throws when no temp file was written.
            System.IO.File.Copy(pathTemp, pathDes, true);
            Debug.LogError("AAA StopRecord Copy finish");
            // Confirms the copy by logging the destination size again.
            if (System.IO.File.Exists(pathDes))
            {
                Debug.LogError("AAA StopRecord pathFile exists2:" + pathDes);
                var fileInfo = new System.IO.FileInfo(pathDes);
                Debug.LogError("AAA StopRecord pathFile Info Length2:" + fileInfo.Length);
            }
        }
    }
}
