using UnityEngine;

/// <summary>
/// Converts between world units and screen pixels for an orthographic camera, which shows
/// 2 * orthographicSize units over the screen's height.
/// </summary>
public static class PixelPerfect
{
    public static float ToPixels(float units, Camera cam)
    {
        return units * Screen.height / (2f * cam.orthographicSize);
    }

    public static float ToUnityUnits(float pixels, Camera cam)
    {
        return pixels * 2f * cam.orthographicSize / Screen.height;
    }
}
