/*
 * Wraps an InputField so that each edit is cut to limitedChar characters and, when enabled,
 * stripped of non-word characters. The result is then written back and sent through onTextChange.
 * A negative limit turns off truncation. The optional clear button empties the text.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class UIInputField : MonoBehaviour
{
    /// <summary>
    /// Tham số Text cần truyền đã qua format
    /// </summary>
    public event System.Action<string> onTextChange = (str) => {};

    [SerializeField]
    private Button btnClear;

    private InputField inputField;

    [Header("Main Config")]
    [SerializeField]
    private int limitedChar = 30;

    [SerializeField]
    private bool isRemoveSpecialChar = true;

    /// <returns>Text format</returns>
    public string Value { get { return inputField.text; } set { inputField.text = value; onTextChange(value); } }

    void Awake()
    {
        inputField = GetComponent<InputField>();
        // Writing a changed text inside OnTextChange raises onValueChanged again. The second pass
        // leaves the text as it is, which ends the loop.
        inputField.onValueChanged.AddListener(OnTextChange);
        if (btnClear)
        {
            btnClear.onClick.AddListener(OnTouch_ClearButton);
        }
    }

    public void SetInteracable(bool isInteractable)
    {
        inputField.interactable = isInteractable;
        if (btnClear)
        {
            btnClear.interactable = isInteractable;
        }
    }

    string CheckSpecialChar(string input)
    {
        if (!isRemoveSpecialChar)
        {
            return input;
        }
        // Removes everything except spaces and word characters, and removes underscores too, so
        // "a_b!c 1" becomes "abc 1".
        input = Regex.Replace(input, @"([^ \w]|_)", string.Empty);
        return input;
    }

    string LimitedChar(string input)
    {
        if (limitedChar < 0)
        {
            return input;
        }
        input = input.Truncate(limitedChar);
        return input;
    }

    #region Event automate    

    public void OnTextChange(string text)
    {
        //Only allow char alphabel and number

        string outputText = LimitedChar(text);
        // Truncation runs first, so when stripping is on, the "..." that Truncate adds is removed
        // here.
        outputText = CheckSpecialChar(outputText);
        //Final output
        Value = outputText;
    }

    public void OnTouch_ClearButton()
    {
        Value = string.Empty;
    }
    #endregion
}
