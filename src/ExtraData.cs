/// <summary>
/// Plain data holder; type defaults to 1 and info to an empty string.
/// </summary>
public class ExtraData
{
    public int ruby;
    public int type = 1;
    public string info = string.Empty;
}
