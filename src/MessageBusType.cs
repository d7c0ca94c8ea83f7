/// <summary>
/// Kinds of MessageBus messages. ProgressLoading carries an int percent, LoadingContentFileFinish
/// the List of NoteData read from a song's chart.
/// </summary>
public enum MessageBusType
{
    ProgressLoading,
    LoadingContentFileFinish
}
