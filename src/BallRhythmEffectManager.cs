/*
 * Spawns and recycles the ball effects that carry notes to the pads. CreateEffect takes an object
 * from the pool or instantiates one from the prefab, gives it the note and starts it, then sweeps
 * finished balls back to the pool; ProcessUpdate moves only active balls each frame. Balls call
 * GetPosBegin and GetPosEnd with a lane from 0 to 2, so locationBegin and locationEnd need at
 * least three entries.
 */
using System.Collections.Generic;
using Evvezo.Data;
using Evvezo.Utils;
using UnityEngine;

public class BallRhythmEffectManager : MonoBehaviour
{    
    [SerializeField] GameObject prefabBallEffect;
    [SerializeField] Transform  rootBall;
    [SerializeField] Transform[] locationBegin;
    [SerializeField] Transform[] locationEnd;

    /// <summary>
    /// Idle balls waiting for reuse; each ball is Reset before it goes in.
    /// </summary>
    Queue<BallRhythmEffect>     poolBallEffect = new Queue<BallRhythmEffect>();
    /// <summary>
    /// Balls in play, in spawn order; finished ones stay here until the next CreateEffect sweep.
    /// </summary>
    List<BallRhythmEffect>      listBallEffectActive = new List<BallRhythmEffect>(200);

    List<GameObject>            lstObjectCreate = new List<GameObject>();

    float[] cacheTimeLine = new float[4];

    public Vector3 GetPosBegin(int index){
        return locationBegin[index].position;
    }
    public Vector3 GetPosEnd(int index){
        return locationEnd[index].position;
    }

    public void OnEnable() {
    }
    public void OnDisable() {
    }

    /// <summary>
    /// Create a effect
    /// </summary>
    /// <param name="pad"></param>
    public void CreateEffect(NoteData pad){
        BallRhythmEffect effect = PopFromPool();
        if(effect != null){
            listBallEffectActive.Add(effect);
            effect.SetPadNoteData(pad);

            effect.SetActiveEffect();
        }

        //make list note not full
        for(int i=0; i< listBallEffectActive.Count;i++){
            BallRhythmEffect padObj = listBallEffectActive[i];
            if(padObj != null){   
                if(padObj.GetStatus() == BallRhythmEffectStatus.Finish){

                    // remove from active list
                    padObj.Reset();
                    PushToPool(padObj);
                    listBallEffectActive.RemoveAt(i);
                    i--;
                }
            }else{
                // remove from active list
                listBallEffectActive.RemoveAt(i);
                i--;
            }
        }
    }
    
    /// <summary>
    /// Process Update
    /// </summary>
    public void ProcessUpdate()
    {
        for(int i=0;  i<listBallEffectActive.Count; i++){
            BallRhythmEffect effect = listBallEffectActive[i];

            if(effect != null) {                
                if(effect.GetStatus() == BallRhythmEffectStatus.Active) {
                    effect.ProcessUpdate();
                }
            }
        }
    }
    public void InitialBallRhythmEffect()
    {
        
    }
    /// <summary>
    /// Reset Manager
    /// </summary>
    public void ResetForNewGame() {
        // Sends every tracked ball back to the pool whatever its status, then empties the active
        // list.
        for(int i=0;  i<listBallEffectActive.Count; i++){
            BallRhythmEffect padObject = listBallEffectActive[i];
            if(padObject != null) {
                padObject.Reset();
                PushToPool(padObject);
            }
        }
        listBallEffectActive.Clear();
    }

    //==========================================================================
    //
    // RHYTHM OBJECT
    //
    //==========================================================================
    void PushToPool(BallRhythmEffect objNote){ 
        if(objNote == null)
            return;

        objNote.Reset();
        poolBallEffect.Enqueue(objNote);
    }

    BallRhythmEffect PopFromPool(string name = "effect"){
        // An empty pool makes a new object, so the pool grows to the largest number of balls that
        // were in play at once.
        if(poolBallEffect.Count < 1 && prefabBallEffect != null)
        {
            return CreateBallRhythmEffect(name);
        }
        
        BallRhythmEffect objNote = poolBallEffect.Dequeue();
        if (objNote.gameObject.activeInHierarchy == false)
            objNote.gameObject.SetActive(true);
        return objNote;
    }
    BallRhythmEffect CreateBallRhythmEffect(string name = "effect"){
        if(prefabBallEffect != null)
        {
            // New balls go under rootBall at unit scale and get this manager, which they use to
            // look up lane positions.
            GameObject obj = Instantiate(prefabBallEffect);

            obj.transform.SetParent(rootBall);
            obj.transform.localScale = Vector3.one;

            BallRhythmEffect note = obj.GetComponent<BallRhythmEffect>();
            note.ballManager = this;
            note.Reset();
            note.name = name;
            lstObjectCreate.Add(obj);

            return note;
        }

        return null;
    }
}
