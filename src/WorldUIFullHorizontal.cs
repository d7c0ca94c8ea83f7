using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class WorldUIFullHorizontal : MonoBehaviour
{
    [SerializeField]
    private float leftPaddingX;
    [SerializeField]
    private float rightPaddingX;

    private void Awake()
    {
        SpriteRenderer selfRenderer = GetComponent<SpriteRenderer>();

        // Sliced draw mode is needed for size to stretch the sprite instead of scaling it.
        selfRenderer.drawMode = SpriteDrawMode.Sliced;

        // Dividing by local scale keeps the drawn world width equal to the screen width minus both
        // paddings.
        float width = (WorldScreenUtil.Width() - leftPaddingX - rightPaddingX) / transform.localScale.x;

        selfRenderer.size = new Vector2(width, selfRenderer.size.y);
        // Places the object leftPaddingX in from the left edge of the screen.
        transform.position = new Vector2(WorldScreenUtil.Left().x + leftPaddingX, transform.position.y);
    }
}
