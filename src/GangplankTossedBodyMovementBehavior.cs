/*
 * Moves a tossed body right at a constant speed while setting its y to the y captured on enable
 * plus a curve value sampled at elapsed time over verticalMovementDuration; nothing moves while
 * the Gangplank animation controller is paused.
 */
using UnityEngine;

public class GangplankTossedBodyMovementBehavior : MonoBehaviour {
	public float speed;

	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;

	private float currentTime;
	private float originalYRelativeToCamera;
	
	void Awake () {
		myTransform = transform;
	}

	void OnEnable () {
		currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		if (GangplankAnimationController.instance.isPaused == false) {
			currentTime += Time.deltaTime;
			
			float newX = myTransform.position.x + speed * Time.deltaTime;

			// Keeps growing past 1, where the curve's wrap mode decides the value.
			float curvePoint = currentTime / verticalMovementDuration;
			
			float originalY = originalYRelativeToCamera;
			float curveValue = verticalMovementCurve.Evaluate(curvePoint);
			float newY = originalY + curveValue;
			
			myTransform.position = new Vector3(newX, newY, myTransform.position.z);
		}
	}
}
