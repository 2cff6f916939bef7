/*
 * Keeps the boss at an x position relative to the camera. That position moves from its first
 * offset toward camera x + 0.325 as the count of grabbed poros rises toward
 * numPorosToGrabbableRange. GrabPoro and DecrementPoro change the count. With
 * shouldMoveBackOverTime, a poro is dropped every timeToDecrementPoro seconds since the last
 * change. The early soft update does the movement while the behavior is enabled.
 */
using UnityEngine;

public class LuluMoveTowardsPlayerBehavior : MonoBehaviour {
	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float awaySpeed;
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;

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
		// The count is capped at the current range, and each grab restarts the decrement timer.
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro() {
		currentTime = 0f;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}

	private void OnEnable() {
        // The offset is recorded once. A stored 0 counts as unset, so it is read again if the
        // recorded offset was exactly 0.
        if (myTransform != null && cameraTransform != null && initialPosition == 0f) {
            initialPosition = myTransform.position.x - cameraTransform.position.x;
		}
		currentTime = 0f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		float destinationX = cameraTransform.position.x + initialPosition;
		float farAwayX = cameraTransform.position.x + 0.325f;

		// Interpolate between the starter position and the furthest away from the camera position to get your destination
		float desiredX = destinationX - ((destinationX - farAwayX) *
		                                 ((float) numPorosGrabbed / (float) numPorosToGrabbableRange));

		if (myTransform.position.x > desiredX) {
			myTransform.Translate(-towardsSpeed * Time.deltaTime, 0f, 0f);
			// Clamping onto the target keeps a large frame step from overshooting it.
			if (myTransform.position.x < desiredX) {
				myTransform.position = new Vector3(desiredX, myTransform.position.y, myTransform.position.z);
			}
		} else if (myTransform.position.x < desiredX) {
			// Backing off after a decrement moves at a quarter of towardsSpeed, and a normal move
			// away uses awaySpeed. The flag clears once the target is reached.
			float speed = movingBackDueToDecrement ? towardsSpeed / 4f : awaySpeed;
			myTransform.Translate(speed * Time.deltaTime, 0f, 0f);
			if (myTransform.position.x > desiredX) {
				myTransform.position = new Vector3(desiredX, myTransform.position.y, myTransform.position.z);
				movingBackDueToDecrement = false;
			}
		}

		if (shouldMoveBackOverTime) {
			currentTime += Time.deltaTime;
			// DecrementPoro zeroes currentTime, so the count drops once per interval.
			if (currentTime >= timeToDecrementPoro) {
				DecrementPoro();
			}
		}
	}
}
