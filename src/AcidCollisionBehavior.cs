/*
 * Handles an acid projectile hitting the player. When its trigger meets a collider whose name
 * contains "projectile hit box", it stuns that collider's parent and spawns a pooled hit effect
 * that follows the camera target. It then stops its own missile movement, lets itself unspawn, and
 * queues a boss-hit event.
 */
using UnityEngine;

public class AcidCollisionBehavior : MonoBehaviour
{
	private GameObjectPool hitPool;
	
	private Transform myTransform;
	private Transform playerTransform;
	private Transform targetTransform;
	
	private MissileMovementBehavior movement;
	private UnspawnAfterAnimationCompleteBehavior unspawn;

	private void Awake()
	{
		PrefabManager prefab = PrefabManager.instance;

		hitPool = prefab.ObjectPool("acidHit");

		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		targetTransform = CameraManager.instance.cameraTarget;
		
		movement = GetComponent<MissileMovementBehavior>();
		unspawn = GetComponent<UnspawnAfterAnimationCompleteBehavior>();
	}

	private void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("projectile hit box"))
		{
			// The StunnedBehavior is looked up on the parent of the collider, not on the collider
			// itself.
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;

			GameObject hit = hitPool.Spawn(myTransform.position);

			hit.transform.Translate(0.12f, -0.07f, -3);

			// The x scale is -1 when the acid is to the right of the player and +1 otherwise, so
			// the effect is mirrored by side.
			hit.transform.localScale = new Vector3(myTransform.position.x > playerTransform.position.x ? -1 : 1, 1, 1);

			FollowTargetScript follow = hit.GetComponent<FollowTargetScript>();

			follow.target = targetTransform;

			follow.enabled = true;

			hit.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;

			// The missile stops moving, and enabling its unspawn component lets the projectile
			// finish there instead of flying on.
			movement.enabled = false;
			unspawn.enabled = true;

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
