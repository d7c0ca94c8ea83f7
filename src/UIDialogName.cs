/// <summary>
/// Dialogs UIManager can show; a dialog's object in the scene carries this name.
/// </summary>
public enum UIDialogName
{
    DialogLoadingSong
}
