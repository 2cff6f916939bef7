/*
 * Waits a short delay after being enabled, then enables LaneManager so poros appear, asks
 * LuluBossManager for the next action, and disables itself. Both singletons are null-checked, so
 * either may be missing.
 */
using UnityEngine;

public class LuluSummonPorosBehavior : MonoBehaviour
{
	private float timeToWait;



	void OnEnable() {
		// The 0.01 s delay moves the summon out of OnEnable and onto the first soft update. Any
		// frame of at least 0.01 s fires it at once.
		timeToWait = 0.01f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject e) {
        timeToWait -= Time.deltaTime;
        if(timeToWait <= 0f) {
            SummonPoros();
            if(LuluBossManager.instance != null) {
                LuluBossManager.instance.SetNewAction();
            }
            enabled = false;
        }
	}

	public void SummonPoros() {
        if(LaneManager.instance != null) {
            LaneManager.instance.enabled = true;
        }
	}
}
