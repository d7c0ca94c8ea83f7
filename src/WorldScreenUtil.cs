/*
 * Gives the main camera's visible world size and its edge midpoints as offsets from the view
 * centre, computed from its aspect ratio and orthographic size.
 */
using UnityEngine;

public static class WorldScreenUtil
{
    public static float screenRatio = 0;
    public static float cameraSize;

    private static void CalculateRatio()
    {
        // Values are cached on first use; while screenRatio is nonzero, later camera or screen
        // changes are not picked up.
        if (screenRatio != 0)
            return;

        screenRatio = (float)Camera.main.pixelWidth / Camera.main.pixelHeight;
        cameraSize = Camera.main.orthographicSize;
    }

    public static float Width()
    {
        CalculateRatio();
        // E.g. orthographic size 5 at 1080x1920: 5 × 2 × 0.5625 = 5.625.
        return cameraSize * 2 * screenRatio;
    }

    public static float Height()
    {
        CalculateRatio();
        return cameraSize * 2;
    }

    public static Vector2 Left()
    {
        CalculateRatio();
        return new Vector2(-cameraSize * screenRatio, 0);
    }

    public static Vector2 Right()
    {
        CalculateRatio();
        return new Vector2(cameraSize * screenRatio, 0);
    }

    public static Vector2 Top()
    {
        CalculateRatio();
        return new Vector2(0, cameraSize);
    }

    public static Vector2 Bottom()
    {
        CalculateRatio();
        return new Vector2(0, -cameraSize);
    }
}
