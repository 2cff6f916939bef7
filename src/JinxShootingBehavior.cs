/*
 * Runs a volley of numTimesToShoot shots. For each shot, FollowPlayerBehavior tracks the player
 * for the modified tracking time, then the charge component takes over, and this loop pauses until
 * the fire component sets ableToPerformShot again. After the last shot it waits
 * timeToWaitAfterShots, plays the running animation and asks the boss manager for the next action.
 */
using UnityEngine;

public class JinxShootingBehavior : MonoBehaviour {

	public int numTimesToShoot;

	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;
	
	[HideInInspector] public bool ableToPerformShot;
	public float modifier;

	private float modifiedTimeToTrack;
	private FollowPlayerBehavior follow;
	private JinxChargeGunBehavior charge;
	private int numTimesShot;
	private float currentTimeTracked;
	private float currentTimeWaiting;

	void Awake() {
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<JinxChargeGunBehavior>();
	}

	void OnEnable() {
		ableToPerformShot = true;
		numTimesShot = 0;
		
		currentTimeTracked = 0f;
		currentTimeWaiting = 0f;

		// Example: a modifier of 0.2 tracks for 80% of timeToTrack and sets the follow ySpeed to
		// 120% of followSpeed.
		modifiedTimeToTrack = timeToTrack * (1 - modifier);
		follow.ySpeed = followSpeed * (1 + modifier);
		
		follow.enabled = false;
		charge.enabled = false;
		
		JinxAnimationController.instance.PlayChargingShotAnimation(false);
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (follow != null) {
			follow.enabled = false;
		}
		
		if (charge != null) {
			charge.enabled = false;
		}
	}

	void SoftUpdate (GameObject dispatcher) {
		if (ableToPerformShot) {
			if (!follow.enabled) {
				// The count goes up as each track begins. Once it exceeds numTimesToShoot, it
				// keeps rising every frame while the post-volley wait runs.
				numTimesShot++;

				if (numTimesShot > numTimesToShoot) {
					currentTimeWaiting += Time.deltaTime;

					if (currentTimeWaiting >= timeToWaitAfterShots) {
						if (JinxAnimationController.instance != null)
							JinxAnimationController.instance.PlayRunningAnimation(false);
						
						JinxBossManager.instance.SetNewAction();
						enabled = false;
					}
				}
				else {
					follow.enabled = true;
					currentTimeTracked = 0f;
				}
			} else if (follow.enabled) {
				currentTimeTracked += Time.deltaTime;

				if (currentTimeTracked >= modifiedTimeToTrack) {
					follow.enabled = false;
					charge.enabled = true;

					// The follow component is already off and the charge component is on, so the
					// next shot cannot start until the fire component resets this flag.
					ableToPerformShot = false;
				}
			}
		}
	}
}
