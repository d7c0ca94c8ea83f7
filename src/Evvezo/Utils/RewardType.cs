namespace Evvezo.Utils
{
    /// <summary>
    /// What a rewarded video pays out.
    /// </summary>
    public enum RewardType
    {
        Ruby
    }
}
