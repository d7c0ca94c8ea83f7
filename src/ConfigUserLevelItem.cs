using FileHelpers;

/// <summary>
/// One row of ConfigUserLevel: a player level and the experience that reaches it.
/// </summary>
[System.Serializable]
[DelimitedRecord("\t"), IgnoreFirst(1), IgnoreEmptyLines, IgnoreCommentedLines("//")]
public class ConfigUserLevelItem
{
    public int level;
    public int exp;
}
