using UnityEngine;

/// <summary>
/// What the rhythm demo keeps of one finger between frames: where it is, its phase and the lane
/// it pressed.
/// </summary>
public class AmaDemoTouchCover
{
    public int fingerId;
    public Vector2 position;
    public TouchPhase phase;

    /// <summary>
    /// Lane pressed when the touch began; -1 for none.
    /// </summary>
    public int lineIndex = -1;

    public AmaDemoTouchCover(int fingerId)
    {
        this.fingerId = fingerId;
    }
}
