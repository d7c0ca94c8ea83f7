using FileHelpers;

/// <summary>
/// One store product of ConfigIAPData: its id and its kind (consumable, nonconsumable or
/// subscription).
/// </summary>
[System.Serializable]
[DelimitedRecord("\t"), IgnoreFirst(1), IgnoreEmptyLines, IgnoreCommentedLines("//")]
public class ConfigIAPItem
{
    public string productId;
    public string productType;
}
