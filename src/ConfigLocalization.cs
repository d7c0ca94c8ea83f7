/// <summary>
/// Texts by numeric id, read by CommonUtils.ToLocalizedText.
/// </summary>
public class ConfigLocalization : GConfigDataTable<ConfigLocalizationItem>
{
    public ConfigLocalization() : base("ConfigLocalization")
    {
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("id");
    }

    /// <summary>
    /// An unknown id gives an empty text.
    /// </summary>
    public string GetTextByID(int id)
    {
        ConfigLocalizationItem item = FindRecordByIndex<int>("id", id);
        return item != null ? item.text : string.Empty;
    }
}
