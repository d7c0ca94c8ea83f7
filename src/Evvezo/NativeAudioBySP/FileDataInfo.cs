/*
 * Parses the semicolon-separated string from the Android file-info helper into a success flag,
 * file name, byte offset and length for the native loader.
 */
using Evvezo.Utils;
using UnityEngine;

namespace Evvezo.NativeAudioBySP
{
	public class FileDataInfo 
	{
		public bool result;
		public int fileOffset;
		public int fileLength;
		public string fileName = string.Empty;

		public void Init(string info)
		{
			try
			{
				var meta = info.Split(new string[] { ";" }, System.StringSplitOptions.None);
				// With fewer than four fields, or a number that fails to parse, result or length
				// keep their defaults and the load is refused.
				if(meta.Length > 3)
				{
					if (meta[0].ToLower().Contains("true"))
					{
						result = true;
					}
					else
					{
						result = false;
					}
					fileName = meta[1];
					fileOffset = int.Parse(meta[2]);
					fileLength = int.Parse(meta[3]);                    
				}
			}
			catch(System.Exception e)
			{
				if (GameConsts.IS_ACTIVE_LOG)
				{
					Debug.LogError("Exception FileDataInfo Init:" + e.Message);
				}
			}
		}
	}
}
