/*
 * Drives a spinning board in time with a song: it loads an mp3 and a note file, plays the audio,
 * and on each frame spins Dynamic and acts on notes whose time has come. StartLoading picks the
 * local or online path. LoadContent fetches both files, waits for NoteGeneration to parse the
 * notes, then StartPlaying sets isPlayable so Update starts work. Each note's stringIndex sets the
 * spin speed, flips its direction or asks the game operator for a fruit jump. Update also needs a
 * board spawned under Dynamic by BoardSpawn; BoardClean removes it.
 */
using Evvezo.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using KH_Utils;
using UnityEngine;

public class KHBoardController : MonoBehaviour
{
    [Header("Game Operator")]
    public KHGameOperator gameOperator;
    
    [Header("Game Objects")]
    public GameObject Dynamic;
    /// <summary>
    /// Holder is what TwitchTheBoard moves and tilts, while Dynamic spins and parents the spawned
    /// board.
    /// </summary>
    public GameObject Holder;
    /// <summary>
    /// The spawned board; Update does nothing while it is null.
    /// </summary>
    GameObject currentBoard;

    /// <summary>
    /// Only its y is read, as the rest height TwitchTheBoard returns Holder to.
    /// </summary>
    Vector3 boardRestPosition;

    [Header("Prefabs")]
    public List<GameObject> m_boardsPrefab = new List<GameObject>();

    int numLocalContent;
    /// <summary>
    /// One bin and one mp3 path per local level, indexed by the level passed to LoadContentLocal.
    /// </summary>
    List<string> m_binPath = new List<string>();
    List<string> m_mp3Path = new List<string>();

    //ref
    AudioClip audioClip;
    public AudioSource audioSource;
    List<NoteData> noteData = new List<NoteData>();
    /// <summary>
    /// Index of the next note to act on; CompareTimeAppear advances it by at most one per frame.
    /// </summary>
    int previousCheckedIndex;
    public bool isReady;
    
    /// <summary>
    /// Degrees turned each frame; its sign is the direction.
    /// </summary>
    public float currentSpeed;
    public float maxSpeed;
    float lowSpeed;
    float mediumSpeed;
    float highSpeed;
    float timer;

    public bool isPlayable;
    /// <summary>
    /// Seconds since StartPlaying, summed from frame times; CompareTimeAppear compares it with the
    /// clip length to notice a loop.
    /// </summary>
    float currentTimeMusic;

    DG.Tweening.Sequence seq;

    public float offsetSpeed;//default 1f
    public float shakeAngle;//default 8f
    public float knifeDepth;//default 0.7f
    public float evenmoreShakeAngle;//default 45f
    public DG.Tweening.Sequence sequenceSound;

