using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the dialogs UIManager shows: it sets Parameter, runs Init as a coroutine, then calls
/// Shown.
/// </summary>
public class UIDialog : MonoBehaviour
{
    /// <summary>
    /// What the dialog was opened with.
    /// </summary>
    public object Parameter { get; set; }

    /// <summary>
    /// Preparation before Shown; nothing to wait for by default.
    /// </summary>
    public virtual IEnumerator Init()
    {
        yield break;
    }

    public virtual void Shown()
    {
    }

    /// <summary>
    /// Android back key while the dialog is open; nothing by default.
    /// </summary>
    public virtual void OnKeyBack()
    {
    }
}
