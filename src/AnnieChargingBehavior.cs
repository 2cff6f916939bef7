/*
 * Alternates tracking and charging. While ableToPerformCharge is true and following is off, each
 * pass counts a charge and turns on FollowPlayerBehavior. After timeToTrack seconds of following,
 * it hands over to AnnieChargeBehavior and clears the flag, which AnnieChargeBehavior sets back
 * when its charge ends. Once the count exceeds 2, it waits for Annie to stop moving plus
 * timeToWaitAfterCharges, then sets isReadyToEnd on AnnieMoltenShieldChargeBehavior and disables
 * itself.
 */
using UnityEngine;

public class AnnieChargingBehavior : MonoBehaviour
{
    public float timeToTrack;
    public float followSpeed;
    public float timeToWaitAfterCharges;

    [HideInInspector]
    public bool ableToPerformCharge;

    private FollowPlayerBehavior follow;
    private AnnieChargeBehavior charge;
    private AnnieMoveTowardsPlayerBehavior movement;
    private AnnieMoltenShieldChargeBehavior moltenShield;

    private int numTimesCharged;
    private float currentTimeTracked;
    private float currentTimeWaiting;

    void Awake()
    {
        follow = GetComponent<FollowPlayerBehavior>();
        charge = GetComponent<AnnieChargeBehavior>();
        movement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
        moltenShield = GetComponent<AnnieMoltenShieldChargeBehavior>();
    }

    void OnEnable()
    {
        ableToPerformCharge = true;
        numTimesCharged = 0;
        currentTimeTracked = 0;
        currentTimeWaiting = 0;
        // The tracking speed is pushed into the follower each time charging starts; both helper
        // behaviors begin off.
        follow.ySpeed = this.followSpeed;
        follow.enabled = false;
        charge.enabled = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        if (follow != null)
            follow.enabled = false;
        if (charge != null)
            charge.enabled = false;
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (ableToPerformCharge)
        {
            if (!follow.enabled)
            {
                // The count also rises on every waiting frame after the third pass, which is
                // harmless because only the comparison with 2 is used.
                numTimesCharged++;
                if (numTimesCharged > 2)
                {
                    if (!movement.isMoving)
                    {
                        // Waiting time accrues only on frames where Annie is not moving and is not
                        // reset when she moves, so the delay is cumulative.
                        currentTimeWaiting += Time.deltaTime;
                        if (currentTimeWaiting >= timeToWaitAfterCharges)
                        {
                            moltenShield.isReadyToEnd = true;
                            this.enabled = false;
                        }
                    }
                }
                else
                {
                    follow.enabled = true;
                    currentTimeTracked = 0;
                }
            }
            else if (follow.enabled)
            {
                currentTimeTracked += Time.deltaTime;
                if (currentTimeTracked >= timeToTrack)
                {
                    follow.enabled = false;
                    charge.enabled = true;
                    ableToPerformCharge = false;
                }
            }
        }
    }
}
