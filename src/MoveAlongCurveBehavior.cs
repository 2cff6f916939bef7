/*
 * Moves the object over timeToMoveFor seconds. x advances linearly with the elapsed fraction times
 * xMovementFactor, and y follows the curve times yMovementFactor. A non-additive axis is offset
 * from the position captured at enable, while an additive axis adds the offset to the current
 * position every frame, so it accumulates. The component disables itself at the end.
 */
using UnityEngine;

public class MoveAlongCurveBehavior : MonoBehaviour {

	public AnimationCurve curve;
	public float timeToMoveFor;
	public float xMovementFactor;
	public float yMovementFactor;
	public bool ignoreX;
	public bool ignoreY;
	public bool additiveX;
	public bool additiveY;
	
	private Transform myTransform;
	private Vector3 originalPosition;
	private float currentTime;
	
	void Awake () {
		myTransform = transform;
	}
	
	private void OnEnable () {
		currentTime = 0f;
		originalPosition = myTransform.position;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		currentTime += Time.deltaTime;
		
		float timePercentage = currentTime / timeToMoveFor;
		float currentCurvePercentage = curve.Evaluate(timePercentage);
		
		// Example: duration 1 and factor 2 give xDelta 1 at 0.5 s, which lands at start + 1, or
		// adds 1 per frame on an additive axis.
		float xDelta = timePercentage * xMovementFactor;
		float yDelta = currentCurvePercentage * yMovementFactor;
		
		myTransform.position = new Vector3(!ignoreX ? (additiveX ? myTransform.position : originalPosition).x + xDelta : myTransform.position.x, !ignoreY ? (additiveY ? myTransform.position : originalPosition).y + yDelta : myTransform.position.y, myTransform.position.z);
		
		// The last frame can evaluate slightly past a fraction of 1.
		if (currentTime >= timeToMoveFor) {
			enabled = false;
		}
	}
}
