/*
 * Runs a series of tracked shots. Each shot enables player-following for a tracking time, then
 * enables the charge behavior and waits until the fire behavior sets ableToPerformShot again.
 * After numTimesToShoot shots it waits timeToWaitAfterShots, disables itself, and half a second
 * later re-enables only if the boss is not being hit and the current phase still contains the
 * parrley action.
 */
using UnityEngine;

public class GangplankParrleyBehavior : MonoBehaviour {
	public int numTimesToShoot;
	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;

	[HideInInspector]
	public bool ableToPerformShot;
	public float modifier;
	private float modifiedTimeToTrack;

	private FollowPlayerBehavior follow;
	private GangplankChargeParrleyBehavior charge;

	private int numTimesShot;
	private float currentTimeTracked;
	private float currentTimeWaiting;

	public bool hasPlayedClickSoundThisPhase;

	void Awake () {
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<GangplankChargeParrleyBehavior>();
	}

	void OnEnable () {
		ableToPerformShot = true;
		numTimesShot = 0;
		currentTimeTracked = 0;
		currentTimeWaiting = 0;
		// modifier shortens tracking and speeds up following: with modifier 0.2 and timeToTrack 2,
		// tracking lasts 1.6 seconds.
		modifiedTimeToTrack = timeToTrack * (1 - modifier);
		follow.ySpeed = followSpeed * (1 + modifier);
		follow.enabled = false;
		charge.enabled = false;
		GangplankAnimationController.instance.PlayChargeParrleyAnimation();
		if (!hasPlayedClickSoundThisPhase) {
			hasPlayedClickSoundThisPhase = true;
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (follow != null) {
			follow.enabled = false;
		}
		if (charge != null) {
			charge.enabled = false;
		}
	}

	private void SoftUpdate (GameObject dispatcher) {
		if (ableToPerformShot) {
			if (follow.enabled == false) {
				// The counter rises each time this branch runs, so once past numTimesToShoot it
				// also grows on every waiting frame.
				numTimesShot += 1;
				if (numTimesShot > numTimesToShoot) {
					currentTimeWaiting += Time.deltaTime;
					if (currentTimeWaiting >= timeToWaitAfterShots) {
						if (GangplankAnimationController.instance != null) {
							GangplankAnimationController.instance.PlayRunningAnimation(false);
						}
						enabled = false;
						// Invoke still fires while the component is disabled, which lets Reenable
						// turn it back on.
						Invoke("Reenable", 0.5f);
					}
				} else {
					follow.enabled = true;
					currentTimeTracked = 0;
				}
			} else if (follow.enabled == true) {
				currentTimeTracked += Time.deltaTime;
				if (currentTimeTracked >= modifiedTimeToTrack) {
					follow.enabled = false;
					charge.enabled = true;
					ableToPerformShot = false;
				}
			}
		}
	}

	private void Reenable () {
		if (!GangplankBossManager.instance.isBeingHit && GangplankBossManager.instance.CurrentPhaseContains(Enums.GangplankActions.Parrley)) {
			enabled = true;
		}
	}
}
