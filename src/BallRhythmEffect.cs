using System.Collections.Generic;
using Evvezo.Data;
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

public enum BallRhythmEffectStatus{
    None,
    Active,
    Finish,
    Death,
}

public class BallRhythmEffect : MonoBehaviour
{    
    public BallRhythmEffectManager  ballManager = null;
    public List<Sprite>             listSprite;
    public SpriteRenderer           imageSprite;

    BallRhythmEffectStatus  status = BallRhythmEffectStatus.None;
    float                   timeActive = 0;
    NoteData                padData = null;
    bool                    isShowImage = false;

    Vector3                 cachePosBegin = Vector3.zero;
    Vector3                 cachePosEnd = Vector3.zero;

    void SetImageSprite(Sprite sprite){
        imageSprite.sprite = sprite;
    }
    public BallRhythmEffectStatus GetStatus(){
        return status;
    }
    /// <summary>
    /// Set note to show
    /// </summary>
    /// <param name="pad"></param>
    public void SetPadNoteData(NoteData pad){
        padData = pad;

        // check line index for color; a negative index takes the first line, as SetActiveEffect does
        int line = Mathf.Max(pad.stringIndex, 0)%3;

        SetImageSprite(listSprite[line]);
    }

    // Called when back to Pool use again.
    public void Reset()
    {  
        // reset to init state
        transform.localPosition = new Vector3(0,0,0);
        status = BallRhythmEffectStatus.None;

        padData = null;
    }
    public void SetActiveEffect(){
        
        // A negative stringIndex would give a negative remainder below, which would index the lane
        // arrays out of range, so it is clamped first.
        int idLine = padData.stringIndex;
        if(idLine < 0){
            idLine = 0;
        }
        int lane = idLine%3;

        cachePosBegin = ballManager.GetPosBegin(lane);
        cachePosEnd = ballManager.GetPosEnd(lane);

        transform.position = cachePosBegin;

        timeActive = 0;
        status = BallRhythmEffectStatus.Active;

        imageSprite.gameObject.SetActive(true);
        isShowImage = true;
    }    
    public void SetFinishEffect(){

        // The finished ball is parked back at its start point until the manager returns it to the
        // pool.
        transform.position = cachePosBegin;

        status = BallRhythmEffectStatus.Finish;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ProcessUpdate(){
        if(status == BallRhythmEffectStatus.Active && padData != null){
            
            timeActive += SingletonMono<AmaDemoGamePlay>.Instance.GetDataLogic().SmoothDeltaTime;

            // 1.5 s of travel must equal the 1.5 s lead used when spawning, or the landing drifts
            // off the note time.
            if(timeActive > 1.5f){
                // active is finished
                SetFinishEffect();

                // sync effect when press done
                SingletonMono<AmaDemoGamePlay>.Instance.PressEffectSync(padData.stringIndex % 3);
            }else{

                // Example: 0.75 s active gives 0.5, halfway down the lane.
                float lerpValue = timeActive / 1.5f;
                if(lerpValue > 1)
                    lerpValue = 1;
                Vector3 newPos = Vector3.Lerp(cachePosBegin, cachePosEnd, lerpValue);
                if(padData.nodeID == 1){
                    Debug.LogError(newPos);
                }

                transform.position = newPos;
            }
        }
    }
}
