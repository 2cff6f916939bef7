/*
 * Counts down a charge delay on the soft-pause update loop after starting the charging animation
 * and sound. When the delay runs out it switches itself off and enables the sibling missile-firing
 * component, which takes over from there.
 */
using UnityEngine;

public class JinxChargeGunBehavior : MonoBehaviour {

	public float timeToCharge;

	private JinxFireMissileBehavior missile;
	private float timeSpentCharging;

	void Awake() {
		missile = GetComponent<JinxFireMissileBehavior>();
	}

	void OnEnable() {
		// The countdown restarts from the full delay on every enable, so each shot charges for the
		// whole time.
		timeSpentCharging = timeToCharge;
		
		JinxAnimationController.instance.PlayChargingShotAnimation(true);
		BPRSoundManager.instance.PlaySound(Constants.instance.JINX_STUN_GUN_CHARGE_SOUND);
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		timeSpentCharging -= Time.deltaTime;
		if (timeSpentCharging <= 0f) {
			enabled = false;
			missile.enabled = true;
		}
	}
}
