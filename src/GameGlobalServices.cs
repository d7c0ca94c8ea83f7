using System;
using System.Collections;
using System.Text;
using System.Threading.Tasks;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Services kept across scenes: the song picked in the menu, the loading overlay and the
/// background save of config caches.
/// </summary>
public class GameGlobalServices : SingletonMono<GameGlobalServices>
{
    /// <summary>
    /// Song picked in the menu; null sends the gameplay scene back to Splash.
    /// </summary>
    public ConfigSongItem CurrentSongSelection { get; set; }

    /// <summary>
    /// The last save queued; each save runs after it, so two saves of one file land in order.
    /// </summary>
    Task lastSave = Task.CompletedTask;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Raises TransitionController.ShowHideMode with the effect after delay seconds (at once
    /// when delay is 0).
    /// </summary>
    public void ShowHideTransition(float delay, TransitionShowHideEffect effect)
    {
        if (delay <= 0f)
        {
            RaiseShowHide(effect);
        }
        else
        {
            StartCoroutine(ShowHideRoutine(delay, effect));
        }
    }

    IEnumerator ShowHideRoutine(float delay, TransitionShowHideEffect effect)
    {
        yield return new WaitForSeconds(delay);
        RaiseShowHide(effect);
    }

    void RaiseShowHide(TransitionShowHideEffect effect)
    {
        if (TransitionController.ShowHideMode != null)
        {
            TransitionController.ShowHideMode(effect);
        }
    }

    /// <summary>
    /// Writes data Base64-encoded (of its UTF-8 bytes) to the full path on a worker thread;
    /// FileUtilities.DecodeData reads it back. The file may not exist yet when this returns.
    /// Saves run one after another in the order they were asked for.
    /// </summary>
    public void SaveFileInOtherThread(string data, string path)
    {
        byte[] encoded = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(data)));
        lastSave = lastSave.ContinueWith(delegate
        {
            try
            {
                FileUtilities.SaveFileOtherThread(encoded, path);
            }
            catch (Exception e)
            {
                Debug.LogError("GameGlobalServices->SaveFileInOtherThread " + path + ": " + e.Message);
            }
        });
    }

    /// <summary>
    /// Start-up handling of local notifications: nothing is scheduled here, so it only logs.
    /// </summary>
    public void ProcessingLocalPush()
    {
        Debug.Log("GameGlobalServices->ProcessingLocalPush");
    }
}
