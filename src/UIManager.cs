using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's dialogs: the objects under it that carry a UIDialog named after their
/// UIDialogName, and one UIMessageDialog. The static calls act on the scene's UIManager.
/// </summary>
public class UIManager : MonoBehaviour
{
    static UIManager current;

    readonly Dictionary<string, UIDialog> dialogs = new Dictionary<string, UIDialog>();
    UIMessageDialog messageDialog;

    void Awake()
    {
        current = this;
        Collect(transform);
    }

    void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }

    /// <summary>
    /// Finds the dialogs among all descendants and keeps them hidden until asked for.
    /// </summary>
    void Collect(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            UIDialog dialog = child.GetComponent<UIDialog>();
            if (dialog is UIMessageDialog)
            {
                messageDialog = (UIMessageDialog)dialog;
                child.gameObject.SetActive(false);
            }
            else if (dialog != null)
            {
                dialogs[child.name] = dialog;
                child.gameObject.SetActive(false);
            }
            Collect(child);
        }
    }

    /// <summary>
    /// Activates the dialog, sets its Parameter, runs its Init and then its Shown.
    /// </summary>
    public static void ShowDialog(UIDialogName name, object parameter)
    {
        UIDialog dialog;
        if (current == null || !current.dialogs.TryGetValue(name.ToString(), out dialog))
        {
            Debug.LogError("UIManager: no dialog " + name + " in this scene");
            return;
        }
        current.Show(dialog, parameter);
    }

    public static void HideDialog(UIDialogName name)
    {
        UIDialog dialog;
        if (current != null && current.dialogs.TryGetValue(name.ToString(), out dialog))
        {
            dialog.gameObject.SetActive(false);
        }
    }

    public static void HideAllDialog()
    {
        if (current == null)
        {
            return;
        }
        foreach (UIDialog dialog in current.dialogs.Values)
        {
            dialog.gameObject.SetActive(false);
        }
        HideMessgageDialog();
    }

    /// <summary>
    /// Shows the message dialog with a title, a body and a button style; callback gets the
    /// pressed button and returns true to close. extra is not used.
    /// </summary>
    public static void ShowMessageDialog(string title, string body, UIMessageDialogActionStyle style, UIMessageDialogParameter.OnMessageBoxAction callback, object extra)
    {
        if (current == null || current.messageDialog == null)
        {
            Debug.LogError("UIManager: no message dialog in this scene for '" + title + "'");
            return;
        }
        var parameter = new UIMessageDialogParameter
        {
            MessageTitle = title,
            MessageBody = body,
            dialogActionStyle = style,
            OnMessageBoxActionCallback = callback,
            CloseDialogOnOK = true,
            CloseDialogOnYes = true,
            CloseDialogOnNo = true
        };
        current.Show(current.messageDialog, parameter);
    }

    public static void HideMessgageDialog()
    {
        if (current != null && current.messageDialog != null)
        {
            current.messageDialog.gameObject.SetActive(false);
        }
    }

    void Show(UIDialog dialog, object parameter)
    {
        dialog.gameObject.SetActive(true);
        dialog.Parameter = parameter;
        StartCoroutine(RoutineShow(dialog));
    }

    IEnumerator RoutineShow(UIDialog dialog)
    {
        yield return dialog.Init();
        dialog.Shown();
    }
}
