/// <summary>
/// The song list shown in the demo menu.
/// </summary>
public class ConfigSongData : GConfigDataTable<ConfigSongItem>
{
    public ConfigSongData() : base("ConfigSongData")
    {
    }

    public int count
    {
        get { return records.Count; }
    }
}
