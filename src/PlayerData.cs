using System;

/// <summary>
/// The player record PlayerDataService keeps in PlayerPrefs as JSON.
/// </summary>
[Serializable]
public class PlayerData
{
    public PlayerIapData iapData = new PlayerIapData();
}
