/*
 * On touching a "projectile hit box", this projectile slows the player for its own timeToSlowFor,
 * spawns a hit effect beside the player, returns itself to its pool and queues a
 * HitByBossAttackEvent. The player's SlowPlayerBehavior is cached once in Awake.
 */
using UnityEngine;

public class ParrleyCollisionBehavior : MonoBehaviour {
	public float timeToSlowFor;

	private GameObjectPool parrleyPool, hitPool;
	private Transform myTransform, playerTransform, targetTransform;
	private SlowPlayerBehavior slow;
	
	void Awake() {
		PrefabManager manager = PrefabManager.instance;
		parrleyPool = manager.ObjectPool(name.Replace("(Clone)", string.Empty));
		hitPool = manager.ObjectPool("parrleyHit");
		
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		targetTransform = CameraManager.instance.cameraTarget;
		slow = playerTransform.GetComponent<SlowPlayerBehavior>();
	}
	
	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			//turn off and on slow behavior
			slow.enabled = false;
			// Setting the duration while the behavior is disabled means the new value is in place
			// when it is enabled again.
			slow.timeToSlowFor = timeToSlowFor;
			slow.enabled = true;
			
			//spawn an effect
			GameObject effectObject = hitPool.Spawn(new Vector3(playerTransform.position.x + 0.3f, myTransform.position.y, -3), Quaternion.identity);
			// Mirrored when the projectile is left of the player.
			effectObject.transform.localScale = new Vector3((myTransform.position.x < playerTransform.position.x ? -1 : 1), 1, 1);
			FollowTargetScript follow = effectObject.GetComponent<FollowTargetScript>();
			follow.target = targetTransform;
			follow.enabled = true;
			effectObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			//unspawn
			parrleyPool.Unspawn(gameObject);
			
			//trigger boss skill
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
