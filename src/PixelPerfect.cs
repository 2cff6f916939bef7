using UnityEngine;

/// <summary>
/// Converts between world units and screen pixels for an orthographic camera, which shows
/// 2 * orthographicSize units over the screen's height. Without a camera, the main camera's.
/// </summary>
public static class PixelPerfect
{
    public static float ToPixels(float units, Camera cam)
    {
        return units * Screen.height / (2f * cam.orthographicSize);
    }

    public static float ToUnityUnits(float pixels, Camera cam)
    {
        if (cam == null) cam = Camera.main;
        return pixels * 2f * cam.orthographicSize / Screen.height;
    }
}
