using System;

/// <summary>
/// Purchase part of the player record.
/// </summary>
[Serializable]
public class PlayerIapData
{
    /// <summary>
    /// True once the player has bought anything.
    /// </summary>
    public bool IsBuyed;
}
