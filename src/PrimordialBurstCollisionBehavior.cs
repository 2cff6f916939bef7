/*
 * Handles a pooled primordial burst projectile that reacts when it touches a projectile hit box.
 * It stuns that hit box's parent and spawns a hit effect that follows the camera target and
 * unspawns after its animation. It then returns itself to its pool and queues a
 * HitByBossAttackEvent for the current boss.
 */
using UnityEngine;

public class PrimordialBurstCollisionBehavior : MonoBehaviour
{
	private GameObjectPool primordialBurstPool;
	private GameObjectPool hitPool;
	
	private Transform myTransform;
	private Transform playerTransform;
	private Transform targetTransform;
	
	void Awake()
	{
		PrefabManager prefabs = PrefabManager.instance;
		
		string name = gameObject.name.Replace("(Clone)", string.Empty);
		primordialBurstPool = prefabs.ObjectPool(name);
		hitPool = prefabs.ObjectPool("primordialBurstHit");
		
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		targetTransform = CameraManager.instance.cameraTarget;
	}
	
	void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("projectile hit box"))
		{
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			
			GameObjectPool pool = hitPool;
			GameObject burst = pool.Spawn(
				new Vector3(playerTransform.position.x + 0.3f, myTransform.position.y, -3f));
			burst.transform.localScale = new Vector3(
				myTransform.position.x < playerTransform.position.x ? 1 : -1, 1f, 1f);
			FollowTargetScript follow = burst.GetComponent<FollowTargetScript>();
			follow.target = targetTransform;
			follow.enabled = true;
			burst.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			primordialBurstPool.Unspawn(gameObject);
			
			// Add to event handler - HitByBossAttackEvent
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
