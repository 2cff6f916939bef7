/*
 * Fires one pooled primordial burst toward the player in the same frame it is enabled, then
 * disables itself. Disabling sets ableToPerformShot on VeigarPrimordialBurstBehavior, and that
 * restarts the burst loop. The shot is skipped while the charge behavior is still enabled or the
 * boss is being hit, but the fire animation and the hand-back still run.
 */
using UnityEngine;

public class VeigarFirePrimordialBurstBehavior : MonoBehaviour
{
	private Transform myTransform;
	private Transform playerTransform;
	
	private GameObjectPool primordialBurstPool;
	
	private VeigarPrimordialBurstBehavior shooting;
	private VeigarChargePrimordialBurstBehavior charge;
	
	void Awake ()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		
		primordialBurstPool = PrefabManager.instance.ObjectPool("primordialBurst");
		
		shooting = GetComponent<VeigarPrimordialBurstBehavior>();
		charge = GetComponent<VeigarChargePrimordialBurstBehavior>();
	}
	
	void OnEnable()
	{
		if (!charge.enabled && !VeigarBossManager.instance.isBeingHit)
		{
			// Example: boss x 5, player x 2 gives movingRight false, so the burst spawns 0.5 units
			// to the left.
			bool movingRight = myTransform.position.x < playerTransform.position.x;
			
			GameObject shot = primordialBurstPool.Spawn(myTransform.position);
			shot.transform.Translate(0.5f * (movingRight ? 1 : -1), 0, 0);
			
			MissileMovementBehavior movement = shot.GetComponent<MissileMovementBehavior>();
			movement.enabled = false;
			// Abs drops whatever sign the pooled missile's speed already had, and the new sign is
			// the opposite of the spawn offset's direction. Example: speed 3 with movingRight true
			// gives -3.
			movement.speed = Mathf.Abs(movement.speed) * (movingRight ? -1 : 1);
			movement.enabled = true;
		}
		
		VeigarAnimationController.instance.PlayFirePrimordialBurstAnimation();
		
		// Disabling here runs OnDisable straight away, so the loop is re-armed even when no shot
		// was spawned.
		enabled = false;
	}
	
	void OnDisable()
	{
		shooting.ableToPerformShot = true;
	}
}
