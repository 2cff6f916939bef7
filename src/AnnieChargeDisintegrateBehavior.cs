/*
 * Charges the disintegrate shot: on enable it plays the charge animation, counts timeToCharge down
 * on soft updates, then disables itself and enables the fire component on the same object.
 */
using UnityEngine;

public class AnnieChargeDisintegrateBehavior : MonoBehaviour {

	public float timeToCharge;

	AnnieFireDisintegrateBehavior fire;
	float timeSpentCharging;


	void Awake () {
		fire = GetComponent<AnnieFireDisintegrateBehavior>();
	}

	void OnEnable () {
		timeSpentCharging = timeToCharge;
		AnnieAnimationController.instance.PlayChargeDisintegrateAnimation();
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		timeSpentCharging -= Time.deltaTime;
		if (timeSpentCharging <= 0) {
			// Charge has to be off before fire is enabled, because the fire component spawns a
			// shot only while charge is disabled.
			enabled = false;
			fire.enabled = true;
		}
	}
}
