/*
 * Shakes the world and UI cameras together and flashes the screen, and exposes the single
 * registered instance statically. ShakeCameras configures a ShakeForTimeBehavior on the main
 * camera in world units and on the anchor in UI pixels. Each shake hooks ResetPosition, which puts
 * the shaken object back at y 0 when the shake finishes.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour 
{
    private static CameraManager mInstance = null;
    public static CameraManager instance { get { return mInstance; } }
    
    public Transform cameraTarget;
    public Camera main;
    public Camera uiCamera;
    public GameObject anchor;
    public Transform goldMagnetAnchor;

    void Awake()
    {
        mInstance = this;
    }

    /// <summary>
    /// Both the main camera and the anchor must carry a ShakeForTimeBehavior. The optional rumble
    /// goes through BPRSoundManager without a source, so it skips the position check.
    /// </summary>
    public void ShakeCameras(float delay, bool moveX, bool moveY, bool moveZ, float amountX, float amountY, float amountZ, float time, float speed, bool ignoreTimeScale = false, bool ignoreSoftPause = false, bool playRumbleSound = false)
    {
        ShakeCamera(main.gameObject, delay, moveX, moveY, moveZ, amountX, amountY, amountZ, time, speed, false, ignoreTimeScale, ignoreSoftPause);
        ShakeCamera(anchor, delay, moveX, moveY, moveZ, amountX, amountY, amountZ, time, speed, true, ignoreTimeScale, ignoreSoftPause);

        if (playRumbleSound)
        {
            BPRSoundManager.instance.PlaySound(Constants.instance.WARNING_RUMBLE_SOUND);
        }
    }

    public void ShakeCamera(GameObject camera, float delay, bool moveX, bool moveY, bool moveZ, float amountX, float amountY, float amountZ, float time, float speed, bool isUI, bool ignoreTimeScale = false, bool ignoreSoftPause = false)
    {
        ShakeForTimeBehavior shakeBehavior = camera.GetComponent<ShakeForTimeBehavior>();
        // Disabled while its fields are written and enabled again last, so every new setting is in
        // place before it runs.
        shakeBehavior.enabled = false;
        shakeBehavior.delay = delay;
        shakeBehavior.moveX = moveX;
        shakeBehavior.moveY = moveY;
        shakeBehavior.moveZ = moveZ;
        // For the UI anchor, the distances and the speed are converted to pixels using the UI
        // camera; time is not converted.
        shakeBehavior.amountToMoveX = (isUI) ? PixelPerfect.ToPixels(amountX, uiCamera) : amountX;
        shakeBehavior.amountToMoveY = (isUI) ? PixelPerfect.ToPixels(amountY, uiCamera) : amountY;
        shakeBehavior.amountToMoveZ = (isUI) ? PixelPerfect.ToPixels(amountZ, uiCamera) : amountZ;
        shakeBehavior.timeToShake = time;
        shakeBehavior.speed = (isUI) ? PixelPerfect.ToPixels(speed, uiCamera) : speed;
        shakeBehavior.isUI = isUI;
        shakeBehavior.ignoreTimeScale = ignoreTimeScale;
        shakeBehavior.ignoreSoftPause = ignoreSoftPause;
        // ResetPosition removes this handler when it runs, so handlers do not pile up across
        // shakes.
        shakeBehavior.OnFinished += ResetPosition;
        shakeBehavior.enabled = true;
    }

    public void FlashScreen(float time = .05f)
    {
        // Needs a child named "camera flash" under cameraTarget that carries a
        // FadeInOrOutSpriteBehavior; enabling it runs the fade over time seconds.
        FadeInOrOutSpriteBehavior fader = cameraTarget.FindChild("camera flash").GetComponent<FadeInOrOutSpriteBehavior>();
        fader.timeToReachEndAlpha = time;
        fader.enabled = true;
    }

    private void ResetPosition(Transform t)
    {
        t.GetComponent<ShakeForTimeBehavior>().OnFinished -= ResetPosition;
        // Only y is reset, to 0, so an object that rested at another height ends at 0 after
        // shaking; x and z keep their values.
        t.position = new Vector3(t.position.x, 0, t.position.z);
    }
}
