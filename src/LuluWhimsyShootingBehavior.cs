/*
 * Runs Lulu's shooting cycle. It tracks the player with the follow behavior for a time, then
 * switches to the charge behavior, which leads to the fire behavior. The cycle continues when
 * ableToPerformShot is set true again from outside. After numTimesToShoot cycles, it waits
 * timeToWaitAfterShots, requests a new boss action and disables itself. At the end of each track,
 * shouldFireWhimsy records whether the player's whimsy transform is off, and this chooses the
 * projectile type.
 */
using UnityEngine;

public class LuluWhimsyShootingBehavior : MonoBehaviour
{
    public int numTimesToShoot;
    public float timeToTrack;
    public float followSpeed;
    public float timeToWaitAfterShots;
    [HideInInspector]public bool ableToPerformShot;
    [HideInInspector]public bool shouldFireWhimsy;
    public float modifier;



	private float modifiedTimeToTrack;

    private FollowPlayerBehavior follow;
    private LuluChargeWhimsyShotBehavior charge;
    private int numTimesShot;
    private float currentTimeTracked;
    private float currentTimeWaiting;
    private WhimsyTransformBehavior playerWhimsy;


    private void Awake() {
        follow = GetComponent<FollowPlayerBehavior>();
        charge = GetComponent<LuluChargeWhimsyShotBehavior>();
        playerWhimsy = ChampionManager.instance.player.GetComponent<WhimsyTransformBehavior>();
    }

    void OnEnable() {
        ableToPerformShot = false;
        numTimesShot = 0;
        currentTimeTracked = 0f;
        currentTimeWaiting = 0f;
		// The modifier shortens tracking and speeds up following. For example, with timeToTrack 2,
		// followSpeed 4 and modifier 0.25, tracking lasts 1.5 s at ySpeed 5. A modifier of 1
		// removes tracking time entirely.
		modifiedTimeToTrack = timeToTrack * (1f - modifier);
        follow.ySpeed = followSpeed * (1f + modifier);
        follow.enabled = false;
		charge.enabled = false;



		// Starting with ableToPerformShot true and follow off makes the first tick begin tracking
		// immediately.
		ableToPerformShot = true;
        shouldFireWhimsy = true;
        	SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable () {
    	SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    	LuluAnimationController.instance.PlayTurnBackToRightAnimation();
    	if(follow != null) {
            follow.enabled = false;
        }
        if(charge != null) {
            charge.enabled = false;
        }

    }

	private void SoftUpdate(GameObject dispatcher) {
		if(ableToPerformShot) {
			if(!follow.enabled) {
                // With numTimesToShoot 3, the first three passes start tracking, and the fourth
                // begins the wait. From then on, every frame increments the count again and adds
                // to the wait timer.
                numTimesShot++;
                if(numTimesShot > numTimesToShoot) {
                    currentTimeWaiting += Time.deltaTime;
                    if(currentTimeWaiting >= timeToWaitAfterShots) {
						LuluBossManager.instance.SetNewAction();
						enabled = false;
					}
                } else {
					follow.enabled = true;
					currentTimeTracked = 0f;
				}
			} else if(follow.enabled) {
				currentTimeTracked += Time.deltaTime;
				if(currentTimeTracked >= modifiedTimeToTrack) {
                    shouldFireWhimsy = !playerWhimsy.enabled;
					follow.enabled = false;
					charge.enabled = true;
					// Clearing the flag halts this loop until another behavior, such as the fire
					// or Pix shooting behavior, sets it true again.
					ableToPerformShot = false;
				}
			}
		}
	}
}
