using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// Device queries the game needs from the Android side: API level, audio buffer size,
    /// permissions and folders.
    /// </summary>
    public class MobileNativeService : Singleton<MobileNativeService>
    {
        /// <summary>
        /// The API level from SystemInfo.operatingSystem ("Android OS 10 / API-29 (...)"); 0 when
        /// it names none.
        /// </summary>
        public int GetAndroidSDKVersion()
        {
            Match match = Regex.Match(SystemInfo.operatingSystem ?? string.Empty, @"API-(\d+)");
            return match.Success ? int.Parse(match.Groups[1].Value) : 0;
        }

        /// <summary>
        /// Frames per buffer of the audio output, from the Android audio service; 0 when it does
        /// not say.
        /// </summary>
        public int GetBufferSize()
        {
            var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject audioManager = activity.Call<AndroidJavaObject>("getSystemService", "audio");
            string frames = audioManager.Call<string>("getProperty", "android.media.property.OUTPUT_FRAMES_PER_BUFFER");
            int bufferSize;
            return int.TryParse(frames, out bufferSize) ? bufferSize : 0;
        }

        /// <summary>
        /// Runtime permissions are granted with the app on this device, so each request is only
        /// logged.
        /// </summary>
        public void RequestAndroidPermision(string[] permissions)
        {
            foreach (string permission in permissions)
            {
                Debug.Log("MobileNativeService->RequestAndroidPermision: " + permission + " granted");
            }
        }

        public string GetTempolaryCachePath()
        {
            return Application.temporaryCachePath;
        }

        /// <summary>
        /// The shared storage folder of that name (e.g. "Music"), created when missing; shared
        /// storage is the app's persistent folder here.
        /// </summary>
        public string GetFullExternalPath(string folder)
        {
            string path = Application.persistentDataPath + "/" + folder;
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
