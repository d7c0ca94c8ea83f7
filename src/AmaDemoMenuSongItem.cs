/*
 * Shows one song row in the scrolling list and starts the game for it on click. The scroll view
 * calls Reload with the row index, which is kept so OnClick can find the same record, make it the
 * current selection, show the transition and load the game scene one second later.
 */
using Evvezo.Utils;
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AmaDemoMenuSongItem : InfinityBaseItem
{    
    public Text lblSingerName;
    public Text lblSongName;

    InfinityScrollView infinity;
    int indexID;

    //=======================================================================================
    public override void Reload(InfinityScrollView _infinity, int _index){
        base.Reload(_infinity, _index);
        
        infinity = _infinity;
        indexID = _index;

        if(infinity.CacheObjectData != null){
            ConfigSongData song = (ConfigSongData)infinity.CacheObjectData;
            // A row index outside the song records leaves the labels as they were.
            if(indexID >= 0 && indexID < song.records.Count){
                ConfigSongItem itemSong  = song.records[indexID];

                if(itemSong.isLocalSong){
                    lblSongName.text = itemSong.songName + "(Local Song)";
                }else{
                    lblSongName.text = itemSong.songName + "(Remote Song)";
                }
                
                lblSingerName.text = itemSong.singer;
            }
        }
    }
    public void OnClick(){
        if(infinity != null){
            ConfigSongData song = (ConfigSongData)infinity.CacheObjectData;
            if(indexID >= 0 && indexID < song.records.Count){
                ConfigSongItem itemSong  = song.records[indexID];

                // AmaDemoGamePlay.Start reads this selection; without one that scene goes back to
                // the splash.
                SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection = itemSong;
                SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(0, TransitionShowHideEffect.Show);
                // The load starts one second after the transition begins to show.
                Invoke("GotoGamePlay", 1);
            }
        }
    }

    void GotoGamePlay(){
        SceneManager.LoadSceneAsync("MainGame");
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
