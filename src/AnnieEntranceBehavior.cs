/*
 * Slides Annie in to a point destinationCameraOffset from the camera. OnEnable works out a
 * constant speed that covers the distance in timeToArriveAtDestination, locks the player's lane,
 * shakes the camera, records the encounter and schedules the boss music. Soft updates wait
 * timeToDelayEntrance, then move her left until she reaches that point. Disabling puts her exactly
 * on it and enables the title card.
 */
using UnityEngine;

public class AnnieEntranceBehavior : MonoBehaviour {

	public float timeToDelayEntrance;
	public float cameraShakeSpeed;
	public float timeToShakeCamera;
	public float destinationCameraOffset;
	public float timeToArriveAtDestination;
	
	private Transform myTransform;
	private Transform cameraTransform;
	private float speed;
	private float currentTime;
	private BossTitleCardBehavior titleCard;

	void Awake () {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
	}
	
	void OnEnable () {
		// Example: Annie at x 12, camera at 5, offset 3 and 2 s to arrive gives (12 - 8) / 2 = 2
		// units per second, applied leftward in SoftUpdate.
		speed = (myTransform.position.x - (cameraTransform.position.x + destinationCameraOffset))/timeToArriveAtDestination;
		currentTime = 0;
		ControlsManager.forcedLane = 3;
		CameraManager.instance.ShakeCameras (0.02f, false, true, false, 0f, cameraShakeSpeed, 0f, timeToShakeCamera, cameraShakeSpeed, false, false, true);
		StatisticsManager.IncrementStatistic (StatisticsManager.numAnnieEncountersKey);
		EventManager.instance.QueueEvent (new BossEncounteredEvent (BossManager.instance.currentBoss));
		// The music delay is the sum of this entrance's delay and travel time plus the title
		// card's own delay and arrival time.
		BossManager.instance.StartBossMusic (timeToDelayEntrance + timeToArriveAtDestination + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		if (myTransform != null && cameraTransform != null) {
			// Puts Annie exactly on the target x, undoing any overshoot from the last frame's
			// step.
			myTransform.position = new Vector3 (cameraTransform.position.x + destinationCameraOffset, myTransform.position.y, myTransform.position.z);
		}
		if (titleCard != null) {
			titleCard.enabled = true;
		}
	}

	private void SoftUpdate (GameObject dispatcher) {
		// The timer stops growing once the delay is reached; after that every frame moves her.
		if (currentTime < timeToDelayEntrance) {
			currentTime += Time.deltaTime;
		}
		if (currentTime >= timeToDelayEntrance) {
			myTransform.Translate(-speed * Time.deltaTime, 0, 0);
			if (myTransform.position.x <= cameraTransform.position.x + destinationCameraOffset) {
				enabled = false;
			}
		}
	}
}
