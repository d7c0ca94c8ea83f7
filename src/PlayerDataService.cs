using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Keeps the player record in PlayerPrefs as JSON.
/// </summary>
public class PlayerDataService : Singleton<PlayerDataService>
{
    const string PLAYER_DATA_KEY = "player_data";

    PlayerData playerData;

    /// <summary>
    /// Loads the saved record, or starts and saves a new one when there is none (or it is
    /// unreadable).
    /// </summary>
    public void Init()
    {
        string json = PlayerPrefs.GetString(PLAYER_DATA_KEY, string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                playerData = JsonUtility.FromJson<PlayerData>(json);
            }
            catch (System.Exception e)
            {
                Debug.LogError("PlayerDataService: unreadable player data, starting anew: " + e.Message);
                playerData = null;
            }
        }
        if (playerData == null || playerData.iapData == null)
        {
            playerData = new PlayerData();
            PlayerPrefs.SetString(PLAYER_DATA_KEY, JsonUtility.ToJson(playerData));
        }
    }

    public PlayerData GetPlayerData()
    {
        if (playerData == null)
        {
            Init();
        }
        return playerData;
    }
}
