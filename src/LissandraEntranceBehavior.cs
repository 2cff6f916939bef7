/*
 * Moves the boss along x from where it spawns to a fixed offset from the camera, after an optional
 * delay. On enable it shakes the camera, forces the player into lane 3, counts the encounter,
 * queues a boss-encountered event and schedules the boss music. The movement runs in the
 * soft-pause early update handler, which is registered in OnEnable and removed in OnDisable.
 * However the behavior gets disabled, OnDisable snaps the boss onto the destination and enables
 * the title card, so the card always follows the entrance.
 */
using UnityEngine;

public class LissandraEntranceBehavior : MonoBehaviour {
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

	private void Awake() {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
	}

	private void OnEnable() {
		// Speed is distance over time, computed once per enable. For example, spawn x 10, camera x
		// 0, offset 2 and 4 seconds give 2 units per second, applied leftward in SoftUpdate.
		speed = (myTransform.position.x - (cameraTransform.position.x + destinationCameraOffset)) / timeToArriveAtDestination;
		currentTime = 0f;
		ControlsManager.forcedLane = 3;

		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0f,
			cameraShakeSpeed, 0f, timeToShakeCamera, cameraShakeSpeed, false,
			false, true);

		StatisticsManager.IncrementStatistic(StatisticsManager.numLissandraEncountersKey, false);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
		// The music delay is the sum of this entrance's delay and travel time and the title card's
		// delay and arrival time, so the music starts once both have played.
		BossManager.instance.StartBossMusic(timeToDelayEntrance + timeToArriveAtDestination + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);

        if (myTransform != null && cameraTransform != null) {
            // The last frame's step can overshoot the destination, so the position is set to it
            // exactly.
            myTransform.position = new Vector3(cameraTransform.position.x + destinationCameraOffset, myTransform.position.y,
                myTransform.position.z);
        }

		if (titleCard != null) {
			titleCard.enabled = true;
		}
	}

	/// <summary>
	/// currentTime stops growing once the delay has passed, so after that every frame moves the
	/// boss.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher) {
		// Delay before beginning to run towards the camera
		if (currentTime < timeToDelayEntrance) {
			currentTime += Time.deltaTime;
		}

		if (currentTime >= timeToDelayEntrance) {
			myTransform.Translate(-speed * Time.deltaTime, 0f, 0f);

			// Arrival is checked against the camera's current x, not the x it had when the speed
			// was computed.
			if (myTransform.position.x <= cameraTransform.position.x + destinationCameraOffset) {
				enabled = false;
			}
		}
	}
}
