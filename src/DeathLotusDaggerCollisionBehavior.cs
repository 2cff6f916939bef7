using UnityEngine;

/// <summary>
/// A dagger of Katarina's death lotus: stuns the player it hits and stops there while its own unspawn
/// animation plays.
/// </summary>
public class DeathLotusDaggerCollisionBehavior : MonoBehaviour {
	private MissileMovementBehavior movement;
	private UnspawnAfterAnimationCompleteBehavior unspawn;

	void Awake() {
		movement = GetComponent<MissileMovementBehavior>();
		unspawn = GetComponent<UnspawnAfterAnimationCompleteBehavior>();
	}

	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;

			movement.enabled = false;
			unspawn.enabled = true;

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
