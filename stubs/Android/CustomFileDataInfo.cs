// Stand-in for the project's Java helper com.evvezo.utils.CustomFileDataInfo: resolves an audio file for the native loaders.
using System.IO;
using UnityEngine;

namespace com.evvezo.utils
{
    public class CustomFileDataInfo
    {
        /// <summary>
        /// A local file is looked up under StreamingAssets, any other path as given. Answers
        /// "true;&lt;path&gt;;0;&lt;length in bytes&gt;" or "false;&lt;path&gt;;0;0".
        /// </summary>
        public static string GetFileInfoFromUnity(string filePath, bool isLocal, string fileName)
        {
            string path = isLocal ? Application.streamingAssetsPath + "/" + filePath : filePath;
            return File.Exists(path) ? "true;" + path + ";0;" + new FileInfo(path).Length : "false;" + path + ";0;0";
        }
    }
}
