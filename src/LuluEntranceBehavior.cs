/*
 * Runs the boss into place by moving it left from its spawn point to a set offset from the camera,
 * after waiting timeToDelayEntrance. On enable it starts a camera shake, locks the player to lane
 * 3, counts a Lulu encounter, queues a boss-encountered event and starts the boss music with a
 * delay. The early soft update does the movement. OnDisable puts the boss exactly at the
 * destination and enables the title card, whether the arrival check or other code turned the
 * behavior off.
 */
using UnityEngine;

public class LuluEntranceBehavior : MonoBehaviour {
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
		// Speed is fixed per enable as remaining distance over arrival time. For example, spawn x
		// 8, camera x 0 and offset 1.5 over 2.6 seconds give 2.5 units per second.
		speed = (myTransform.position.x - (cameraTransform.position.x + destinationCameraOffset)) / timeToArriveAtDestination;
		currentTime = 0f;
		ControlsManager.forcedLane = 3;

		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0f,
			cameraShakeSpeed, 0f, timeToShakeCamera, cameraShakeSpeed, false,
			false, true);

		StatisticsManager.IncrementStatistic(StatisticsManager.numLuluEncountersKey, false);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
		// The music delay adds this entrance's delay and travel time to the title card's delay and
		// arrival time.
		BossManager.instance.StartBossMusic(timeToDelayEntrance + timeToArriveAtDestination + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);

        if (myTransform != null && cameraTransform != null) {
            // The boss is placed exactly on the destination, because the final translate step can
            // go past it.
            myTransform.position = new Vector3(cameraTransform.position.x + destinationCameraOffset, myTransform.position.y,
                myTransform.position.z);
        }

		if (titleCard != null) {
			titleCard.enabled = true;
		}
	}

	/// <summary>
	/// Once the delay has elapsed, currentTime stops growing and each frame moves the boss.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher) {
		// Delay before beginning to run towards the camera
		if (currentTime < timeToDelayEntrance) {
			currentTime += Time.deltaTime;
		}

		if (currentTime >= timeToDelayEntrance) {
			myTransform.Translate(-speed * Time.deltaTime, 0f, 0f);

			// The destination follows the camera's current x, so a moving camera changes where the
			// boss stops.
			if (myTransform.position.x <= cameraTransform.position.x + destinationCameraOffset) {
				enabled = false;
			}
		}
	}
}
