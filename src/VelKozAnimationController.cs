/*
 * Each clip starts through PlayBodyClip, and only when that returns true is a completion handler
 * added to the body animator. Most handlers remove themselves on the first finished clip. If that
 * clip is the one they wait for, they run the matching behaviour step, such as spawning the
 * fission projectile or ending the ray, and go back to running. The disintegration ray takes two
 * calls: the start clip spawns the laser and plays the firing clip, and the ray stops only at a
 * later PlayLifeformDisintegrationRayEndAnimation.
 */
using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class VelKozAnimationController : SingleSpriteBossAnimationController
{
	private static VelKozAnimationController mInstance;
	public static VelKozAnimationController instance { get { return mInstance; } }

	protected override BossAttackManager bossManager { get { return VelKozBossManager.instance; } }

	private VelKozMoveTowardsPlayerBehavior movement;

	void Awake()
	{
		// Set in Awake, so instance stays null until this component has woken;
		// VelKozCollisionBehavior reaches the controller through it.
		mInstance = this;

		// These fill the base class's toss and punch movement fields; SetTossDuration later casts
		// tossedMovement back to the VelKoz type.
		tossedMovement = GetComponent<VelKozTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<VelKozPunchedBodyMovementBehavior>();
		movement = GetComponent<VelKozMoveTowardsPlayerBehavior>();
		FindBodyAndShadow("velkoz");
	}

	/// <summary>
	/// The boss rises in with the two entrance clips, then runs.
	/// </summary>
	public override void PlayEntranceAnimation()
	{
		if(PlayBodyClip("entrance_body_start"))
		{
			bodyAnimator.AnimationCompleted += OnEntranceAnimationComplete;
		}
	}

	/// <summary>
	/// Stays subscribed while entrance_body_start chains into entrance_body_end; any other finished
	/// clip removes it, and only entrance_body_end leads on to running.
	/// </summary>
	void OnEntranceAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name == "entrance_body_start")
		{
			bodyAnimator.Play("entrance_body_end");
		}
		else
		{
			bodyAnimator.AnimationCompleted -= OnEntranceAnimationComplete;
			if(clip.name == "entrance_body_end")
			{
				PlayRunningAnimation();
			}
		}
	}

	public void PlayPlasmaFissionAnimation()
	{
		if(PlayBodyClip("plasma_fission_body"))
		{
			bodyAnimator.AnimationCompleted += OnPlasmaFissionAnimationComplete;
		}
	}

	void OnPlasmaFissionAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Removing the handler before the name check means a different clip finishing first also
		// drops it, and no projectile is spawned.
		bodyAnimator.AnimationCompleted -= OnPlasmaFissionAnimationComplete;
		if(clip.name == "plasma_fission_body")
		{
			GetComponent<VelKozFirePlasmaFissionBehavior>().SpawnInitialProjectile();
			PlayRunningAnimation();
		}
	}

	public void PlayVoidRiftAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_VOID_RIFT_SOUND);
		if(PlayBodyClip("void_rift_body"))
		{
			bodyAnimator.AnimationCompleted += OnVoidRiftAnimationComplete;
		}
	}

	void OnVoidRiftAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnVoidRiftAnimationComplete;
		if(clip.name == "void_rift_body")
		{
			PlayRunningAnimation();
		}
	}

	public void PlayLifeformDisintegrationRayAnimation()
	{
		if(PlayBodyClip("lifeform_disintegration_ray_body"))
		{
			bodyAnimator.AnimationCompleted += OnLifeformDisintegrationRayAnimationComplete;
		}
	}

	void OnLifeformDisintegrationRayAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnLifeformDisintegrationRayAnimationComplete;
		if(clip.name == "lifeform_disintegration_ray_body")
		{
			GetComponent<VelKozLifeformDisintegrationRayBehavior>().SpawnLaser();
			// No handler waits on the firing clip, so it keeps playing until
			// PlayLifeformDisintegrationRayEndAnimation is called.
			bodyAnimator.Play("lifeform_disintegration_ray_firing_body");
		}
	}

	public void PlayLifeformDisintegrationRayEndAnimation()
	{
		if(PlayBodyClip("lifeform_disintegration_ray_end_body"))
		{
			bodyAnimator.AnimationCompleted += OnLifeformDisintegrationRayEndAnimationComplete;
		}
	}

	void OnLifeformDisintegrationRayEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnLifeformDisintegrationRayEndAnimationComplete;
		if(clip.name == "lifeform_disintegration_ray_end_body")
		{
			GetComponent<VelKozLifeformDisintegrationRayBehavior>().EndBehavior();
			PlayRunningAnimation();
		}
	}

	protected override void SetTossDuration(float duration)
	{
		((VelKozTossedBodyMovementBehavior)tossedMovement).verticalMovementDuration = duration;
	}

	protected override void ResumeMovement()
	{
		// Clears the grab count before movement is switched back on.
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
	}

	protected override void StartDefeatBlink()
	{
		GetComponent<VelKozBlinkAndDestroyBehavior>().enabled = true;
	}
}
