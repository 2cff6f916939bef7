/*
 * A Twitch shot that acts on its first contact with a projectile hit box. It updates the player's
 * DeadlyVenomBehavior count through the boss's TwitchRatTaTatTatBehavior. It then stops its
 * missile movement, enables unspawn after its animation and queues a boss-hit event. OnEnable
 * clears hasCollided so a pooled shot can hit again.
 */
using UnityEngine;

public class TwitchShotCollisionBehavior : MonoBehaviour {

	private MissileMovementBehavior movement;
	private UnspawnAfterAnimationCompleteBehavior unspawn;
	private TwitchRatTaTatTatBehavior ratTaTatTat;
	private DeadlyVenomBehavior deadlyVenom;
	private bool hasCollided;

	private void Awake() {
		movement = GetComponent<MissileMovementBehavior>();
		unspawn = GetComponent<UnspawnAfterAnimationCompleteBehavior>();
	}

	private void OnEnable() {
		hasCollided = false;
	}

	private void OnTriggerEnter(Collider trig) {
		if (trig.name.Contains("projectile hit box") && !hasCollided) {
			// Both components are looked up on the first hit and cached for later hits.
			if (ratTaTatTat == null) {
				ratTaTatTat = BossManager.instance.currentBossObject.GetComponent<TwitchRatTaTatTatBehavior>();
			}

			if (deadlyVenom == null) {
				deadlyVenom = ChampionManager.instance.player.GetComponent<DeadlyVenomBehavior>();
			}

			// Passes the current count plus 2: with num 1 it asks NumDeadlyVenomHits(3) and stores
			// the result.
			deadlyVenom.num = ratTaTatTat.NumDeadlyVenomHits(deadlyVenom.num + 2);

			movement.enabled = false;
			unspawn.enabled = true;
			hasCollided = true;

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}


}