    // Use this for initialization
    void Awake()
    {
        previousCheckedIndex = 0;
        timer = 0f;
        isPlayable = false;

        boardRestPosition = new Vector3(0f, 3.4f, -5f);

        isReady = false;

        offsetSpeed = 0.75f;    //0.75
        shakeAngle = KHGameConsts.CONFIG_VALUES_DONUT_SHAKE_ANGLE;        //8
        knifeDepth = KHGameConsts.CONFIG_VALUES_KNIFE_DEPTH_IN_DONUT;      //0.7
        evenmoreShakeAngle = 45;//45

        //speed
        maxSpeed = highSpeed = 8 * offsetSpeed;
        // With offsetSpeed 0.75 the speeds start as 0.75, 3 and 6 degrees per frame, and maxSpeed
        // equals the high one.
        lowSpeed = 1 * offsetSpeed;
        mediumSpeed = 4 * offsetSpeed;

        numLocalContent = KHGameConsts.NUMBER_LOCAL_CONTENTS;

        // Level i maps to Songs/Accessories/i.bin and i.mp3 under StreamingAssets, e.g. level 2
        // gives 2.bin and 2.mp3.
        string binPathFormat = "Songs/Accessories/{0}.bin";
        string mp3PathFormat = "Songs/Accessories/{0}.mp3";

        for (int i = 0; i < numLocalContent; i++)
        {
            string binFormatted = string.Format(binPathFormat, i.ToString());
            string mp3Formatted = string.Format(mp3PathFormat, i.ToString());

            m_binPath.Add(binFormatted);
            m_mp3Path.Add(mp3Formatted);
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        // isPlayable is set once loading ends and currentBoard once a board is spawned; both are
        // needed.
        if (isPlayable && currentBoard != null)
        {
            BasicRotation();
            CompareTimeAppear(audioSource.time);
            currentTimeMusic += Time.deltaTime;
        }
    }
    //for config
    public void ResetBoardConfig()
    {
        // Restores the tunables to their Awake values but does not rebuild the speeds, which keep
        // the offsetSpeed they were built with.
        offsetSpeed = 0.75f;    //0.75
        shakeAngle = KHGameConsts.CONFIG_VALUES_DONUT_SHAKE_ANGLE;        //8
        knifeDepth = KHGameConsts.CONFIG_VALUES_KNIFE_DEPTH_IN_DONUT;      //0.7
        evenmoreShakeAngle = 45;//45
    }
    public void ResetSound()
    {
        // Runs when SoundFX completes, putting pitch and volume back to normal.
        audioSource.pitch = 1f;
        audioSource.volume = 1;
    }
    public void ForceVolume(float v)
    {
        // Killing the sequence without completing it stops the fade and skips its ResetSound
        // callback, so v stays in effect.
        sequenceSound.Kill();
        audioSource.volume = v;
        audioSource.pitch = 1f;
    }
    public void SoundFX()
    {
        // Fades pitch to 0.8 and volume to 0 together over 1.5 seconds; ResetSound then sets both
        // back to 1.
        sequenceSound = DG.Tweening.DOTween.Sequence();
        sequenceSound.Append(DG.Tweening.DOTween.To(
            () => audioSource.pitch,                    // getter
            x => audioSource.pitch = x,                 // setter
            .8f,                                        // endValue
            1.5f)                                       // duration
        ).Join(DG.Tweening.DOTween.To(
            () => audioSource.volume,                   // getter
            y => audioSource.volume = y,                // setter
            0,                                          // endValue
            1.5f)                                       // duration
        ).OnComplete(ResetSound).Play();
    }
    //
    public void StartLoading(bool isLoadOnline, int lvl) 
    {
        if (isLoadOnline)
        {
            LoadContentOnline(string.Empty,string.Empty);
        }
        else
        {
            // lvl must index the paths built in Awake, so it runs from 0 to NUMBER_LOCAL_CONTENTS
            // - 1.
            LoadContentLocal(lvl);
        }
    }
    public void StopPlaying() 
    {
        audioSource.Stop();
    }
    void StartPlaying() 
    {
        audioSource.Play();
        // Note tracking restarts at the first note and the elapsed counter at zero for the new
        // clip.
        previousCheckedIndex = 0;
        currentTimeMusic = 0f;
        isPlayable = true;
    }
    System.Collections.IEnumerator WaitForLoad()
    {
        yield return new WaitForSeconds(0.2f);

    }
    void LoadContentOnline(string mp3Link, string binLink) 
    {
        StartCoroutine(LoadContent(mp3Link, binLink));
    }
    void LoadContentLocal(int lvl) 
    {
        string mp3Path = Application.streamingAssetsPath + Path.DirectorySeparatorChar + m_mp3Path[lvl];
        string binPath = Application.streamingAssetsPath + Path.DirectorySeparatorChar + m_binPath[lvl];
        // A desktop or editor path has no scheme for WWW; Android's jar:file:// one has.
        if (!mp3Path.Contains("://"))
        {
            mp3Path = "file://" + mp3Path;
            binPath = "file://" + binPath;
        }

        StartCoroutine(LoadContent(mp3Path, binPath));
    }

    /// <summary>
    /// The mp3 is loaded before the bin, so the clip is assigned before StartPlaying runs. A failed
    /// download of either is logged and nothing plays.
    /// </summary>
    IEnumerator LoadContent(string urlMp3, string urlBin)
    {
        WWW wwwmp3 = new WWW(urlMp3);
        yield return wwwmp3;
        // Arguments: not 3D, and streamed from the request.
        audioClip = wwwmp3.GetAudioClip(false, true);
        audioSource.clip = audioClip;

        WWW wwwbin = new WWW(urlBin);
        yield return wwwbin;
        byte[] dataMidi = wwwbin.bytes;
        // The mp3 request stays open: its clip streams from it.
        string error = string.IsNullOrEmpty(wwwmp3.error) ? wwwbin.error : wwwmp3.error;
        wwwbin.Dispose();
        // error holds the mp3's message if that download failed, else the bin's, so one check
        // covers both.
        if (!string.IsNullOrEmpty(error))
        {
            Debug.LogError("Error: " + error);
            yield break;
        }

        bool isNoteParseDone = false;
        // Notes are read at HARD difficulty; the callbacks may run later, which is why a flag is
        // polled below.
        NoteGeneration.LoadFileContent(dataMidi, Difficulty.HARD, noteData =>
        {
            this.noteData = noteData;
            // OK, now we have notes, use it for your game!
            isNoteParseDone = true;
        }, (error) =>
        {
            Debug.LogError("Error: " + error);
            isNoteParseDone = true;
        });

        // Either callback ends this wait; after a parse error noteData keeps its previous
        // contents.
        while (!isNoteParseDone)
        {
            yield return null;
        }

        //After load ok
        isReady = true;
        timer = 0f;
        StartPlaying();
    }
    //
    void BasicRotation()
    {
        // The turn is per frame and not scaled by frame time.
        Dynamic.transform.Rotate(new Vector3(0f, 0f, -currentSpeed));
    }
    void CompareTimeAppear(float t)
    {
        // Resync when the audio is at 0 or the elapsed counter has reached the clip length: jump
        // to the first note not earlier than t. With notes at 1, 2, 3 and t = 0 this gives index
        // 0, which relies on notes being in time order.
        if (t == 0f || currentTimeMusic >= audioClip.length)
        {
            previousCheckedIndex = 0;
            currentTimeMusic = 0f;
            for (int i = 0; i < noteData.Count; i++)
            {
                if (t <= noteData[i].timeAppear)
                {
                    previousCheckedIndex = i;
                    break;
                }
            }
        }
        // At most one note fires per frame, so two notes due at the same time fire on consecutive
        // frames.
        if (previousCheckedIndex < noteData.Count)
        {
            if (t >= noteData[previousCheckedIndex].timeAppear)
            {
                CustomRotation(noteData[previousCheckedIndex].stringIndex);
                previousCheckedIndex += 1;
            }
        }
    }

    void CustomRotation(int stringIndex)
    {
        switch (stringIndex)
        {
            case 0: currentSpeed = lowSpeed; break;
            case 1: currentSpeed = mediumSpeed; break;
            case 2: currentSpeed = highSpeed; break;
            // 3 keeps the speed but reverses its sign, e.g. 3 becomes -3; the next 0, 1 or 2 sets
            // a positive speed again. Other values do nothing.
            case 3: currentSpeed = -currentSpeed; break;
            case 4: gameOperator.FruitsJump(); break;
        }
    }

    public void SetSpeed(float low, float med, float high)
    {
        // Scaled by the current offsetSpeed; maxSpeed keeps its Awake value.
        lowSpeed = low * offsetSpeed;
        mediumSpeed = med * offsetSpeed;
        highSpeed = high * offsetSpeed;
    }

    void TryFindBoard()
    {
        // Takes Dynamic's first child as the board, if it has one.
        if (Dynamic.transform.childCount != 0)
        {
            currentBoard = Dynamic.transform.GetChild(0).gameObject;    //set current board
        }
    }

    public void BoardSpawn(int boardModelIndex)
    {
        GameObject boardPrefab = m_boardsPrefab[boardModelIndex];
        // The board is created at the prefab's own pose, then parented without keeping world
        // position, so that pose becomes local to Dynamic.
        currentBoard = Instantiate(boardPrefab, boardPrefab.transform.position, boardPrefab.transform.rotation);
        // With knifeDepth 0.7 the radius is 3.3.
        currentBoard.GetComponent<CircleCollider2D>().radius = 4f - knifeDepth;
        currentBoard.transform.SetParent(Dynamic.transform, false);
    }

    public void BoardClean()
    {
        //Destroy board
        if (currentBoard != null)
        {
            // Destroy completes at frame end; after that currentBoard compares equal to null,
            // which stops Update's work.
            Destroy(currentBoard);
        }
        noteData.Clear();
        // Resets the spin so the next board starts unrotated.
        Dynamic.transform.localEulerAngles = Vector3.zero;
    }

    public void TwitchTheBoard(float offsetRotation)    //7
    {
        seq = DG.Tweening.DOTween.Sequence();
        // Four 0.1 second steps: rise 0.15 tilted by offsetRotation, dip 0.0375 below rest tilted
        // back by half, rise 0.0375 tilted by half, then rest. offsetRotation 7 gives tilts 7,
        // -3.5, 3.5 and 0.
        float offsetPos = 0.15f;
        seq.Append(Holder.transform.DOLocalMoveY(boardRestPosition.y + offsetPos, 0.1f)).Join(Holder.transform.DOLocalRotate(new Vector3(offsetRotation, 0f, 0f), 0.1f))
            .Append(Holder.transform.DOLocalMoveY(boardRestPosition.y - offsetPos / 4, 0.1f)).Join(Holder.transform.DOLocalRotate(new Vector3(-offsetRotation / 2, 0f, 0f), 0.1f))
            .Append(Holder.transform.DOLocalMoveY(boardRestPosition.y + offsetPos / 4, 0.1f)).Join(Holder.transform.DOLocalRotate(new Vector3(offsetRotation / 2, 0f, 0f), 0.1f))
            .Append(Holder.transform.DOLocalMoveY(boardRestPosition.y, 0.1f)).Join(Holder.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f)).Play();
    }
}
