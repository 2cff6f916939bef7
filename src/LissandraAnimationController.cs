/*
 * Plays Lissandra's ice shard charge and cast, ice claw summon and ground freeze clips on her body
 * sprite, each with its sound, and fills in the base controller's hooks for the toss, resumed
 * movement and defeat. The fire and both summon clips hook AnimationCompleted once and put her
 * back to running when they end. The charging clip has no such hook and holds until another clip
 * is played. Awake caches the tossed, punched and movement behaviours from the same object, so
 * these must sit beside this component.
 */
using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class LissandraAnimationController : SingleSpriteBossAnimationController
{
	private static LissandraAnimationController mInstance;
	public static LissandraAnimationController instance { get { return mInstance; } }

	protected override BossAttackManager bossManager { get { return LissandraBossManager.instance; } }

	private LissandraMoveTowardsPlayerBehavior movement;

	void Awake()
	{
		mInstance = this;

		tossedMovement = GetComponent<LissandraTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<LissandraPunchedBodyMovementBehavior>();
		movement = GetComponent<LissandraMoveTowardsPlayerBehavior>();
		FindBodyAndShadow("lissandra");
	}

	public void PlayChargingAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_CHARGE_ICE_SHARD_SOUND);
		PlayBodyClip("charging_body");
	}

	public void PlayFiringAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_CAST_ICE_SHARD_SOUND);
		if(PlayBodyClip("firing_body"))
		{
			bodyAnimator.AnimationCompleted += OnFiringAnimationComplete;
		}
	}

	void OnFiringAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Unhooks first so the handler runs once; if some other clip completed instead, it still
		// unhooks but does not start the running clip.
		bodyAnimator.AnimationCompleted -= OnFiringAnimationComplete;
		if(clip.name == "firing_body")
		{
			PlayRunningAnimation();
		}
	}

	public void PlaySummoningAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_CAST_ICE_CLAW_SOUND);
		if(PlayBodyClip("summoning_body"))
		{
			bodyAnimator.AnimationCompleted += OnSummoningAnimationComplete;
		}
	}

	void OnSummoningAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnSummoningAnimationComplete;
		if(clip.name == "summoning_body")
		{
			PlayRunningAnimation();
		}
	}

	public void PlaySummoningIceAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_FREEZE_GROUND_SOUND);
		if(PlayBodyClip("summoning_ice_body"))
		{
			bodyAnimator.AnimationCompleted += OnSummoningIceAnimationComplete;
		}
	}

	void OnSummoningIceAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnSummoningIceAnimationComplete;
		if(clip.name == "summoning_ice_body")
		{
			PlayRunningAnimation();
		}
	}

	/// <summary>
	/// The cast holds because Awake stores a LissandraTossedBodyMovementBehavior in tossedMovement.
	/// </summary>
	protected override void SetTossDuration(float duration)
	{
		((LissandraTossedBodyMovementBehavior)tossedMovement).verticalMovementDuration = duration;
	}

	/// <summary>
	/// The grabbed-poro count is reset before movement is enabled again.
	/// </summary>
	protected override void ResumeMovement()
	{
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
	}

	protected override void StartDefeatBlink()
	{
		GetComponent<LissandraBlinkAndDestroyBehavior>().enabled = true;
	}
}
