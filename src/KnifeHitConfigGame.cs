/// <summary>
/// A serializable holder for the links and version numbers of the game config, song data and level
/// data.
/// </summary>
[System.Serializable]
public class KnifeHitConfigGame
{
public string kh_link_level_data;
public int kh_version_game_config = 1;
public int kh_version_song_data = 1;
public int kh_version_level_data = 1;   
public string kh_link_song_data = "https://drive.google.com/uc?export=download&id=YOUR_FILE_ID";
/// <summary>
/// The constructor sets all three versions to 0 after their initializers set 1, so new instances
/// start at 0.
/// </summary>
public KnifeHitConfigGame()
{
    kh_version_game_config = 0;
    kh_version_song_data = 0;
    kh_version_level_data = 0;
    
}
}
