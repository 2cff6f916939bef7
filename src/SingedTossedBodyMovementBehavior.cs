/*
 * Moves a tossed body right at a constant speed, while its y follows a vertical-offset curve
 * applied to the y it had when enabled. All motion, and the curve's clock, halt while the Singed
 * animation controller reports paused.
 */
using UnityEngine;

public class SingedTossedBodyMovementBehavior : MonoBehaviour {
    public float speed;

    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;

    private Transform myTransform;

    private float currentTime;
    private float originalYRelativeToCamera;

	void Awake () {
        myTransform = transform;
	}

    void OnEnable() {
        currentTime = 0f;
        // Re-read on each enable, so the curve offsets are relative to wherever the body sits when
        // it starts.
        originalYRelativeToCamera = myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void SoftUpdate(GameObject dispatcher) {
        if (!SingedAnimationController.instance.isPaused) {
            currentTime += Time.deltaTime;

            float xPos = myTransform.position.x + speed * Time.deltaTime;

            // Past verticalMovementDuration, the fraction goes above 1, and the curve returns
            // values according to its post-wrap mode.
            float timePercentage = currentTime / verticalMovementDuration;
            float originalY = originalYRelativeToCamera;
            float offsetY = verticalMovementCurve.Evaluate(timePercentage);
            // y is set from the base plus the curve each frame rather than accumulated, so frame
            // timing does not drift it.
            float destinationY = originalY + offsetY;

            myTransform.position = new Vector3(xPos, destinationY, myTransform.position.z);
        }
    }
}
