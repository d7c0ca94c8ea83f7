/*
 * Holds one song entry and builds the file names and paths for its audio and note data. Local
 * entries resolve under StreamingAssets from the stored relative URL; others resolve to a
 * writable-path file named from the id and the URL's file name.
 */
using UnityEngine;
using System.IO;
using Evvezo.Utils;

public class ResourcesController {
	public int id;
	public string songName;
	public int singer;
	public bool isLocal;
	public string urlSongData;
	public string urlNoteData;
	public bool isCameraRotate;
	public int roadID;
	public int bgID;
    public int canTry;
    public int difficulty;
    public string GetAudioFileName() {
        // Id 3 with urlSongData "music/a+b.mp3" gives "3_a_b.mp3"; the id prefix keeps songs with
        // the same file name apart.
        string fileName= id + "_" + Path.GetFileName(urlSongData);
        fileName = fileName.Replace("+", "_");
        return fileName;

    }
    public string GetLocalAudioFilePath() {
        string filePath = Application.streamingAssetsPath + Path.DirectorySeparatorChar + urlSongData;
        // Non-local entries ignore the StreamingAssets path and use the prefixed file name
        // instead.
        if (!isLocal) {
            filePath = FileUtilities.GetWritablePath(GetAudioFileName());
        }
        return filePath;
    }
    public string GetLocalNoteDataPath() {
        string filePath = Application.streamingAssetsPath + Path.DirectorySeparatorChar + urlNoteData;
        if (!isLocal) {
            filePath = FileUtilities.GetWritablePath(GetNoteDataName());
        }
        return filePath;
    }
    public string GetNoteDataName() {
        // Built the same way as the audio name, e.g. id 3 with "notes/x+y.bin" gives "3_x_y.bin".
        string fileName = id + "_" + Path.GetFileName(urlNoteData);
        fileName = fileName.Replace("+", "_");
        return fileName;
    }
}
