/*
 * Sends an unparented lane object back to a point right of the camera, then turns itself off after
 * a short wait. OnEnable sets the speed, the wait timer and the destination offset, and switches
 * on RunAlongTrackBehavior. SoftUpdate switches that off again and moves the object with
 * MoveTowards, adding the current game speed to the return speed. The component disables itself
 * when the object is parented, during a boss summon or boss hit, or during a revival. OnDisable
 * clears hasCollided and hands movement back to RunAwayFromPlayerBehavior.
 */
using UnityEngine;

public class RunBackToRightSideBehavior : MonoBehaviour {

	public float destinationOffset;
	public bool speedIndependentOfTime;

	private Transform myTransform;
	private Transform cameraTransform;

	private RunAwayFromPlayerBehavior run;
	public float speed;
	private float timeToLull;
	private float destinationXModifier;

	public bool canStartRunning;

	private RunAlongTrackBehavior runWithTrack;

	private float slowModifier;

	void Awake() {
		myTransform = transform;
		cameraTransform = Camera.main.transform;
		run = GetComponent<RunAwayFromPlayerBehavior> ();
		runWithTrack = GetComponent<RunAlongTrackBehavior> ();

		// Default value until OnEnable recomputes it.
		speed = 2.1f / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
	}

	void OnEnable() {
		if(myTransform.parent == null) {
			destinationXModifier = 1.45f + destinationOffset;
			
			if(speedIndependentOfTime == false) {
				// Example: camera x 0, distanceToAdd 0, object at -0.65 and
				// TIME_TO_RETURN_TO_RIGHT 1 give speed 2.1. This uses the first value of
				// destinationXModifier, before it is replaced below.
				speed = Mathf.Abs((cameraTransform.position.x + destinationXModifier + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd) - myTransform.position.x) / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
			}
			else {
				speed = 2.1f / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
			}
			
			timeToLull = Constants.instance.TIME_TO_WAIT_AFTER_BOUNCE;
			
			SpawnManager spawnManager = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
			// Example: an armReturnTimeAdjustment of 0.2 makes the modifier 1.45 * 0.8 +
			// destinationOffset = 1.16 + destinationOffset.
			destinationXModifier = 1.45f * (speedIndependentOfTime ? 1 : 1 - spawnManager.armReturnTimeAdjustment) + destinationOffset;
			canStartRunning = true;

			runWithTrack.enabled = true;

			slowModifier = 1.0f;
		}
		else {
			this.enabled = false;
			return;
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);

		if(GetComponent<PoroCollisionBehavior> () != null) {
			GetComponent<PoroCollisionBehavior> ().hasCollided = false;		//this is to reset the value so that it'll be tripped when new lane poros are spawned
		}

		// Movement is handed back only for an unparented object.
		if(myTransform.parent == null && run != null) {
			run.enabled = true;
		}
		if(runWithTrack.enabled) {
			runWithTrack.enabled = false;
		}
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if(myTransform.parent == null && GameManager.instance.isSummoningBoss == false) {
			if(BossManager.instance.currentBoss == Enums.BossType.None || BossManager.instance.bossIsBeingHit == false) {
				if(ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>().isReviving == false) {
					if(canStartRunning) {
						if(runWithTrack.enabled) {
							runWithTrack.enabled = false;
						}
						
						if(SpeedManager.instance.currentSpeed > 0.0f) {		//makes sure poros don't run backward
							float destinationX = cameraTransform.position.x + destinationXModifier + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
							Vector3 destination = new Vector3(destinationX, myTransform.position.y, myTransform.position.z);
							
							float customDeltaTime = Time.deltaTime;
							
							// slowModifier stays 1 here, so the (2 - slowModifier) factor is 1.
							myTransform.position = Vector3.MoveTowards(myTransform.position, destination, (speed + SpeedManager.instance.currentSpeed) * customDeltaTime * (2 - slowModifier));
							
							// MoveTowards stops exactly at the destination, so the countdown
							// starts on arrival.
							if(myTransform.position.x >= destination.x) {
								timeToLull -= Time.deltaTime;
								if(timeToLull <= 0.0f) {
									this.enabled = false;
								}
							}
						}
					}
				}
				else {
					this.enabled = false;
				}
			}
			else {
				this.enabled = false;
			}
		}
		else {
			this.enabled = false;
		}
	}
}
