using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

/// <summary>
/// Swaps a main panel for a search panel and filters typed text before passing it to SetSearchText,
/// which subclasses override.
/// </summary>
public class UISearch : MonoBehaviour
{
    [SerializeField]
    protected UICanvasShowHide mainContent;
    [SerializeField]
    protected UICanvasShowHide searchContent;

    [SerializeField]
    protected InputField mainInputField;

    [SerializeField]
    protected Animator animator;

    protected bool isSearchShowing, isInited;

    private const string SHOW_TRIGGER = "show";
    private const string HIDE_TRIGGER = "hide";

    #region Init Data
    /// <summary>
    /// init search ui
    /// </summary>
    public void Init()
    {
        // Init is idempotent; only the first call sets the animator speed.
        if (isInited) return;

        isInited = true;

        animator.speed = 2f;
    }
    #endregion

    #region Search Function
    /// <summary>
    /// Show the search content
    /// </summary>
    public void ShowSearch()
    {
        // Guard keeps repeated show requests from re-running the panel swap and animation.
        if (isSearchShowing) return;

        isSearchShowing = true;

        mainContent.Hide(null);
        searchContent.Show(null);

        SetAnim(true);
    }

    /// <summary>
    /// Hide the search content
    /// </summary>
    public void HideSearch()
    {
        if (isSearchShowing == false) return;

        isSearchShowing = false;

        mainContent.Show(null);
        searchContent.Hide(null);

        // Setting text here raises the input's change event, so SetSearchText receives an empty
        // string when the panel closes.
        mainInputField.text = string.Empty;
        SetAnim(false);
    }

    private void SetAnim(bool isShow)
    {
        animator.SetBool("isShowing", isShow);
    }

    /// <summary>
    /// Call when user search some thing
    /// you must override this
    /// </summary>
    /// <param name="input"></param>
    protected virtual void SetSearchText(string input)
    {

    }


    #endregion

    #region Callback Input
    /// <summary>
    /// touch the "x" button to clear the search text
    /// </summary>
    public void OnTouchClearText()
    {
        mainInputField.text = string.Empty;
    }

    /// <summary>
    /// touch the cancel button
    /// </summary>
    public void OnTouchCancelButton()
    {
        if (isSearchShowing == true)
        {
            // HideSearch already empties the field, so the following clear writes an empty string
            // a second time.
            HideSearch();
            OnTouchClearText();
        }
    }

    /// <summary>
    /// touch on input task box
    /// </summary>
    public void OnBeginEnterSearchInputText()
    {
        if (isSearchShowing == false)
        {
            ShowSearch();
        }
    }

    /// <summary>
    /// change value in the input field
    /// </summary>
    /// <param name="value"></param>
    public void OnSearchInputTextChangeValue(string value)
    {
        // Keeps only ASCII letters, digits and spaces; for example "Rock'n Roll!" becomes "Rockn
        // Roll".
        value = Regex.Replace(value, @"[^a-zA-Z0-9 ]", string.Empty);
        // Writing the filtered text back raises this handler again, but the second pass finds
        // nothing to strip and settles.
        mainInputField.text = value;

        SetSearchText(value);
    }

    #endregion
}
