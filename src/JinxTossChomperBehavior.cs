/*
 * Tosses chompers for Jinx: enable plays the throwing animation and sound, or turns off at once if
 * Jinx is dying. A soft update waits for the thrown flag with the run behavior enabled, spawns one
 * chomper per lane entry, asks the boss manager for the next action and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class JinxTossChomperBehavior : MonoBehaviour {
	public List<int> lanes;

	private Transform myTransform;
	
	private GameObjectPool chomperPool;

	private RunAlongTrackBehavior run;

	void Awake () {
		myTransform = transform;
		chomperPool = PrefabManager.instance.ObjectPool("chomper");
		run = GetComponent<RunAlongTrackBehavior>();
	}

	void OnEnable () {
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (JinxAnimationController.instance.isDying == false) {
			JinxAnimationController.instance.PlayThrowingAnimation();
			BPRSoundManager.instance.PlaySound(Constants.instance.JINX_TOSS_CHOMPER_SOUND, 1);
		} else {
			enabled = false;
		}
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject e) {
		if (JinxAnimationController.instance.hasThrown == true && run.enabled == true) {
			BPRSoundManager.instance.PlaySound(Constants.instance.JINX_CATCH_SOUND, 1);
			
			for (int i = 0; i < lanes.Count; i++) {
				// Each clone has z adjustment and target following off while
				// TossedChomperMovementBehavior carries it to its lane.
				GameObject clone = chomperPool.Spawn(myTransform.position, Quaternion.identity, new Vector3(), null);
				clone.transform.Translate(-0.06f, 0.353f, 0);
				clone.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
				clone.GetComponent<TossedChomperMovementBehavior>().lane = lanes[i];
				clone.GetComponent<TossedChomperMovementBehavior>().enabled = true;
				clone.GetComponent<FollowTargetScript>().enabled = false;
				clone.GetComponent<tk2dSpriteAnimator>().Play("chomper_idle");
			}

			JinxBossManager.instance.SetNewAction();
			enabled = false;
		}
	}
}
