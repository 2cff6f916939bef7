/*
 * When a missile's trigger meets an object named "projectile hit box", it stuns that object's
 * parent, plays a hit sound, spawns a hit effect at the missile and an electricity effect on the
 * struck object, returns itself to its pool and queues a HitByBossAttackEvent for the current
 * boss. Awake caches the pools and transforms that OnTriggerEnter relies on. Both effects follow
 * the camera target and unspawn after their animation ends.
 */
using UnityEngine;

public class MissileCollisionBehavior : MonoBehaviour {
	private GameObjectPool missilePool, hitPool, electricityPool;
	private Transform myTransform, playerTransform, targetTransform;
	
	void Awake() {
		PrefabManager manager = PrefabManager.instance;
		// Stripping "(Clone)" from the instance name makes a clone unspawn into the pool of its
		// own prefab.
		missilePool = manager.ObjectPool(name.Replace("(Clone)", string.Empty));
		hitPool = manager.ObjectPool("jinxStunGunHit");
		electricityPool = manager.ObjectPool("jinxStunGunElectricity");
		
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		targetTransform = CameraManager.instance.cameraTarget;
	}
	
	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			//stun the minion
			StunnedBehavior stun = trig.transform.parent.GetComponent<StunnedBehavior>();
			stun.enabled = true;
			
			//play a sound effect
			BPRSoundManager.instance.PlaySound(Constants.instance.JINX_STUN_GUN_HIT_SOUND);
			
			//spawn an effect at our location
			GameObject effectObject = hitPool.Spawn(myTransform.position, Quaternion.identity);
			effectObject.transform.Translate(0, 0, -3);
			// Mirrors the effect when the missile is left of the player: missile x 2, player x 3
			// gives scale x -1.
			effectObject.transform.localScale = new Vector3((myTransform.position.x < playerTransform.position.x ? -1 : 1), 1, 1);
			FollowTargetScript follow = effectObject.GetComponent<FollowTargetScript>();
			// The effect then tracks the camera target instead of staying at its spawn point.
			follow.target = targetTransform;
			follow.enabled = true;
			effectObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			//spawn an effect on the Poro
			effectObject = electricityPool.Spawn(trig.transform.position, Quaternion.identity);
			effectObject.transform.Translate(0, 0.2f, -3);
			follow = effectObject.GetComponent<FollowTargetScript>();
			follow.target = targetTransform;
			follow.enabled = true;
			effectObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			//unspawn
			missilePool.Unspawn(gameObject);
			
			//trigger boss skill
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
