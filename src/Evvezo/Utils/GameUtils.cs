using System.Text;

namespace Evvezo.Utils
{
    /// <summary>
    /// Scene names and file-name helpers of the song demo.
    /// </summary>
    public static class GameUtils
    {
        public static string GotoMenuScene()
        {
            return "MainMenu";
        }

        /// <summary>
        /// A file name safe in the cache folder: every character but letters, digits, '.', '-' and
        /// '_' becomes '_' (so "a b+c.mp3?v=2" gives "a_b_c.mp3_v_2").
        /// </summary>
        public static string GetSavablePath(string fileName)
        {
            StringBuilder result = new StringBuilder(fileName.Length);
            foreach (char c in fileName)
            {
                bool keep = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '.' || c == '-' || c == '_';
                result.Append(keep ? c : '_');
            }
            return result.ToString();
        }
    }
}
