using FileHelpers;

/// <summary>
/// One text of ConfigLocalization; a literal \n in text stands for a line break.
/// </summary>
[System.Serializable]
[DelimitedRecord("\t"), IgnoreFirst(1), IgnoreEmptyLines, IgnoreCommentedLines("//")]
public class ConfigLocalizationItem
{
    public int id;
    public string text;
}
