/*
 * Turns particle emission on when enabled, counts delay down on soft updates, then turns emission
 * off and disables itself. The delay recorded at enable is restored on disable, so a delay set
 * just before enabling survives later runs.
 */
using UnityEngine;

public class DisableEmissionAfterDelayBehavior : MonoBehaviour {

	public float delay = 0f;

	private float oldDelay;
	private bool canUpdate = false;
	private ParticleSystem particles;

	void Awake () {
		particles = GetComponent<ParticleSystem>();
	}

	private void OnEnable () {
		oldDelay = delay;
		canUpdate = true;
		particles.enableEmission = true;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		delay = oldDelay;
	}

	private void SoftUpdate (GameObject dispatcher) {
		if (canUpdate) {
			// A delay of 0 stops emission on the first soft update.
			if (delay > 0f) {
				delay -= Time.deltaTime;
			} else {
				canUpdate = false;
				enabled = false;
				particles.enableEmission = false;
			}
		}
	}
}
