/*
 * Reports at most one horizontal swipe per mouse press, through the overridable OnDragLeft and
 * OnDragRight hooks. Update records the pointer position at button-down. It then polls CheckDrag
 * every frame until a direction comes back. After that, isEndDrag blocks further reports until the
 * button is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandler : MonoBehaviour
{
    bool isBeginDrag;
    bool isEndDrag;

    [SerializeField]
    protected float triggerDragDistanceInPixels = 100;

    Vector2 beginDragVec2 = Vector2.zero;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && !isBeginDrag)
        {
            isBeginDrag = true;
            beginDragVec2 = Input.mousePosition;
        }
        else if (isBeginDrag && !isEndDrag)
        {
            var result = CheckDrag(Input.mousePosition);
            if (result == -1)
            {
                OnDrag(true);
                isEndDrag = true;
            }
            else if (result == 1)
            {
                OnDrag(false);
                isEndDrag = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isEndDrag = false;
            isBeginDrag = false;
        }
    }

    int CheckDrag(Vector2 inputVec)
    {
        Vector2 delta = (inputVec - beginDragVec2);
        float dragDistance = delta.magnitude;
        // For example, a drag from (100,100) to (-5,130) covers about 109 pixels, which passes the
        // default threshold of 100. Since |dx| of 105 beats |dy| of 30, the result is -1, meaning
        // left.
        if (dragDistance < triggerDragDistanceInPixels)
        {
            return 0;
        }
        // Mostly vertical motion never counts as a swipe; equal x and y distances count as
        // horizontal.
        if (Mathf.Abs(inputVec.y - beginDragVec2.y) > Mathf.Abs(inputVec.x - beginDragVec2.x))
        {
            return 0;
        }
        if (inputVec.x < beginDragVec2.x)
        {
            return -1;
        }
        return 1;
    }

    void OnDrag(bool isDragLeft)
    {
        if (isDragLeft)
        {
            Debug.Log("DragHandler: on drag left");
            OnDragLeft();
        }
        else
        {
            Debug.Log("DragHandler: on drag right");
            OnDragRight();
        }
    }

    protected virtual void OnDragLeft()
    {

    }

    protected virtual void OnDragRight()
    {

    }    
}
