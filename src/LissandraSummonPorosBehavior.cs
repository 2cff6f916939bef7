/*
 * Waits 0.01 seconds of soft updates, enables LaneManager if it exists, asks LissandraBossManager
 * for the next action if it exists, and then disables itself. Each enable therefore triggers a
 * single summon.
 */
using UnityEngine;

public class LissandraSummonPorosBehavior : MonoBehaviour {
	private float timeToWait;

	private void OnEnable() {
		// The timer is reset on every enable, so re-enabling the behavior summons again.
		timeToWait = 0.01f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject e) {
		timeToWait -= Time.deltaTime;
		if (timeToWait <= 0f) {
			SummonPoros();
			if (LissandraBossManager.instance != null) {
				LissandraBossManager.instance.SetNewAction();
			}
			enabled = false;
		}
	}

	public void SummonPoros() {
		if (LaneManager.instance != null) {
            LaneManager.instance.enabled = true;
        }
	}
}
