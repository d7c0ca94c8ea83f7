/*
 * Runs one round of the pad rhythm game: it waits for the loaded note list, starts the music,
 * spawns a ball for each note ahead of its time, maps touches onto pads and ends the round near
 * the end of the clip. Start opens the loading dialog, and its finish message reaches
 * OnLoadSongFinish through the MessageBus subscription held between OnEnable and OnDisable; that
 * builds the data logic and starts RoutineStartGame. Update reads touches every frame but runs
 * ProcessingLogic only in the Playing, Continue and AutoPlay stages. Balls report their arrival
 * through PressEffectSync, which adds score and plays the pad's hit animation.
 */
using System.Collections;
using System.Collections.Generic;
using Evvezo.Data;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Stage of the round; Update runs game logic only for Playing, Continue and AutoPlay, so in the
/// other stages balls and the round clock stand still while touches are still read.
/// </summary>
public enum AmaDemoGameStage
{
    None,
    Loading,
    Playing,
    Pause,
    GameOver,
    Continue,
    AutoPlay
}

public class AmaDemoGamePlay : SingletonMono<AmaDemoGamePlay>
{
    [SerializeField] Camera   gameplayCamera = null;
    [SerializeField] Text     lblScore = null;

    [SerializeField] List<AmaDemoPadControl> listPadControl = null;
    [SerializeField] BallRhythmEffectManager ballEffectManager = null;

    /// <summary>
    /// One cover per fingerId, made on first sight and reused in later frames, so the lane set when
    /// a finger went down is still there when it lifts.
    /// </summary>
    Dictionary<int, AmaDemoTouchCover>  dicTouchCover = new Dictionary<int, AmaDemoTouchCover>();
    AmaDemoGamePlayDataLogic            dataLogic = null;

    /// <summary>
    /// Round clock in seconds; set to -1.5 when play begins, so it nears zero as the music starts,
    /// and it is compared with the clip length to end the round.
    /// </summary>
    float                   timeGamePlayPass = 0;
    AmaDemoGameStage        stage = AmaDemoGameStage.None;

    public AmaDemoGamePlayDataLogic GetDataLogic(){
        return dataLogic;
    }
    // Start is called before the first frame update
    void Start()
    {
        #region if not play normally
        // No song chosen means the scene was opened without passing through the menu, so go to the
        // splash scene instead of loading.
        if (SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection == null) {
            
            SceneManager.LoadScene("Splash");
            return;
        }
        #endregion

        dicTouchCover.Clear();

        // When loading finishes, a LoadingContentFileFinish message carries the note list to
        // OnLoadSongFinish.
        UIManager.ShowDialog(UIDialogName.DialogLoadingSong, SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection);
    }
    private void OnEnable() {
        SingletonMono<MessageBus>.Instance.Subscribe(MessageBusType.LoadingContentFileFinish, OnLoadSongFinish);
    }
    private void OnDisable() {
        SingletonMono<MessageBus>.Instance.Unsubscribe(MessageBusType.LoadingContentFileFinish, OnLoadSongFinish);
    }

