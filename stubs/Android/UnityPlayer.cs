// Stand-in for the Android Java side of Unity (com.unity3d.player.UnityPlayer, android.app.Activity, android.media.AudioManager), reached through AndroidJavaClass.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly android.app.Activity currentActivity = new android.app.Activity();

        /// <summary>Sends the message to the active object of that name (or path), as Unity's Java bridge does.</summary>
        public static void UnitySendMessage(string obj, string method, string arg)
        {
            GameObject target = GameObject.Find(obj);
            if (target == null)
            {
                Debug.LogWarning("[Android] UnitySendMessage: no object '" + obj + "' for " + method + "(" + arg + ")");
                return;
            }
            target.SendMessage(method, arg);
        }
    }
}

namespace android.app
{
    public class Activity
    {
        private readonly android.media.AudioManager audioManager = new android.media.AudioManager();

        /// <summary>Only the audio service ("audio") exists here.</summary>
        public object getSystemService(string name)
        {
            return name == "audio" ? audioManager : null;
        }
    }
}

namespace android.media
{
    /// <summary>A device whose output runs at 48 kHz with 256-frame buffers.</summary>
    public class AudioManager
    {
        public string getProperty(string key)
        {
            switch (key)
            {
                case "android.media.property.OUTPUT_SAMPLE_RATE": return "48000";
                case "android.media.property.OUTPUT_FRAMES_PER_BUFFER": return "256";
                default: return null;
            }
        }
    }
}
