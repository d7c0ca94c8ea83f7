// Stand-in for the Unity engine (UnityEngine.Application): paths, app identity, platform and network state.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English = 10
    }

    /// <summary>
    /// An Android phone. dataPath is the repository's src/ folder; persistentDataPath, temporaryCachePath and
    /// internetReachability are host settings.
    /// </summary>
    public class Application
    {
        private static string persistent;
        private static string cache;

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>src/ beside the Assembly-CSharp.csproj found above the program (else the working folder).</summary>
        public static string dataPath { get; } = FindDataPath();

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>Host setting; by default a fresh folder under the system temp folder. Created when read.</summary>
        public static string persistentDataPath
        {
            get { return Existing(persistent ??= Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"))); }
            set { persistent = value; }
        }

        /// <summary>Host setting; by default persistentDataPath/cache. Created when read.</summary>
        public static string temporaryCachePath
        {
            get { return Existing(cache ??= Path.Combine(persistentDataPath, "cache")); }
            set { cache = value; }
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string identifier { get { return "com.example.standin"; } }
        public static string version { get { return "1.0.0"; } }
        public static string productName { get { return "StandIn"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The device's advertising id (one per run), answered at the start of the next frame.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            EngineHost.Later(() => delegateMethod(AdvertisingId, true, ""));
            return true;
        }

        private static readonly string AdvertisingId = Guid.NewGuid().ToString();

        /// <summary>EngineHost.Reset: new data folders (the default ones when null), network back on.</summary>
        internal static void ResetHost(string persistentPath)
        {
            persistent = persistentPath;
            cache = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        private static string Existing(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        private static string FindDataPath()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj")))
                {
                    return Path.Combine(dir.FullName, "src");
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "src");
        }
    }
}
