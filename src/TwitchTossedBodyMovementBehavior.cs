/*
 * Moves a tossed body along X at a constant speed, on the soft update. Its Y is set to the
 * starting Y plus a curve value sampled at elapsed time over verticalMovementDuration. It pauses
 * only while the animation controller is paused and never disables itself.
 */
using UnityEngine;

public class TwitchTossedBodyMovementBehavior : MonoBehaviour
{
    #region Public Properties
    public float speed;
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
        if (!TwitchAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;
            float newX = myTransform.position.x + speed * Time.deltaTime;
            // Once the duration has elapsed, percent passes 1, so Y comes from the curve beyond
            // its last key while X keeps advancing.
            float percent = currentTime / verticalMovementDuration;
            float originalY = originalYRelativeToCamera;
            float percentIncrease = verticalMovementCurve.Evaluate(percent);
            float newY = originalY + percentIncrease;
            myTransform.position = new Vector3(newX, newY, myTransform.position.z);
        }
    }
    #endregion
}
