/*
 * Runs a timed three-phase move: an eased slide along X, a pause, then an eased pull toward a
 * point just left of the camera at the lane's height. It then snaps there, disables itself and
 * turns back on the oscillation and collider components it switched off on enable.
 */
using UnityEngine;
using Enums;

public class StandBehindBraumMovementBehavior : MonoBehaviour {
	public float initialMovementX = 0f;
	public float timeToReachInitialX = 0f;
	public AnimationCurve initialXCurve;

	public float timeToWaitBeforeMagnetting = 0f;

	public float timeToReachUI = 0f;
	public AnimationCurve uiMovementCurve;

	private Transform myTransform;
	private Transform cameraTransform;
	private float currentTime;
	private Vector3 initialPosition;
	private Vector3 magnetPosition;
	private bool magnetStartLatched;

	[HideInInspector]
	public int lane;

	void Awake () {
		myTransform = transform;
		cameraTransform = Camera.main.transform;
	}

	void OnEnable() {
		currentTime = 0;
		magnetStartLatched = false;

		Transform laneTransform = LaneManager.instance.lanes[lane].transform;
		initialPosition = myTransform.position;
		// OnDisable clears magnetPosition, so each enable recomputes the target. For example,
		// camera X 10 with distanceToAdd 0.5 gives X 8.
		if (magnetPosition == Vector3.zero) {
			magnetPosition = new Vector3(cameraTransform.position.x - 1.5f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, laneTransform.position.y, laneTransform.position.z);
		}

		GetComponent<OscillatingMovementBehavior>().enabled = false;
		GetComponent<BoxCollider>().enabled = false;

		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		magnetPosition = Vector3.zero;

		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;
		if (currentTime < timeToReachInitialX) {
			float timeDiff = currentTime / timeToReachInitialX;
			float valueDiff = initialXCurve.Evaluate(timeDiff);
			float initialX = initialPosition.x;
			float initialMoveX = initialMovementX;
			// initialMovementX is an absolute target X, not an offset from the start.
			float targetX = (initialMoveX - initialX) * valueDiff + initialX;
			myTransform.position = new Vector3(targetX, myTransform.position.y, myTransform.position.z);
		} else if (currentTime < timeToReachInitialX + timeToWaitBeforeMagnetting) {
			// Re-sampled on each waiting frame so the pull starts from wherever the slide ended.
			initialPosition = myTransform.position;
		} else if (currentTime < timeToReachInitialX + timeToWaitBeforeMagnetting + timeToReachUI) {
			if (!magnetStartLatched) {
				initialPosition = myTransform.position;
				magnetStartLatched = true;
			}
			Vector3 targetVector = magnetPosition;
			// For example, with a 1 s slide, a 0.5 s wait and a 2 s pull, the curve is sampled at
			// 0.5 when 2.5 s have passed.
			float timeDiff = (currentTime - (timeToReachInitialX + timeToWaitBeforeMagnetting)) / timeToReachUI;
			float valueDiff = uiMovementCurve.Evaluate(timeDiff);
			// Only X and Y are eased; Z jumps straight to the target.
			myTransform.position = new Vector3((targetVector.x - initialPosition.x) * valueDiff + initialPosition.x, (targetVector.y - initialPosition.y) * valueDiff + initialPosition.y, targetVector.z);
		} else {
			myTransform.position = magnetPosition;
			this.enabled = false;
			GetComponent<OscillatingMovementBehavior>().enabled = true;
			GetComponent<BoxCollider>().enabled = true;
		}
	}
}
