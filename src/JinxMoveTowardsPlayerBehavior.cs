/*
 * Places the object horizontally according to how many poros are grabbed. With none, it sits at
 * its starting offset from the camera; each grab moves the target an equal share of the way toward
 * 0.25 units right of the camera. GrabPoro and DecrementPoro change the count, clamped between
 * zero and numPorosToGrabbableRange. SoftUpdate steps toward the resulting target on the early
 * soft update. When shouldMoveBackOverTime is set, the count drops by one each time
 * timeToDecrementPoro passes without a grab.
 */
using UnityEngine;

public class JinxMoveTowardsPlayerBehavior : MonoBehaviour {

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

	void Awake() {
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
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro() {
		currentTime = 0f;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}

	void OnEnable() {
		// The offset is captured once. An offset of exactly 0 counts as not yet set and would be
		// captured again on the next enable.
		if (initialPosition == 0f) {
			initialPosition = myTransform.position.x - cameraTransform.position.x;
		}
		
		currentTime = 0f;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		float boundTowardsCamera = cameraTransform.position.x + initialPosition;
		float boundAwayFromCamera = cameraTransform.position.x + 0.25f;
		
		// Example: a start offset of 1.0, four poros needed and two grabbed give a target of
		// camera x + 1.0 - 0.75 * 0.5 = camera x + 0.625.
		float targetXPosition = (float)boundTowardsCamera - ((float)boundTowardsCamera - (float)boundAwayFromCamera) * (numPorosGrabbed / (float)numPorosToGrabbableRange);

		if (myTransform.position.x > targetXPosition) {
			myTransform.Translate(-towardsSpeed * Time.deltaTime, 0f, 0f);
			
			if (myTransform.position.x < targetXPosition) {
				myTransform.position = new Vector3(targetXPosition, myTransform.position.y, myTransform.position.z);
			}
		} else if (myTransform.position.x < targetXPosition) {
			// Moving back after a decrement uses a quarter of towardsSpeed. The flag clears only
			// when the object overshoots and is snapped onto the target.
			float speedToUse = !movingBackDueToDecrement ? awaySpeed : towardsSpeed / 4f;
			myTransform.Translate(speedToUse * Time.deltaTime, 0f, 0f);
			
			if (myTransform.position.x > targetXPosition) {
				myTransform.position = new Vector3(targetXPosition, myTransform.position.y, myTransform.position.z);
				movingBackDueToDecrement = false;
			}
		}
		
		if (shouldMoveBackOverTime) {
			currentTime += Time.deltaTime;
			if (currentTime >= timeToDecrementPoro) {
				DecrementPoro();
			}
		}
	}
}
