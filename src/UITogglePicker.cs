/*
 * Moves this object onto whichever toggle in its ToggleGroup is on, either jumping there, jumping
 * and fading in, or tweening across, as chosen by type. Start places it on the toggle already on
 * without animation and hooks every listed toggle; AddToggle puts new toggles in the same group.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITogglePicker : MonoBehaviour
{
    [System.Serializable]
    public enum TransacionType
    {
        NONE,
        FADE,
        MOVE_TO
    }

    [SerializeField]
    protected ToggleGroup activedGroup;
    [SerializeField]
    protected List<Toggle> toggles;

    [SerializeField]
    protected TransacionType type;
    [SerializeField]
    protected float actionDuration = 0.5f;

    private void Start()
    {
        if (activedGroup.AnyTogglesOn())
        {
            DoAppearAction(activedGroup.ActiveToggles().First());
        }
            
        toggles.ForEach(t => { t.onValueChanged.AddListener(OnToggleOn); });
        InitEx();
    }

    /// <summary>
    /// Hook for subclasses, called at the end of Start after the listeners are attached.
    /// </summary>
    protected virtual void InitEx()
    {
    }

    public void Reset()
    {
        toggles.Clear();
    }

    public void AddToggle(Toggle toggle)
    {
        toggle.group = activedGroup;
        toggles.Add(toggle);
        toggle.onValueChanged.AddListener(OnToggleOn);
    }

    private Toggle activedToggle;
    private void OnToggleOn(bool isOn)
    {
        // Every toggle's on and off events land here, so one switch fires this twice; comparing
        // with activedToggle makes only the first call animate.
        Toggle newToggle = activedGroup.ActiveToggles().First();
        if (newToggle == activedToggle) return;
        activedToggle = newToggle;

        if (activedToggle != null)
        {
            switch (type)
            {
                case TransacionType.NONE:
                    DoAppearAction(activedToggle);
                    break;
                case TransacionType.FADE:
                    DoFadeAction(activedToggle);
                    break;
                case TransacionType.MOVE_TO:
                    DoMoveAction(activedToggle);
                    break;
            }
        }
    }

    protected virtual void DoAppearAction(Toggle toggle)
    {
        transform.localPosition = toggle.transform.localPosition;
    }

    protected virtual void DoFadeAction(Toggle toggle)
    {
        transform.localPosition = toggle.transform.localPosition;

        Image selfImage = GetComponent<Image>();
        Color tempColor = selfImage.color;
        // Alpha is set to 0 before fading to 1 over actionDuration, so each change restarts the
        // fade from transparent.
        tempColor.a = 0f;
        selfImage.color = tempColor;

        selfImage.DOKill(false);
        selfImage.DOFade(1f, actionDuration)
                 .SetEase(Ease.Linear);
    }

    protected virtual void DoMoveAction(Toggle toggle)
    {
        // DOKill(false) stops the running tween without completing it, so the new move starts from
        // the current position.
        transform.DOKill(false);
        transform.DOLocalMove(toggle.transform.localPosition, actionDuration)
                 .SetEase(Ease.OutExpo);
    }
}
