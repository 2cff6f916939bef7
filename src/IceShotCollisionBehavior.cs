using UnityEngine;

/// <summary>
/// Lissandra's ice shot: freezes the player it hits, lets its trail of particles fade as when it
/// leaves the screen, then returns to its pool.
/// </summary>
public class IceShotCollisionBehavior : MonoBehaviour {
	private GameObjectPool iceShotPool;

	void Awake() {
		iceShotPool = PrefabManager.instance.ObjectPool(name.Replace("(Clone)", string.Empty));
	}

	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			FrozenBehavior frozen = trig.transform.parent.GetComponent<FrozenBehavior>();
			frozen.fromBehind = false;
			frozen.enabled = true;

			GameObject iceHitParticles = GameObject.Find("iceShotParticles(Clone)");
			if(iceHitParticles != null) {
				iceHitParticles.GetComponent<FollowTargetScript>().enabled = false;
				iceHitParticles.GetComponent<ParticleSystem>().enableEmission = false;
				iceHitParticles.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
			}

			iceShotPool.Unspawn(gameObject);

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
