/// <summary>
/// How the loading overlay (TransitionController) shows or hides.
/// </summary>
public enum TransitionShowHideEffect
{
    Show,
    ShowImmediately,
    Hide,
    HideInMenu,
    HideImmediately
}
