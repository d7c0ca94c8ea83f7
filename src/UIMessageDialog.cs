/*
 * A modal message box and the options object that drives it. The caller fills a
 * UIMessageDialogParameter with title, body, button style and an optional callback, and passes it
 * as Parameter. Shown picks the visible buttons from dialogActionStyle and fills the labels. Each
 * button handler calls the matching Excute method, whose bool result decides whether the box
 * hides. The back key maps to the cancel-like action of the current style.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIMessageDialogParameter
{
    /// <summary>
    /// Returning true closes the dialog; returning false keeps it open.
    /// </summary>
    public delegate bool OnMessageBoxAction(UIMessageDialogAction action);

    public const string STRING_YES = "Yes";
    public const string STRING_NO = "No";
    public const string STRING_OK = "Ok";
    public const string STRING_CANCEL = "Cancel";
    public const float DEFAULT_SHOW_TIME = 0.65f;
    public const float DEFAULT_HIDE_TIME = 0.5f;

    public TextAnchor MessageBodyTextAnchor;
    public OnMessageBoxAction OnMessageBoxActionCallback;

    public UIMessageDialogActionStyle dialogActionStyle = UIMessageDialogActionStyle.Ok;

    public bool ShowCloseButton { get; set; }

    public bool Scrollable { get; set; }

    public string MessageTitle { get; set; }

    public string MessageBody { get; set; }

    public string ButtonYesName { get; set; }

    public string ButtonNoName { get; set; }

    public string ButtonOkName { get; set; }

    public string ButtonCancelName { get; set; }

    public bool CloseDialogOnOK { get; set; }

    public bool CloseDialogOnYes { get; set; }

    public bool CloseDialogOnNo { get; set; }

    public float ShowTime { get; set; }

    public float HideTime { get; set; }

    /// <summary>
    /// Without a callback this returns true, but OnCancelOrCloseClick hides the dialog whatever is
    /// returned.
    /// </summary>
    public bool ExcuteCancelOrClose()
    {
        if (OnMessageBoxActionCallback != null)
        {
            return OnMessageBoxActionCallback(UIMessageDialogAction.Cancel);
        }
        return true;
    }

    /// <summary>
    /// Without a callback OK returns true and the box closes; CloseDialogOnOK is not read here.
    /// </summary>
    public bool ExcuteOK()
    {
        if (OnMessageBoxActionCallback != null)
        {
            return OnMessageBoxActionCallback(UIMessageDialogAction.Ok);
        }
        return true;
    }

    /// <summary>
    /// Without a callback Yes falls back to CloseDialogOnYes, which is false unless set, so the box
    /// stays open.
    /// </summary>
    public bool ExcuteYes()
    {
        if (OnMessageBoxActionCallback != null)
        {
            return OnMessageBoxActionCallback(UIMessageDialogAction.Yes);
        }
        return this.CloseDialogOnYes;
    }

    /// <summary>
    /// Without a callback No falls back to CloseDialogOnNo, false unless set.
    /// </summary>
    public bool ExcuteNo()
    {
        if (OnMessageBoxActionCallback != null)
        {
            return OnMessageBoxActionCallback(UIMessageDialogAction.No);
        }
        return this.CloseDialogOnNo;
    }
}


public sealed class UIMessageDialog : UIDialog
{

    public Button btnOK;

    public Button btnCancel;

    public Button btnOKCenter;

    public Button btnYes;

    public Button btnNo;

    public Text lblMessageTitle;

    public Text lblMessageBody;

    /// <summary>
    /// A typed view of the base Parameter; it is null when Parameter holds another type, and then
    /// only the cancel path hides the box.
    /// </summary>
    public UIMessageDialogParameter MessageParameter
    {
        get { return Parameter as UIMessageDialogParameter; }
        set { Parameter = value; }
    }

    public override System.Collections.IEnumerator Init()
    {
        return base.Init();
    }

    void OnEnable()
    {

    }

    public override void Shown()
    {
        SetBoxStyle();

        if (MessageParameter != null)
        {
            lblMessageTitle.text = MessageParameter.MessageTitle;
            lblMessageBody.text = MessageParameter.MessageBody;
        }
    }

    /// <summary>
    /// Exactly one button group is shown per style, and a null parameter hides every button. Yes is
    /// made interactable again because OnYesClick leaves it disabled when the box closes.
    /// </summary>
    void SetBoxStyle()
    {
        bool showOKCancel = (MessageParameter != null && MessageParameter.dialogActionStyle == UIMessageDialogActionStyle.Ok_Cancel);
        bool showOKCenter = (MessageParameter != null && MessageParameter.dialogActionStyle == UIMessageDialogActionStyle.Ok);
        bool showYesNo = (MessageParameter != null && MessageParameter.dialogActionStyle == UIMessageDialogActionStyle.Yes_No);

        btnOK.gameObject.SetActive(showOKCancel);
        btnCancel.gameObject.SetActive(showOKCancel);

        btnOKCenter.gameObject.SetActive(showOKCenter);

        btnYes.gameObject.SetActive(showYesNo);
        btnNo.gameObject.SetActive(showYesNo);

        btnYes.interactable = true;
    }

    #region  -- on Button Callback --

    public void OnYesClick()
    {
        Development.Log("OnYesClick()");
        // Disabled before the callback to block repeated taps, and enabled again if the dialog
        // stays open.
        btnYes.interactable = false;
        if (MessageParameter != null && MessageParameter.ExcuteYes())
        {
            UIManager.HideMessgageDialog();
        }
        else
        {
            btnYes.interactable = true;
        }
    }

    public void OnNoClick()
    {
        Development.Log("OnNoClick()");
        // Hides only when ExcuteNo returns true.
        if (MessageParameter != null && MessageParameter.ExcuteNo())
        {
            UIManager.HideMessgageDialog();
        }
    }

    public void OnOKClick()
    {
        Development.Log("OnOkClick()");
        if (MessageParameter != null && MessageParameter.ExcuteOK())
        {
            UIManager.HideMessgageDialog();
        }
    }

    /// <summary>
    /// Always hides; the callback's return value is ignored.
    /// </summary>
    public void OnCancelOrCloseClick()
    {
        Development.Log("OnCancelOrCloseClick()");
        if (MessageParameter != null)
        {
            MessageParameter.ExcuteCancelOrClose();
        }

        UIManager.HideMessgageDialog();
    }

    #endregion  -- on Button Callback --

    /// <summary>
    /// Back maps to Cancel for Ok_Cancel, OK for Ok and No for Yes_No. With no callback and
    /// CloseDialogOnNo false, back on a Yes_No box leaves it open.
    /// </summary>
    public override void OnKeyBack()
    {
        if (MessageParameter != null)
        {
            switch (MessageParameter.dialogActionStyle)
            {
                case UIMessageDialogActionStyle.Ok_Cancel:
                    OnCancelOrCloseClick();
                    break;
                case UIMessageDialogActionStyle.Ok:
                    OnOKClick();
                    break;
                case UIMessageDialogActionStyle.Yes_No:
                    OnNoClick();
                    break;
            }
        }
    }

}
