/*
 * When the claw meets a ground obstacle hit box, it stuns that box's parent and queues a boss-hit
 * event.
 */
using UnityEngine;

public class TibbersClawCollisionBehavior : MonoBehaviour {

	private void OnTriggerEnter(Collider trig) {
		if (trig.name.Contains("ground obstacle hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}

}
