/// <summary>
/// Outcome of a song download or save step; every value but OK picks an error text.
/// </summary>
public enum FileIOStage
{
    OK,
    ConfigSongFailed,
    DownloadFailed,
    FileNotExist,
    ContentFileError,
    Timeout,
    SaveFileException
}
