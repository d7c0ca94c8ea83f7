/*
 * Places this object once, on Awake, at a fractional anchor of the camera view plus a world
 * offset.
 */
using UnityEngine;

public class WorldUIAnchor : MonoBehaviour
{
    [SerializeField]
    private Vector2 vecWorldAnchorPoint;
    [SerializeField]
    private Vector2 vecPosition;

    private void Awake()
    {
        float xUnit = WorldScreenUtil.Width() * vecWorldAnchorPoint.x;
        float yUnit = WorldScreenUtil.Height() * vecWorldAnchorPoint.y;

        // Anchor (0.5, 1) on a 5.625 × 10 view gives (0, 5) plus vecPosition: top centre.
        float xPosition = xUnit - WorldScreenUtil.Width() / 2 + vecPosition.x;
        float yPosition = yUnit - WorldScreenUtil.Height() / 2 + vecPosition.y;

        transform.position = new Vector2(xPosition, yPosition);
    }
}
