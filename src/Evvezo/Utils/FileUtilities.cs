using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// File helpers over the writable folder (Application.persistentDataPath). A name is made a
    /// path there unless it already is one inside that folder.
    /// </summary>
    public static class FileUtilities
    {
        public static string GetWritableFolder()
        {
            return Application.persistentDataPath;
        }

        /// <summary>
        /// "a.txt" and "/Data/a.txt" become paths in the writable folder; a path already in it
        /// is returned as it is.
        /// </summary>
        public static string GetWritablePath(string fileName)
        {
            string folder = GetWritableFolder();
            if (fileName.StartsWith(folder))
            {
                return fileName;
            }
            return folder + "/" + fileName.TrimStart('/');
        }

        /// <summary>
        /// isAbsolute: path is used as it is; otherwise it goes through GetWritablePath.
        /// </summary>
        public static bool IsFileExist(string path, bool isAbsolute = false)
        {
            return File.Exists(isAbsolute ? path : GetWritablePath(path));
        }

        public static void DeleteFile(string path)
        {
            File.Delete(GetWritablePath(path));
        }

        /// <summary>
        /// Null when the file cannot be read.
        /// </summary>
        public static byte[] LoadFile(string path)
        {
            try
            {
                return File.ReadAllBytes(GetWritablePath(path));
            }
            catch (Exception e)
            {
                Debug.LogError("FileUtilities->LoadFile " + path + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Reverses GameGlobalServices.SaveFileInOtherThread: Base64 back to the UTF-8 text.
        /// Throws FormatException on text that is not Base64.
        /// </summary>
        public static string DecodeData(string data)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(data.Trim()));
        }

        public static void SaveFile(byte[] data, string path)
        {
            SaveFileOtherThread(data, GetWritablePath(path));
        }

        /// <summary>
        /// Writes to a full path without touching the engine, so it may run on a worker thread.
        /// The file appears whole: it is written beside and then moved in. Throws on failure.
        /// </summary>
        public static void SaveFileOtherThread(byte[] data, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temporary = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllBytes(temporary, data);
            File.Move(temporary, path, true);
        }

        public static void CreateDirectory(string folderName)
        {
            Directory.CreateDirectory(GetWritablePath(folderName));
        }
    }
}
