/*
 * Plays the whistle animation and summoning sound when enabled. When disabled, it enables the lane
 * manager if one exists and requests the boss's next action.
 */
using UnityEngine;

public class JinxSummonPorosBehavior : MonoBehaviour {

	void OnEnable() {
		JinxAnimationController.instance.PlayWhistleAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_SUMMONING_POROS_SOUND);
	}

	void OnDisable() {
		SummonPoros();
		
		JinxBossManager.instance.SetNewAction();
	}

	public void SummonPoros() {
		if (LaneManager.instance != null) {
			LaneManager.instance.enabled = true;
		}
	}
}
