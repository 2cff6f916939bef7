/*
 * Moves the object right at a constant speed while its height follows verticalMovementCurve above
 * the height it had when enabled. The curve is sampled by the fraction of verticalMovementDuration
 * elapsed since enable. Frames are skipped while the animation controller reports a pause.
 */
using UnityEngine;

public class JinxTossedBodyMovementBehavior : MonoBehaviour {

	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;

	void Awake() {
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
		if (!JinxAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;
			
			float farAlongInTime = myTransform.position.x + (speed * Time.deltaTime);
			// The fraction goes past 1 after the duration ends, so from then on the curve's wrap
			// behaviour beyond its last key decides the height.
			float percentTimeFinished = currentTime / verticalMovementDuration;
			
			float currentYLocationRelativeToCamera = originalYRelativeToCamera;
			float additionalY = verticalMovementCurve.Evaluate(percentTimeFinished);
			float farAlongInY = currentYLocationRelativeToCamera + additionalY;
			
			myTransform.position = new Vector3(farAlongInTime, farAlongInY, myTransform.position.z);
		}
	}
}
