/// <summary>
/// Button layout of UIMessageDialog.
/// </summary>
public enum UIMessageDialogActionStyle
{
    Ok,
    Ok_Cancel,
    Yes_No
}
