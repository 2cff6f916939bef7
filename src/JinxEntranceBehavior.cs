/*
 * Plays Jinx's entrance: enable forces lane 3, shakes the camera, counts the encounter, queues an
 * encounter event and starts boss music after the shake and title card timings. Late soft updates
 * then wait timeToDelayEntrance, enable the animation controller and slide the boss to
 * destinationCameraOffset from the camera. Disabling, once timeToShakeCamera has passed, snaps the
 * boss to its destination and enables the title card.
 */
using UnityEngine;

public class JinxEntranceBehavior : MonoBehaviour {
	public float timeToDelayEntrance;
	public float cameraShakeSpeed, timeToShakeCamera;

	public float destinationCameraOffset, timeToArriveAtDestination;

	private Transform myTransform, cameraTransform;
	private float currentTime;

	private BossTitleCardBehavior titleCard;

	private float relativeStartingX;

	void Awake () {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
	}

	void OnEnable () {
		currentTime = 0;

		ControlsManager.forcedLane = 3;

		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0, cameraShakeSpeed, 0, timeToShakeCamera, cameraShakeSpeed, false, false);

		StatisticsManager.IncrementStatistic(StatisticsManager.numJinxEncountersKey);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));

		BossManager.instance.StartBossMusic(timeToShakeCamera + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);

		// For example, an aspect padding of 0.5 gives a start offset of −2.1.
		relativeStartingX = -1.6f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		if (myTransform != null && cameraTransform != null) {
			myTransform.position = new Vector3(cameraTransform.position.x + destinationCameraOffset, myTransform.position.y, myTransform.position.z);
		}
		if (titleCard != null) {
			titleCard.enabled = true;
		}
	}

	private void SoftUpdate (GameObject dispatcher) {
		currentTime += Time.deltaTime;

		if (currentTime >= timeToDelayEntrance) {
			JinxAnimationController.instance.enabled = true;

			float relativePosition = Mathf.Lerp(relativeStartingX, destinationCameraOffset, (currentTime - timeToDelayEntrance) / timeToArriveAtDestination);
			myTransform.position = new Vector3(Mathf.Min(cameraTransform.position.x + relativePosition, cameraTransform.position.x + destinationCameraOffset), myTransform.position.y, myTransform.position.z);

			// This test uses total time, so if timeToShakeCamera is not above the delay the
			// entrance ends on its first moving frame.
			if (currentTime >= timeToShakeCamera) {
				enabled = false;
			}
		}
	}
}
