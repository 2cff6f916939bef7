/*
 * Counts down timeToCharge seconds while Lulu's charge animation plays, then ends the charge by
 * disabling itself and enabling LuluFireWhimsyShotBehavior on the same object. The countdown
 * advances only through the SoftUpdate handler registered with SoftPauseScript.
 */
using UnityEngine;

public class LuluChargeWhimsyShotBehavior : MonoBehaviour
{
	public float timeToCharge;

	private LuluWhimsyShootingBehavior whimsy;
	private LuluFireWhimsyShotBehavior shot;

	private float timeSpentCharging;

	private void Awake() {
		whimsy = GetComponent<LuluWhimsyShootingBehavior>();
		shot = GetComponent<LuluFireWhimsyShotBehavior>();
	}

	void OnEnable() {
		// The timer counts down from timeToCharge, so a value of zero or less hands off on the
		// first tick.
		timeSpentCharging = timeToCharge;
        LuluAnimationController.instance.PlayChargeWhimsyAnimation(whimsy.shouldFireWhimsy);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		timeSpentCharging -= Time.deltaTime;
		if(timeSpentCharging <= 0f) {
			// This must be disabled before the shot is enabled, because the fire behavior's
			// OnEnable spawns nothing while charge.enabled is still true.
			enabled = false;
			shot.enabled = true;
		}
    }
}
