/// <summary>
/// Player levels and the experience each needs.
/// </summary>
public class ConfigUserLevel : GConfigDataTable<ConfigUserLevelItem>
{
    public ConfigUserLevel() : base("ConfigUserLevel")
    {
    }
}
