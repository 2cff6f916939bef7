/*
 * Counts down timeToCharge seconds while a blinking reticle shows, then disables itself and
 * enables SingedFireFlingBehavior. OnEnable creates the reticle through
 * SingedFlingBehavior.MakeReticle before playing its animation.
 */
using UnityEngine;

public class SingedChargeFlingBehavior : MonoBehaviour
{
	public float timeToCharge;



	private SingedFlingBehavior fling;
	private SingedFireFlingBehavior fire;



	private float timeSpentCharging;

	private void Awake() {
		fling = GetComponent<SingedFlingBehavior>();
		fire = GetComponent<SingedFireFlingBehavior>();
	}

	void OnEnable() {
		timeSpentCharging = timeToCharge;
		fling.MakeReticle();
		fling.reticle.GetComponent<tk2dSpriteAnimator>().Play("reticle_blink");
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		timeSpentCharging -= Time.deltaTime;
		if(timeSpentCharging <= 0f) {
			// This must be disabled before the fire behavior is enabled, because the fire behavior
			// skips the fling while charge.enabled is true.
			enabled = false;
			fire.enabled = true;
		}
    }
}
