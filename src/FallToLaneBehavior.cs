/*
 * Animates the object from where it started relative to the camera down onto a lane over
 * timeToReachEdge seconds. Along x it blends by xPositionCurve; along y it sits at the lane height
 * plus yPositionCurve. Its box collider is off during the fall. When the time is up it raises
 * OnFinished and disables itself. OnDisable then restores the collider, stops following,
 * re-enables lane movement and z adjustment, and points the shadow at shadowY.
 */
using UnityEngine;

public class FallToLaneBehavior : MonoBehaviour {

	public int currentLane;
	public float timeToReachEdge;
	public AnimationCurve xPositionCurve;
	public AnimationCurve yPositionCurve;
	
	private Transform myTransform;
	private Transform cameraTransform;
	private Transform laneTransform;
	private float currentTime;
	private float originalXRelativeToCamera;
	
	private FollowTargetScript follow;
	private MoveToLaneBehavior move;
	private ShadowBehavior shadow;
	public float shadowY;
	
	void Awake () {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		follow = GetComponent<FollowTargetScript>();
		move = GetComponent<MoveToLaneBehavior>();
		shadow = GetComponent<ShadowBehavior>();
	}
	
	void OnEnable () {
		currentTime = 0f;
		// Stored relative to the camera, so the start point travels with a moving camera.
		originalXRelativeToCamera = myTransform.position.x - cameraTransform.position.x;
		// currentLane must be set before enabling, because it indexes LaneManager's lanes.
		laneTransform = LaneManager.instance.lanes[currentLane].transform;
		
		GetComponent<BoxCollider>().enabled = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Runs on any disable, including an early one, so the hand-off state is applied either way.
	/// </summary>
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		GetComponent<BoxCollider>().enabled = true;
		
		if (follow != null) {
			follow.enabled = false;
		}
		
		if (move != null) {
			move.enabled = true;
		}
		
		if (shadow != null) {
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = shadowY;
		}
		
		AdjustZPositionBasedOnYPosition adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
		
		if (adjustZ != null) {
			adjustZ.enabled = true;
		}
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		currentTime += Time.deltaTime;
		float timePercentage = currentTime / timeToReachEdge;
		float oldX = originalXRelativeToCamera + cameraTransform.position.x;
		// The target x is half a unit left of the lane, plus the aspect-ratio offset.
		float newX = laneTransform.position.x - 0.5f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
		float xPercentage = xPositionCurve.Evaluate(timePercentage);
		// Example: oldX 10, newX 4 and a curve value of 0.25 give 10 + (4 - 10) * 0.25 = 8.5.
		float finalX = ((newX - oldX) * xPercentage) + oldX;
		float oldY = laneTransform.position.y;
		float yAmount = yPositionCurve.Evaluate(timePercentage);
		// A y curve ending at 0 lands the object exactly at the lane height.
		float finalY = oldY + yAmount;
		
		// Sits 0.025 in front of the lane on z.
		myTransform.position = new Vector3(finalX, finalY, laneTransform.position.z - 0.025f);
		
		if (currentTime >= timeToReachEdge) {
			if (OnFinished != null) {
				// Handlers run before the disable below, while the fall state is still intact.
				OnFinished(gameObject);
			}
			enabled = false;
		}
	}
	
	public delegate void EventHandler (GameObject e);
	public event EventHandler OnFinished;
}
