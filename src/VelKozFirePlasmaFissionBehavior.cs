/*
 * Fires the plasma fission attack through event handlers rather than per-frame updates. Enabling
 * the component plays the boss animation, arms shouldBreakOtherShot and immediately disables it
 * again, which runs OnDisable and marks the shooting component ready. SpawnInitialProjectile
 * launches one pooled projectile toward the player's side. When its movement reports passing a
 * point, BreakApart stops it and plays a hit clip. When that clip completes, SpawnNewProjectiles
 * splits it into an upper and a lower vertical fragment. The first fragment to finish calls
 * BreakSmallShot, which also ends its sibling.
 */
using UnityEngine;

public class VelKozFirePlasmaFissionBehavior : MonoBehaviour
{
	private Transform myTransform;

	private Transform playerTransform;

	private GameObjectPool plasmaFissionPool;
	private GameObjectPool plasmaFissionVerticalPool;

	private VelKozPlasmaFissionBehavior shooting;
	private VelKozChargePlasmaFissionBehavior charge;
	
	/// <summary>
	/// These fields hold the most recent projectile and its two fragments. The handlers read them,
	/// so a new launch replaces what they refer to.
	/// </summary>
	private GameObject shot;

	private Transform upperShot;
	private Transform lowerShot;

	/// <summary>
	/// Lets the first fragment that finishes end its sibling exactly once. It is re-armed on each
	/// enable.
	/// </summary>
	private bool shouldBreakOtherShot;

	private void Awake()
	{
		myTransform = transform;

		playerTransform = ChampionManager.instance.playerTransform;

		plasmaFissionPool = PrefabManager.instance.ObjectPool("plasmaFission");
		plasmaFissionVerticalPool = PrefabManager.instance.ObjectPool("plasmaFissionVertical");

		shooting = GetComponent<VelKozPlasmaFissionBehavior>();
		charge = GetComponent<VelKozChargePlasmaFissionBehavior>();
	}

	private void OnEnable()
	{
		VelKozAnimationController.instance.PlayPlasmaFissionAnimation();
	
		shouldBreakOtherShot = true;

		// Disabling right away runs OnDisable, which sets ableToPerformShot on the shooting
		// component. The later handlers are plain delegates, so they still run while this
		// component is disabled.
		enabled = false;
	}

	public void SpawnInitialProjectile()
	{
		// A projectile launches only after charging is over and while the boss is not being hit.
		// Otherwise nothing is spawned.
		if (!charge.enabled && !VelKozBossManager.instance.isBeingHit)
		{
			bool facingRight = myTransform.position.x < playerTransform.position.x;

			shot = plasmaFissionPool.Spawn(myTransform.position);
			
			// The projectile is offset 0.5 toward the player's side and 0.13 up. For example, x
			// moves by +0.5 when the player is to the right.
			shot.transform.Translate(0.5f * (!facingRight ? -1 : 1), 0.13f, 0);
			
			shot.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			shot.GetComponent<tk2dSpriteAnimator>().PlayFrom("plasma_fission_projectile", 0);
			
			MissileMovementBehavior movement = shot.GetComponent<MissileMovementBehavior>();
			
			// Movement is switched off, given its speed, then switched back on, so it passes
			// through OnDisable and OnEnable with the new value. The speed is negative when the
			// player is to the right and positive otherwise.
			movement.enabled = false;
			movement.speed = System.Math.Abs(movement.speed) * (!facingRight ? 1 : -1);

			movement.HasPassedPoint += BreakApart;

			BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_PLASMA_FISSION_SOUND);
			
			movement.enabled = true;
		}
	}

	public void BreakApart(GameObject e)
	{
		// Unsubscribing first means each launched projectile breaks apart only once.
		shot.GetComponent<MissileMovementBehavior>().HasPassedPoint -= BreakApart;

		shot.GetComponent<MissileMovementBehavior>().enabled = false;

		shot.GetComponent<PlasmaFissionCollisionBehavior>().hasCollided = true;
		
		tk2dSpriteAnimator animator = shot.GetComponent<tk2dSpriteAnimator>();

		animator.PlayFrom("plasma_fission_projectile_hit", 0);
		// SpawnNewProjectiles runs when this hit clip finishes.
		animator.AnimationCompleted += SpawnNewProjectiles;
	}

	private void SpawnNewProjectiles(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// The handler removes itself before checking the clip name, so only the first clip
		// completed after BreakApart is considered.
		animator.AnimationCompleted -= SpawnNewProjectiles;

		if (clip.name == "plasma_fission_projectile_hit")
		{
			Transform shotTransform = shot.transform;
			
			upperShot = plasmaFissionVerticalPool.Spawn(shotTransform.position).transform;

			// Both fragments start 0.15 left of the break point, one 0.075 above it and one 0.075
			// below.
			upperShot.Translate(-0.15f, 0.075f, 0);

			Transform upperSprite = upperShot.Find("sprite");

			upperSprite.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			upperSprite.GetComponent<tk2dSpriteAnimator>().PlayFrom("plasma_fission_vertical_projectile", 0);

			VerticalMovementForDistanceBehavior upperMovement = upperShot.GetComponent<VerticalMovementForDistanceBehavior>();
			
			upperMovement.enabled = false;
			// The upper fragment gets a positive speed and the lower one a negative speed,
			// whatever sign the pooled instance carried.
			upperMovement.speed = System.Math.Abs(upperMovement.speed);
			
			upperMovement.OnEndMovement += BreakSmallShot;
			
			upperMovement.enabled = true;
			
			lowerShot = plasmaFissionVerticalPool.Spawn(shotTransform.position).transform;

			lowerShot.Translate(-0.15f, -0.075f, 0);

			Transform lowerSprite = lowerShot.transform.Find("sprite");

			lowerSprite.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			lowerSprite.GetComponent<tk2dSpriteAnimator>().PlayFrom("plasma_fission_vertical_projectile", 0);
			
			VerticalMovementForDistanceBehavior lowerMovement = lowerShot.GetComponent<VerticalMovementForDistanceBehavior>();
			
			lowerMovement.enabled = false;
			lowerMovement.speed = -System.Math.Abs(lowerMovement.speed);
			
			lowerMovement.OnEndMovement += BreakSmallShot;

			lowerMovement.enabled = true;
						
			UnspawnAfterAnimationCompleteBehavior unspawn = shot.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			
			// The original projectile is released for unspawn only after both fragments are
			// launched.
			unspawn.enabled = true;
		}
	}
	
	public void BreakSmallShot(Transform e)
	{
		e.GetComponent<VerticalMovementForDistanceBehavior>().OnEndMovement -= BreakSmallShot;

		e.Find("sprite").GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;

		// Trace: the upper fragment ends first, clears the flag and calls this method for the
		// lower one. That nested call sees the flag false and stops. The lower fragment's own end
		// event no longer reaches this handler, because the nested call unsubscribed it.
		if (shouldBreakOtherShot)
		{
			shouldBreakOtherShot = false;

			BreakSmallShot(e == upperShot ? lowerShot : upperShot);
		}
	}

	private void OnDisable()
	{
		// This runs right after OnEnable and hands control back to the shooting loop.
		shooting.ableToPerformShot = true;
	}
}
