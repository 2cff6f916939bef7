/*
 * Runs Tibbers' attack loop: after timeToWaitBeforeStarting, it follows the player vertically and
 * then hands over to TibbersChargeAttackBehavior, clearing ableToPerformCharge. A new tracking
 * round starts only when that flag is set true again. Disabling stops both helpers and switches
 * Tibbers to the big running animation.
 */
using UnityEngine;

public class TibbersBehavior : MonoBehaviour
{
    public float timeToTrack;
    public float followSpeed;
    public float timeToWaitBeforeStarting;
    public float timeToWaitAfterAttacks;
    /// <summary>
    /// Difficulty scale: tracking time is multiplied by 1 - modifier and follow speed by 1 +
    /// modifier.
    /// </summary>
    public float modifier;

    [HideInInspector]
    public bool ableToPerformCharge;

    private FollowPlayerBehavior follow;
    private TibbersChargeAttackBehavior charge;
    private float modifiedTimeToTrack;

    private float currentTimeTracked;
    private float currentTimeWaiting;
    private bool hasStarted;

    void Awake()
    {
        follow = GetComponent<FollowPlayerBehavior>();
        charge = GetComponent<TibbersChargeAttackBehavior>();
    }

    void OnEnable()
    {
        ableToPerformCharge = true;
        currentTimeTracked = 0;
        currentTimeWaiting = 0;
        hasStarted = false;
        // Example: timeToTrack 2, followSpeed 4 and modifier 0.25 give 1.5 s of tracking at speed
        // 5.
        modifiedTimeToTrack = timeToTrack * (1 - modifier);
        follow.ySpeed = this.followSpeed * (1 + modifier);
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
        // The controller can be gone during teardown, so the animation call is skipped when it is
        // null.
        if (TibbersAnimationController.instance != null)
            TibbersAnimationController.instance.PlayRunningBigAnimation();
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (!hasStarted)
        {
            currentTimeWaiting += Time.deltaTime;
            if (currentTimeWaiting >= timeToWaitBeforeStarting)
            {
                hasStarted = true;
                // The waiting timer is zeroed once the start delay passes; tracking uses its own
                // timer from here.
                currentTimeWaiting = 0;
            }
        }
        else
        {
            if (ableToPerformCharge)
            {
                if (!follow.enabled)
                {
                    // A new tracking round restarts the timer on the frame following begins.
                    follow.enabled = true;
                    currentTimeTracked = 0;
                }
                else if (follow.enabled)
                {
                    currentTimeTracked += Time.deltaTime;
                    if (currentTimeTracked >= modifiedTimeToTrack)
                    {
                        follow.enabled = false;
                        charge.enabled = true;
                        ableToPerformCharge = false;
                    }
                }
            }
        }
    }
}
