/*
 * Carries a tossed boss body along x at a constant speed, while its y follows
 * verticalMovementCurve over verticalMovementDuration seconds. It holds still whenever
 * LissandraAnimationController is paused. The soft-pause early update handler drives it while the
 * behavior is enabled.
 */
using UnityEngine;

public class LissandraTossedBodyMovementBehavior : MonoBehaviour {
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;

	private void Awake() {
		myTransform = transform;
	}

	private void OnEnable() {
		currentTime = 0f;
		// This is the world y at enable time. The curve's value is added to it on every frame, so
		// the curve describes an offset, not an absolute height.
		originalYRelativeToCamera = myTransform.position.y;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		if (!LissandraAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;

			// Continue on the curent trajectory
			float modifiedX = myTransform.position.x + (speed * Time.deltaTime);

			// Move up and down according to the animation curve
			float percentageDone = currentTime / verticalMovementDuration;
			float modifiedYStart = originalYRelativeToCamera;
			float modifiedYDifferential = verticalMovementCurve.Evaluate(percentageDone);

			float modifiedY = modifiedYStart + modifiedYDifferential;
			myTransform.position = new Vector3(modifiedX, modifiedY, myTransform.position.z);
		}
	}
}
