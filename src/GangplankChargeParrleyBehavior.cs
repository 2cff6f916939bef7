/*
 * Counts down timeToCharge seconds from enable while the charge animation and click sound play.
 * When the countdown ends it disables itself and enables the fire behavior on the same object,
 * which continues the parrley shot.
 */
using UnityEngine;

public class GangplankChargeParrleyBehavior : MonoBehaviour {
	public float timeToCharge;

	private GangplankFireParrleyBehavior fire;

	private float timeSpentCharging;

	void Awake () {
		fire = GetComponent<GangplankFireParrleyBehavior>();
	}

	void OnEnable () {
		// Despite its name, this field counts down from timeToCharge to zero.
		timeSpentCharging = timeToCharge;
		GangplankAnimationController.instance.PlayChargeParrleyAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_PARRLEY_CLICK_SOUND, 1);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		timeSpentCharging -= Time.deltaTime;

		if (timeSpentCharging <= 0) {
			enabled = false;
			fire.enabled = true;
		}
	}
}
