namespace Evvezo.ContentTool
{
    /// <summary>
    /// Outcome of AmaContentTool.LoadDataWithContentFiles; every code but SUCCESS comes with info.
    /// </summary>
    public enum AmaContentResultCode
    {
        SUCCESS,
        INVALID_KEY,
        NETWORK_ERROR,
        DATA_ERROR
    }
}
