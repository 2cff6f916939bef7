/*
 * Holds the boss at an x position relative to the camera. That position slides from the boss's
 * initial offset toward camera x + 0.25 in proportion to the poros grabbed out of
 * numPorosToGrabbableRange. GrabPoro and DecrementPoro change the count, and with
 * shouldMoveBackOverTime the count drops by one every timeToDecrementPoro seconds since the last
 * change. While playerIsInMiddle is set, the movement stops. In that state, on an even phase with
 * the count full, it resets the count and advances the boss manager's phase and action.
 */
using UnityEngine;

public class LissandraMoveTowardsPlayerBehavior : MonoBehaviour {
	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float awaySpeed;
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;
	public bool playerIsInMiddle;

	private Transform myTransform;
	private Transform cameraTransform;
	private int numPorosGrabbed;
	private float initialPosition;
	private float currentTime;
	private bool movingBackDueToDecrement;

	private void Awake() {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		ResetNumPorosGrabbed();
	}

	public void ResetNumPorosGrabbed() {
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}

	public void GrabPoro() {
		currentTime = 0f;
		// The count is clamped to the range, so extra grabs past full have no effect beyond
		// resetting the timer.
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro() {
		currentTime = 0f;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}

	private void OnEnable() {
		// Zero means not yet recorded, so the offset is captured on the first enable and kept
		// afterward. An offset of exactly 0 would be read again on each enable.
		if (initialPosition == 0f) {
			initialPosition = myTransform.position.x - cameraTransform.position.x;
		}
		currentTime = 0f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
        if (!playerIsInMiddle) {
            float destinationX = cameraTransform.position.x + initialPosition;
            float farAwayX = cameraTransform.position.x + 0.25f;

            // Interpolate between the starter position and the furthest away from the camera position to get your destination
            float desiredX = destinationX - ((destinationX - farAwayX) *
                                             ((float)numPorosGrabbed / (float)numPorosToGrabbableRange));

            if (myTransform.position.x > desiredX) {
                myTransform.Translate(-towardsSpeed * Time.deltaTime, 0f, 0f);
                // The position is clamped onto the target so that a large frame step cannot
                // overshoot it.
                if (myTransform.position.x < desiredX) {
                    myTransform.position = new Vector3(desiredX, myTransform.position.y, myTransform.position.z);
                }
            } else if (myTransform.position.x < desiredX) {
                // Backing away after a decrement uses a quarter of towardsSpeed. Otherwise it uses
                // awaySpeed. The flag clears only when the target is reached.
                float speed = movingBackDueToDecrement ? towardsSpeed / 4f : awaySpeed;
                myTransform.Translate(speed * Time.deltaTime, 0f, 0f);
                if (myTransform.position.x > desiredX) {
                    myTransform.position = new Vector3(desiredX, myTransform.position.y, myTransform.position.z);
                    movingBackDueToDecrement = false;
                }
            }

            if (shouldMoveBackOverTime) {
                currentTime += Time.deltaTime;
                // DecrementPoro resets currentTime, so decrements repeat once per interval rather
                // than every frame.
                if (currentTime >= timeToDecrementPoro) {
                    DecrementPoro();
                }
            }
        } else {
            // Only an even phase with the count full triggers the phase change. The count is reset
            // first, so the next frame does not trigger it again.
            if (LissandraBossManager.instance.currentPhase % 2 == 0 &&
                numPorosGrabbed == numPorosToGrabbableRange) {
                ResetNumPorosGrabbed();
                LissandraBossManager.instance.IncrementPhase();
                LissandraBossManager.instance.SetNewAction();
            }
        }
	}
}
