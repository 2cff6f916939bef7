/*
 * Runs the disintegrate attack as a loop of tracking, charging and firing. While ableToPerformShot
 * is set, it enables FollowPlayerBehavior for modifiedTimeToTrack, then enables the charge
 * component and clears the flag; the fire component sets the flag again after the shot. When the
 * shot count passes numTimesToShoot, it waits timeToWaitAfterShots and asks the boss manager for
 * the next action. A stunned player ends the attack at once.
 */
using UnityEngine;

public class AnnieDisintegrateBehavior : MonoBehaviour {

	public int numTimesToShoot;
	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;
	[HideInInspector]
	public bool ableToPerformShot;
	public float modifier;

	private Transform myTransform;
	private Transform playerTransform;
	private float modifiedTimeToTrack;
	private FollowPlayerBehavior follow;
	private AnnieChargeDisintegrateBehavior charge;
	private StunnedBehavior playerStun;
	private int numTimesShot;
	private float currentTimeTracked;
	private float currentTimeWaiting;


	void Awake () {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		follow = GetComponent<FollowPlayerBehavior> ();
		charge = GetComponent<AnnieChargeDisintegrateBehavior>();
		playerStun = playerTransform.GetComponent<StunnedBehavior>();
	}

	void OnEnable () {
		ableToPerformShot = true;
		numTimesShot = 0;
		currentTimeTracked = 0;
		currentTimeWaiting = 0;

		// A positive modifier shortens tracking and speeds up following: modifier 0.2 with
		// timeToTrack 2 and followSpeed 5 gives 1.6 s of tracking at ySpeed 6.
		modifiedTimeToTrack = timeToTrack * (1 - modifier);
		follow.ySpeed = followSpeed * (1 + modifier);
		follow.enabled = false;
		charge.enabled = false;

		if (myTransform.position.x > playerTransform.position.x) {
			AnnieAnimationController.instance.PlayTurnHeadAnimation();
		}

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (AnnieAnimationController.instance != null) {
			AnnieAnimationController.instance.PlayRunningAnimation(true, false);
		}
		if (follow != null) {
			follow.enabled = false;
		}
		if (charge != null) {
			charge.enabled = false;
		}
	}

	private void SoftUpdate (GameObject dispatcher) {
		if (ableToPerformShot) {
			if (!follow.enabled) {
				// Counts each time tracking would start. With numTimesToShoot 3, passes 1 to 3
				// start tracking and pass 4 begins the final wait; the count keeps going up on
				// every frame of the wait, and only the comparison uses it.
				numTimesShot++;
				if (numTimesShot > numTimesToShoot) {
					currentTimeWaiting += Time.deltaTime;
					if (currentTimeWaiting >= timeToWaitAfterShots) {
						AnnieBossManager.instance.SetNewAction ();
						enabled = false;
					}
				}
				else {
					follow.enabled = true;
					currentTimeTracked = 0;
				}
			}
			else if (follow.enabled) {
				currentTimeTracked += Time.deltaTime;
				if (currentTimeTracked >= modifiedTimeToTrack) {
					follow.enabled = false;
					charge.enabled = true;
					ableToPerformShot = false;
				}
			}
		}
		// Checked every frame, even during charging or firing, so a stun cuts the attack short at
		// any stage.
		if (playerStun.enabled) {
			AnnieBossManager.instance.SetNewAction ();
			enabled = false;
		}
	}
}
