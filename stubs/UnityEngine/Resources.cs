// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): text files under src/Resources.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        /// <summary>A TextAsset of src/Resources/&lt;path&gt;.&lt;any extension&gt;, or null when there is none.</summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
