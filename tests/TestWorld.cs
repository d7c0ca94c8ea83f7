using System;
using System.IO;
using System.Reflection;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// A fresh world for each test: the engine stand-in emptied with a new persistent folder, and the static
/// instances of every Singleton/SingletonMono and the outside services' records forgotten, as a new start of the
/// app would have them.
/// </summary>
public static class TestWorld
{
    /// <summary>
    /// This run's folders, removed when the test run ends.
    /// </summary>
    static readonly string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    static TestWorld()
    {
        AppDomain.CurrentDomain.ProcessExit += delegate
        {
            try
            {
                Directory.Delete(root, true);
            }
            catch (IOException)
            {
            }
        };
    }

    public static string NewFolder()
    {
        string folder = Path.Combine(root, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static string Reset()
    {
        string folder = NewFolder();
        EngineHost.Reset(folder);
        IronSource.Reset();
        AppsFlyer.Reset();
        Facebook.Unity.FB.Reset();
        Firebase.Analytics.FirebaseAnalytics.Reset();
        Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
        com.evvezo.inhouseads2.InHouseAdsPlugin.Reset();
        BillingStore.Reset();
        foreach (Type type in typeof(ConfigManager).Assembly.GetTypes())
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && !t.ContainsGenericParameters &&
                    (t.GetGenericTypeDefinition() == typeof(Singleton<>) || t.GetGenericTypeDefinition() == typeof(SingletonMono<>)))
                {
                    t.GetField("singleton", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                }
            }
        }
        return folder;
    }

    /// <summary>
    /// Whether the encoded cache file at path holds the text once decoded (false while it is not written yet).
    /// </summary>
    public static bool CacheHolds(string path, string text)
    {
        try
        {
            return FileUtilities.DecodeData(File.ReadAllText(path)).Contains(text);
        }
        catch (Exception)
        {
            return false;
        }
    }
}