    /// <summary>
    /// On Load Song Finish
    /// </summary>
    /// <param name="message"></param>
    void OnLoadSongFinish(Message message){

        List<NoteData> listNote = (List<NoteData>)message.data;

        dataLogic = new AmaDemoGamePlayDataLogic(listNote);
        
        StartCoroutine(RoutineStartGame());
    }
    IEnumerator RoutineStartGame()
    {
        // init Music
        ConfigSongItem itemSong = SingletonMono<GameGlobalServices>.Instance.CurrentSongSelection;
        SingletonMono<AudioManager>.Instance.InitialMusicLocalSong(itemSong.GetSongCachePath(), itemSong.isLocalSong);

        // reset config
        yield return new WaitForSeconds(1);
        SingletonMono<GameGlobalServices>.Instance.ShowHideTransition(0, TransitionShowHideEffect.Hide);
        // Together with the next wait this gives a 1.5 s lead-in: the stage turns Playing with the
        // clock at -1.5, and the music starts after another 1.5 s, when the clock is near zero.
        timeGamePlayPass = -1.5f;
        stage = AmaDemoGameStage.Playing;

        yield return new WaitForSeconds(1.5f);       

        // play music
        SingletonMono<AudioManager>.instance.PlayMainGameAudio();
    }	
    void Update()
    {
        OnProcessInputControl();

        switch(stage){
            case AmaDemoGameStage.Playing:
            case AmaDemoGameStage.Continue:
            case AmaDemoGameStage.AutoPlay:            

                ProcessingLogic();
                break;            
        }
    }
    public void OnPauseButton(){
        OnApplicationPause(true);
    }
    void OnApplicationPause(bool isPause){
          
        // Pauses only during real play after the lead-in; during loading, the lead-in, pause or
        // game over this does nothing.
        if(isPause && stage == AmaDemoGameStage.Playing && timeGamePlayPass > 0){
            SingletonMono<AudioManager>.Instance.OnPauseGame(true);
            stage = AmaDemoGameStage.Pause;

            UIManager.ShowMessageDialog("PauseGame", "Come back to Menu", UIMessageDialogActionStyle.Yes_No, (ret)=>{
                if(ret == UIMessageDialogAction.Yes){
                    SceneManager.LoadScene("MainMenu");
                }else{
                    SingletonMono<AudioManager>.Instance.OnPauseGame(false);
                    stage = AmaDemoGameStage.Playing;
                }
                return true;
            }, null); 
        }
    }
     /// <summary>
     /// process logic for game
     /// 1. process logic for BallRhythmEffect
     /// 2. process ProcessForBallEffect.
     /// </summary>
    public void ProcessingLogic(){   

        // update for SmoothDeltaTime
        dataLogic.SmoothDeltaTime = Time.smoothDeltaTime;
        
        timeGamePlayPass += dataLogic.SmoothDeltaTime;

        // Before zero the round clock is used; after it, the audio position is used, so ball
        // timing follows the music rather than frame time.
        float currentMusicTime = timeGamePlayPass;
        if(currentMusicTime >0){
            currentMusicTime = GetCurrentTime();
        }

        //Process Ball Effect Appear
        ProcessForBallEffect(currentMusicTime); 

        //Process for BallEffectManager.
        ballEffectManager.ProcessUpdate();

         // check end game
         if(timeGamePlayPass > SingletonMono<AudioManager>.Instance.GetDurationClip() - 0.5f){
             //finish
             stage = AmaDemoGameStage.GameOver;
             // Reached once the round clock passes the clip length minus 0.5 s, e.g. 179.5 s for a
             // 180 s clip; GameOver stops Update from calling this again, so the dialog opens
             // once.
             UIManager.ShowMessageDialog("GameOver", "Game End with Score:" + dataLogic.Score, UIMessageDialogActionStyle.Ok, (ret)=>{
                    SceneManager.LoadScene("MainMenu");
                return true;
            }, null); 
         }
    }
    /// <summary>
    /// Process Animation BallRhythmEffect
    /// </summary>
    /// <param name="processTime"></param>
    public void ProcessForBallEffect(float processTime){

        // note here timeAppear - 1.5 = Current Time
        float currentTime = processTime + 1.5f;

        // At music time 2.0 every note not yet spawned with timeAppear below 3.5 comes back, and
        // its ball then travels for 1.5 s.
        List<NoteData> listnote = dataLogic.GetOutcomeBallEffect(currentTime);
        
        //create ball effect
        for(int i=0; i< listnote.Count; i++){
            ballEffectManager.CreateEffect(listnote[i]);
        }
    }
    public void OnProcessInputControl()
    {                  
        for(int i=0;i < Input.touches.Length; ++i){

            AmaDemoTouchCover touch = null;
            if(dicTouchCover.TryGetValue(Input.touches[i].fingerId, out touch) == false){
                touch = new AmaDemoTouchCover(Input.touches[i].fingerId);
                dicTouchCover[Input.touches[i].fingerId] = touch;
            }

            touch.position = Input.touches[i].position;
            touch.phase = Input.touches[i].phase;

            ProcessControlTouch(touch);
        }
    }
    RaycastHit2D[]  hits = new RaycastHit2D[1];
    RaycastHit2D    emptyHit = new RaycastHit2D();
    /// <summary>
    /// Check & Process logic for touch
    /// </summary>
    /// <param name="touch"></param>
    public void ProcessControlTouch(AmaDemoTouchCover touch){

        // find what cell/item click for the first time
        int lineIndex = -1; // default not detect.
        // Clears the slot so a miss this frame does not reuse last frame's hit; a default
        // RaycastHit2D has no collider and tests false.
        hits[0] = emptyHit; // just a instance for "= null" operation

        Vector2 pos = gameplayCamera.ScreenToWorldPoint(touch.position);
        // A zero direction makes this a point test at the touch's world position, limited to the
        // GamePlay layer; only the first hit is kept.
        Physics2D.RaycastNonAlloc(pos, Vector2.zero, hits, 100, 1 << LayerMask.NameToLayer("GamePlay"));
            
        if (hits[0] && hits[0].transform != null)
        {
            string name = hits[0].transform.name;
            #region process find item touch
            
            // The pad is chosen from the hit object's name; any other object leaves lineIndex at
            // -1, which the press and release handlers ignore.
            if(name.Contains("Button1")){
                lineIndex = 0;
            }else if(name.Contains("Button2")){
                lineIndex = 1;
            }else if(name.Contains("Button3")){
                lineIndex = 2;
            }
            #endregion
        }

        // Release uses the lane stored when the finger went down, so sliding off a pad before
        // lifting still releases that pad.
        if(touch.phase == TouchPhase.Began){
            touch.lineIndex = lineIndex;
            OnPressTouch(touch, lineIndex);
        }else if(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved){
            // nothing
        }else {
            // maybe phase end || canceled
            OnCancelTouch(touch, touch.lineIndex);
        }
    }

    /// <summary>
    /// On Press Touch
    /// </summary>
    /// <param name="touch"></param>
    /// <param name="lineIndex"></param>
    void OnPressTouch(AmaDemoTouchCover touch, int lineIndex){
        if(lineIndex >= 0 && lineIndex < listPadControl.Count){
            //press a line
            listPadControl[lineIndex].OnPress();
        }
    }
    /// <summary>
    /// On Cancel Touch
    /// </summary>
    /// <param name="touch"></param>
    /// <param name="lineIndex"></param>
    void OnCancelTouch(AmaDemoTouchCover touch, int lineIndex)
    {
        if(lineIndex >= 0 && lineIndex < listPadControl.Count){
            //release a line
            listPadControl[lineIndex].OnRelease();
        }         
    }
    float GetCurrentTime(){
        // Audio playback position less the GameConsts sync delay.
        return SingletonMono<AudioManager>.Instance.GetCurrentMainGameAudioTime() - GameConsts.TIME_DELAY_REALTIME_AUDIO_SYNC;
    }
    
    /// <summary>
    /// Sync Effect Press done
    /// </summary>
    /// <param name="line"></param>
    public void PressEffectSync(int line){
        // Called by a ball when its travel ends; each arrival adds 10 points. A line outside the
        // pad list still scores but plays no animation.
        dataLogic.Score += 10;
        lblScore.text = dataLogic.Score.ToString();
        if(line >= 0 && line < listPadControl.Count){
            //Reset Effect & create others active.
            listPadControl[line].OnPerfect();
        }
    }
}
