using UnityEngine;

/// <summary>
/// Lulu's whimsy shot: turns the player it hits (WhimsyTransformBehavior), then returns to its pool.
/// </summary>
public class WhimsyShotCollisionBehavior : MonoBehaviour {
	private GameObjectPool whimsyShotPool;

	void Awake() {
		whimsyShotPool = PrefabManager.instance.ObjectPool(name.Replace("(Clone)", string.Empty));
	}

	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			trig.transform.parent.GetComponent<WhimsyTransformBehavior>().enabled = true;

			whimsyShotPool.Unspawn(gameObject);

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
