using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Start of the song demo: loads the bundled version and song tables that the menu reads, then opens MainMenu.
/// </summary>
public class AmaDemoSplash : MonoBehaviour
{
    void Start()
    {
        new LoadConfigVersion().LoadFromLocal(false);
        new LoadConfigSongData().LoadFromLocal(false);
        SceneManager.LoadScene("MainMenu");
    }
}
