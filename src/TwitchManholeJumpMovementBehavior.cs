/*
 * Moves the object up and down along a curve for a fixed duration. It starts from its Y at enable
 * time and leaves X and Z untouched, ticking through the soft-pause update handler. When the
 * duration ends it plays the landing animation and disables itself, which unregisters the handler.
 */
using UnityEngine;

public class TwitchManholeJumpMovementBehavior : MonoBehaviour
{
    #region Public Properties
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;
    #endregion

    #region Private Properties
    private Transform myTransform;
    private float currentTime;
    private float originalYRelativeToCamera;
    #endregion

    #region Set Up Methods
    protected void Awake()
    {
        myTransform = transform;
    }

    protected void OnEnable()
    {
        currentTime = 0.0f;
        originalYRelativeToCamera = myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    protected void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
    #endregion

    #region Update Methods
    private void SoftUpdate(GameObject dispatcher)
    {
        // While the animation controller is paused, time does not advance, so the jump freezes in
        // place.
        if (!TwitchAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;
            float percent = currentTime / verticalMovementDuration;
            float originalY = originalYRelativeToCamera;
            // The curve value is an offset added to the starting Y, not a multiplier; with a
            // duration of 0.5, after 0.25 s percent is 0.5 and Y becomes the start plus
            // curve(0.5).
            float percentIncrease = verticalMovementCurve.Evaluate(percent);
            float newY = originalY + percentIncrease;
            myTransform.position = new Vector3(myTransform.position.x, newY, myTransform.position.z);

            if (currentTime >= verticalMovementDuration)
            {
                TwitchAnimationController.instance.PlayManholeShotLandingAnimation();
                enabled = false;
            }
        }
    }
    #endregion
}
