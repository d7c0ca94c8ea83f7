using FileHelpers;

/// <summary>
/// One measured audio latency: Android API level, native buffer size (frames), milliseconds.
/// </summary>
[System.Serializable]
[DelimitedRecord("\t"), IgnoreFirst(1), IgnoreEmptyLines, IgnoreCommentedLines("//")]
public class ConfigLatencyItem
{
    public int androidApi;
    public int bufferSize;
    public float latency;
}
