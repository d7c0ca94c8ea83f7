/*
 * Lets drag gestures step through a list of toggles: it tracks the index of the first toggle that
 * is on, and a left drag turns on the next toggle and a right drag the previous one, switching all
 * others off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIToggleDragger : DragHandler
{
    [SerializeField]
    private List<Toggle> toggles = new List<Toggle>();
    private int currentIndex;

    private void Start()
    {
        FindIndex();
        AddTogglesListener();
    }

    public void AddToggle(Toggle toggle)
    {
        toggles.Add(toggle);
        toggle.onValueChanged.AddListener(OnToggleChange);
    }

    public void Reset()
    {
        toggles.Clear();
        currentIndex = 0;
    }

    public void UpdateIndex()
    {
        FindIndex();
    }

    private void AddTogglesListener()
    {
        toggles.ForEach(t => { t.onValueChanged.AddListener(OnToggleChange); });
    }

    /// <summary>
    /// Leaves currentIndex unchanged when no toggle is on.
    /// </summary>
    private void FindIndex()
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            if (toggles[i].isOn)
            {
                currentIndex = i;
                return;
            }
        }
    }

    private void ActiveToggle(int index)
    {
        for (int i = 0; i < toggles.Count; i++)
        {
            toggles[i].isOn = (i == index);
            currentIndex = index;
        }
       
        Debug.Log("UIToggleDragger: on active toggle at index : " + index);
    }

    private void OnToggleChange(bool isOn)
    {
        FindIndex();
    }

    protected override void OnDragLeft()
    {
        // The index is incremented first and then clamped, so with 3 toggles at index 2 a left
        // drag stays on index 2.
        ActiveToggle(Mathf.Clamp(++currentIndex, 0, toggles.Count-1));
    }

    protected override void OnDragRight()
    {
        ActiveToggle(Mathf.Clamp(--currentIndex, 0, toggles.Count - 1));
    }
}
