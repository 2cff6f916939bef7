/*
 * Runs the ice shot attack as a loop of track, charge and fire. While ableToPerformShot is set and
 * following is off, it counts a shot and starts FollowPlayerBehavior. After the modified tracking
 * time it stops following, enables the charge, and clears ableToPerformShot until the fire
 * behavior's OnDisable sets it again. Once the count exceeds numTimesToShoot, it waits
 * timeToWaitAfterShots, then asks for the next action and disables itself.
 */
using UnityEngine;

public class LissandraShootingBehavior : MonoBehaviour {
    public int numTimesToShoot;
    public float timeToTrack;
    public float followSpeed;
    public float timeToWaitAfterShots;
    [HideInInspector] public bool ableToPerformShot;
    public float modifier;

    private float modifiedTimeToTrack;
    private FollowPlayerBehavior follow;
    private LissandraChargeIceShotBehavior charge;

    private int numTimesShot;
    private float currentTimeTracked;
    private float currentTimeWaiting;

    /***************************************/
    #region Initialization Methods

    void Awake() {
        follow = GetComponent<FollowPlayerBehavior>();
        charge = GetComponent<LissandraChargeIceShotBehavior>();
    }

    void OnEnable() {
        ableToPerformShot = true;
        
        numTimesShot = 0;
        currentTimeTracked = 0;
        currentTimeWaiting = 0;

        // A modifier of 0.25 turns 4 seconds of tracking into 3 and raises the follow speed by a
        // quarter.
        modifiedTimeToTrack = timeToTrack * (1 - modifier);
        follow.ySpeed = followSpeed * (1 + modifier);

        follow.enabled = false;
        charge.enabled = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        if(LissandraAnimationController.instance != null) {
            LissandraAnimationController.instance.PlayRunningAnimation();
        }

        if(follow != null) {
            follow.enabled = false;
        }

        if(charge != null) {
            charge.enabled = false;
        }
    }

    #endregion
    /***************************************/
    #region Loop

    void SoftUpdate(GameObject dispatcher) {
        if(ableToPerformShot) {
            if(!follow.enabled) {
                numTimesShot++;
                // With numTimesToShoot 2, the count reads 1 and 2 before the two shots and 3 after
                // the second, which starts the final wait. It keeps rising each tick while
                // waiting, so the test stays true.
                if(numTimesShot > numTimesToShoot) {
                    currentTimeWaiting += Time.deltaTime;
                    if(currentTimeWaiting >= timeToWaitAfterShots) {
                        LissandraBossManager.instance.SetNewAction();

                        enabled = false;
                    }
                } else {
                    follow.enabled = true;
                    currentTimeTracked = 0;
                }
            } else if(follow.enabled) {
                currentTimeTracked += Time.deltaTime;

                if(currentTimeTracked >= modifiedTimeToTrack) {
                    follow.enabled = false;
                    charge.enabled = true;

                    ableToPerformShot = false;
                }
            }
        }
    }

    #endregion
}
