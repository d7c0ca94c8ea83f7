/// <summary>
/// Button pressed in UIMessageDialog.
/// </summary>
public enum UIMessageDialogAction
{
    Ok,
    Cancel,
    Yes,
    No
}
