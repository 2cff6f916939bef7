/*
 * Moves Lulu's tossed body right at a constant speed. Each frame, y is set to the height at enable
 * plus the curve value sampled at elapsed time over verticalMovementDuration. Time advances only
 * while the Lulu animation controller is not paused.
 */
using UnityEngine;

public class LuluTossedBodyMovementBehavior : MonoBehaviour
{
    public float speed;
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;

    private Transform myTransform;

    private float currentTime;
    private float originalYRelativeToCamera;

    private void Awake()
    {
        myTransform = transform;
    }

    void OnEnable() {
        currentTime = 0f;
        originalYRelativeToCamera = myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher) {
        if(! LuluAnimationController.instance.isPaused) {
            currentTime += Time.deltaTime;
            float x= myTransform.position.x + speed * Time.deltaTime;

            // For example, with a duration of 0.8, the curve is sampled at 0.5 after 0.4 s.
            // Nothing here stops the motion once the interpolant passes 1, so the curve's value
            // beyond its last key decides the height from then on.
            float interpolant = currentTime / verticalMovementDuration;
            float originalY = originalYRelativeToCamera;
            float deltaY = verticalMovementCurve.Evaluate(interpolant);
            float y = originalY + deltaY;
            myTransform.position = new Vector3(x, y, myTransform.position.z);
        }
    }
}
