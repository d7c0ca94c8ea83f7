/*
 * Shows the song list: it goes back to the splash scene when the game config is not loaded, fades
 * out the transition and fills the scroll view from the configured songs.
 */
using Evvezo.Utils;
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AmaDemoMenu : MonoBehaviour
{
    public InfinityScrollView verticleScroll;
    // Start is called before the first frame update
    void Start()
    {
        #region if not play normally
        if (Singleton<ConfigManager>.Instance.ConfigGameVersion == null) {            
            SceneManager.LoadScene("Splash");
            return;
        }
        #endregion

        SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(1.5f, TransitionShowHideEffect.HideInMenu);


        // Rows read their song record from this shared data by index.
        verticleScroll.CacheObjectData = Singleton<ConfigManager>.Instance.ConfigSong;
        Reload();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Reload(){
        int numberRow = Singleton<ConfigManager>.Instance.ConfigSong.records.Count;
        verticleScroll.Setup(numberRow);
        // The view reloads only when there is at least one song.
        if(numberRow > 0){
            verticleScroll.InternalReload();
        }
    }
    public void OnClickItem(int index){
    }
}
