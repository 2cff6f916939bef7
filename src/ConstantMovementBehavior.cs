/*
 * Moves the object at a constant world-space velocity on each final soft update, and puts it back
 * at its starting local position whenever it is enabled. With ignoreTimeScale, elapsed time comes
 * from the real-time clock instead of Time.deltaTime. With ignoreSoftPause, the object keeps
 * moving during soft pause. Otherwise the pause only refreshes lastTime, so the paused real time
 * is not applied all at once afterwards.
 */
using UnityEngine;

public class ConstantMovementBehavior : MonoBehaviour {

	public Vector3 movement;
	public bool ignoreSoftPause = false;
	public bool ignoreTimeScale = false;
	
	private Vector3 originalPosition;
	private Transform myTransform;
	private float lastTime;
	
	void Awake () {
		myTransform = transform;
		// Captured once, so every enable restarts from the same local position.
		originalPosition = myTransform.localPosition;
	}
	
	void OnEnable () {
		// Seeds the clock so the first real-time frame excludes the time spent disabled.
		lastTime = Time.realtimeSinceStartup;
		myTransform.localPosition = originalPosition;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		if (ignoreSoftPause) {
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftPause, SoftUpdate);
		} else {
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftPause, RefreshLastTime);
		}
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		if (ignoreSoftPause) {
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftPause, SoftUpdate);
		} else {
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftPause, RefreshLastTime);
		}
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		// Example: with movement (1,0,0) and a 0.5 s real-time gap, the object moves 0.5 units
		// whatever Time.timeScale is.
		float timeDelta = !ignoreTimeScale ? Time.deltaTime : (Time.realtimeSinceStartup - lastTime);
		lastTime = Time.realtimeSinceStartup;
		myTransform.position += movement * timeDelta;
	}
	
	private void RefreshLastTime (GameObject dispatcher) {
		lastTime = Time.realtimeSinceStartup;
	}
}
