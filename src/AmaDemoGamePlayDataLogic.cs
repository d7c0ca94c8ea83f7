/*
 * Holds a round's note list, score and frame delta, and hands out notes in time order as they come
 * due. The game sets SmoothDeltaTime each frame before balls read it to move.
 */
using System.Collections.Generic;
using Evvezo.Data;

public class AmaDemoGamePlayDataLogic
{
    List<NoteData>  listDataNote = null;

    float smoothDeltaTime = 0;
    int score = 0;

    int currentIndexBallEffect = 0;
    int currentNextTouchPad = 0;
    List<NoteData>  listOutcome = new List<NoteData>(10);
    int totalNote;

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="_listDataNote"></param>
    public AmaDemoGamePlayDataLogic(List<NoteData>  _listDataNote){
        listDataNote = _listDataNote;

        currentIndexBallEffect = 0;

        totalNote = listDataNote.Count;
    }
    //====================================================================================
    public float SmoothDeltaTime{
        get{
            return smoothDeltaTime;
        }
        set{
            smoothDeltaTime = value;
        }
    }
    public int Score{
        get{
            return score;
        }
        set{
            score = value;
        }
    }
    //==================================================================================== 
    /// <summary>
    /// Process ball effect
    /// </summary>
    /// <param name="time">time for current process</param>
    public List<NoteData>    GetOutcomeBallEffect(float time){

        // The same list is cleared and returned on every call, so callers must use it before the
        // next call.
        listOutcome.Clear();

        // Notes must be sorted by timeAppear: the scan starts at the first note not yet handed out
        // and stops at the first one not due. With notes at 1, 2 and 3 and time 2.5, the first two
        // are returned and the cursor moves to 2, so neither comes back again.
        int i = currentIndexBallEffect;
        for(; i<totalNote; i++){
            NoteData pad = listDataNote[i];

            // note here timeAppear - 1.5 = Current Time
            if(pad.timeAppear < time - 0.0001f)
            {
                listOutcome.Add(pad);

                // pad index is get one time, never again.
                if(currentIndexBallEffect < i + 1){
                    currentIndexBallEffect = i + 1;
                }
            }else{
                break;
            }
        }
        return listOutcome;
    }
}
