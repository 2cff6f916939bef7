/*
 * Returns this object to its pool after time seconds of soft updates, raising OnUnspawn first; the
 * timer restarts on every enable.
 */
using Enums;
using UnityEngine;

public class UnspawnAfterTimeBehavior : MonoBehaviour {
	public delegate void EventHandler(GameObject e);

	public float time = 0f;
	private float currentTime = 0f;

	public event EventHandler OnUnspawn;

	void Awake () {
	}

	void OnEnable() {
		currentTime = 0f;

		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject e) {
		currentTime += Time.deltaTime;
		// With time 0, the object unspawns on the first tick.
		if (currentTime >= time) {
			if (OnUnspawn != null) {
				OnUnspawn(gameObject);
			}
			PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(gameObject);
			this.enabled = false;
		}
	}
}
