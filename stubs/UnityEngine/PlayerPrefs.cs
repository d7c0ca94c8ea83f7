// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): keyed ints, floats and strings in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Written through to persistentDataPath/PlayerPrefs.json on every change; read on first use and on Reset.</summary>
    public class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    Load();
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            // Removing a key rewrites the file at once here, while Unity keeps changes in memory
            // and writes them to disk on Save or when the application quits.
            if (Values.Remove(key))
            {
                Save();
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Dictionary<string, string[]> file = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> pair in values ?? new Dictionary<string, object>())
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                file[pair.Key] = new[] { type, Convert.ToString(pair.Value, CultureInfo.InvariantCulture) };
            }
            // The whole table goes to one JSON file, with each value stored as a type tag and
            // invariant-culture text; Unity keeps its prefs in a platform store, such as the
            // Windows registry, instead.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }

        /// <summary>Reads the file of the current persistentDataPath (empty when there is none).</summary>
        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return;
            }
            try
            {
                foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
                {
                    string text = pair.Value[1];
                    values[pair.Key] = pair.Value[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
                        : pair.Value[0] == "float" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: " + FilePath + " could not be read: " + e.Message);
            }
        }
    }
}
