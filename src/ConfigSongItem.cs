using System.IO;
using Evvezo.Utils;
using FileHelpers;

/// <summary>
/// One song row of ConfigSongData. A local song's mp3Link and contentLink are paths inside
/// StreamingAssets; a remote song's are URLs whose files are cached under DownloadSongCache.
/// </summary>
[System.Serializable]
[DelimitedRecord("\t"), IgnoreFirst(1), IgnoreEmptyLines, IgnoreCommentedLines("//")]
public class ConfigSongItem
{
    public int id;
    public int songVersion;
    public string songName;
    public string singer;
    public bool isLocalSong;
    public string mp3Link;
    public string contentLink;

    /// <summary>
    /// The audio to play: the StreamingAssets-relative path of a local song, else the full path of
    /// the cached download, named as UIDialogInGameLoading saves it.
    /// </summary>
    public string GetSongCachePath()
    {
        if (isLocalSong)
        {
            return mp3Link;
        }
        return FileUtilities.GetWritableFolder() + "/DownloadSongCache/" + GameUtils.GetSavablePath(Path.GetFileName(mp3Link));
    }
}
