/*
 * Runs one ice claw attack. It waits a charge time, then enables LissandraFireClawBehavior to show
 * the warning and fire. It then waits for that behavior's delay plus 1.8 more seconds, asks the
 * boss manager for the next action and disables itself. Both waits shrink by their modifiers.
 */
using UnityEngine;

public class LissandraClawBehavior : MonoBehaviour {
    public float timeToCharge;
    public float timeToWaitAfterShot;
    [HideInInspector] public float chargeModifier;
    [HideInInspector] public float waitModifier;

    private float modifiedTimeToCharge;
    private float modifiedTimeToWait;

    private LissandraFireClawBehavior fire;

    private float currentTime;
    private bool hasFired;

    /***************************************/
    #region Initialization Methods

    void Awake() {
        fire = GetComponent<LissandraFireClawBehavior>();
    }

    void OnEnable() {
        float totalTimeToFireAfterWarning = 1.8f + fire.timeToFireAfterWarning;

        // A modifier of 0.25 on a 2 second charge gives 1.5 seconds; a modifier of 1 removes the
        // wait.
        modifiedTimeToCharge = timeToCharge * (1 - chargeModifier);
        modifiedTimeToWait = totalTimeToFireAfterWarning * (1 - waitModifier);

        // Starting with fire disabled means the later enable runs its OnEnable and spawns a fresh
        // warning.
        fire.enabled = false;
        currentTime = 0;
        hasFired = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        if(LissandraAnimationController.instance != null) {
            LissandraAnimationController.instance.PlayRunningAnimation();
        }

        if(fire != null) {
            fire.enabled = false;
        }
    }

    #endregion

    /***************************************/
    #region Loop

    void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;

        if(!hasFired) {
            if(currentTime >= modifiedTimeToCharge) {
                currentTime = 0;
            
                hasFired = true;
                
                fire.enabled = true;
            }
        } else if(currentTime >= modifiedTimeToWait) {
            LissandraBossManager.instance.SetNewAction();
            
            enabled = false;
        }
    }

    #endregion
}
