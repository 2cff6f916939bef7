/*
 * Waits delay seconds of soft-update time, then emits a burst of particleCount particles. It then
 * hands control to the DisableEmissionAfterDelayBehavior on the same object, using disableDelay,
 * and disables itself, so each enable gives one burst.
 */
using UnityEngine;

public class EnableEmissionAfterDelayBehavior : MonoBehaviour {

	public float delay = 0f;
	public int particleCount;
	public float disableDelay;

	private float timeToEnable;
	private ParticleSystem particles;
	private DisableEmissionAfterDelayBehavior emission;

	void Awake () {
		particles = GetComponent<ParticleSystem>();
		emission = GetComponent<DisableEmissionAfterDelayBehavior>();
	}

	private void OnEnable () {
		timeToEnable = delay;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		timeToEnable -= Time.deltaTime;
		if (timeToEnable <= 0f) {
			particles.enableEmission = true;
			// Clears existing particles so that only the new burst is visible.
			particles.Clear();
			particles.Emit(particleCount);
			// Set before enabling, because that component records its delay in OnEnable.
			emission.delay = disableDelay;
			emission.enabled = true;
			enabled = false;
		}
	}

}
