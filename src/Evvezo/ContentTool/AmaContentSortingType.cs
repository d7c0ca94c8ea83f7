namespace Evvezo.ContentTool
{
    /// <summary>
    /// Order of the songs AmaContentTool returns. TIME puts the newest lastUpdated first.
    /// </summary>
    public enum AmaContentSortingType
    {
        TIME
    }
}
