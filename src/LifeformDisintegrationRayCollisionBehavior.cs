using UnityEngine;

/// <summary>
/// Vel'Koz's ray: while it touches the player, the player is stunned and a hit effect burns on
/// them. The effect is cleared when the ray leaves them or goes back to its pool.
/// </summary>
public class LifeformDisintegrationRayCollisionBehavior : MonoBehaviour {

	private GameObjectPool hitEffectPool;
	private GameObject hitEffect;
	private StunnedBehavior stunned;

	void Awake() {
		hitEffectPool = PrefabManager.instance.ObjectPool("lifeformDisintegrationRayHitEffect");
		stunned = ChampionManager.instance.player.GetComponent<StunnedBehavior>();
	}

	void OnTriggerEnter(Collider trig) {
		if (trig.name.Contains("projectile hit box") && hitEffect == null) {
			hitEffect = hitEffectPool.Spawn(trig.transform.position);
			// The effect rides on the player while the ray holds them.
			FollowTargetScript follow = hitEffect.GetComponent<FollowTargetScript>();
			follow.enabled = false;
			follow.target = trig.transform;
			follow.enabled = true;

			stunned.enabled = true;

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}

	void OnTriggerExit(Collider trig) {
		if (trig.name.Contains("projectile hit box")) {
			DestroyHitEffect();
		}
	}

	public void DestroyHitEffect() {
		if (hitEffect != null) {
			hitEffectPool.Unspawn(hitEffect);
			hitEffect = null;
		}
	}
}
