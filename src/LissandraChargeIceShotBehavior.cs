/*
 * Counts down timeToCharge seconds while the charging animation plays, then hands off to
 * LissandraFireIceShotBehavior.
 */
using UnityEngine;

public class LissandraChargeIceShotBehavior : MonoBehaviour {
    public float timeToCharge;

    private LissandraFireIceShotBehavior fire;

    private float timeSpentCharging;

    /***************************************/
    #region Initialization Methods

    void Awake() {
        fire = GetComponent<LissandraFireIceShotBehavior>();
    }

    void OnEnable() {
        // Holds the time left, counting down from timeToCharge.
        timeSpentCharging = timeToCharge;
        LissandraAnimationController.instance.PlayChargingAnimation();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    #endregion

    /***************************************/
    #region Loop

    void SoftUpdate(GameObject dispatcher) {
        timeSpentCharging -= Time.deltaTime;
        if(timeSpentCharging <= 0) {
            // It disables itself before enabling fire because the fire behavior only spawns a shot
            // when it sees charging already off.
            enabled = false;
            fire.enabled = true;
        }
    }

    #endregion
}
