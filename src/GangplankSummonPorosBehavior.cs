/*
 * After a 0.01-second delay from enable, enables the LaneManager if present, asks the Gangplank
 * boss manager for its next action and disables itself, so each enable summons once.
 */
using UnityEngine;

public class GangplankSummonPorosBehavior : MonoBehaviour {
	private float timeToWait;

	void OnEnable () {
		timeToWait = 0.01f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject e) {
		timeToWait -= Time.deltaTime;
		if (timeToWait <= 0) {
			SummonPoros();
			if (GangplankBossManager.instance != null) {
				GangplankBossManager.instance.SetNewAction();
			}
			enabled = false;
		}
	}

	public void SummonPoros () {
		if (LaneManager.instance != null) {
			LaneManager.instance.enabled = true;
		}
	}
}
