using UnityEngine;

/// <summary>
/// Lulu's stun projectile, fired while the player is already transformed: stuns the player it hits,
/// then returns to its pool.
/// </summary>
public class LuluStunProjectileCollisionBehavior : MonoBehaviour {
	private GameObjectPool stunProjectilePool;

	void Awake() {
		stunProjectilePool = PrefabManager.instance.ObjectPool(name.Replace("(Clone)", string.Empty));
	}

	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;

			stunProjectilePool.Unspawn(gameObject);

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
