/*
 * Fills in the shared single-sprite boss animation logic for Veigar. Awake records the singleton
 * and the sibling movement components that the base class drives. The overrides pass the toss
 * timing, the resumed chase and the defeat blink on to those components. The fire burst clip
 * returns the body to running through a completion handler that removes itself.
 */
using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class VeigarAnimationController : SingleSpriteBossAnimationController
{
	private static VeigarAnimationController mInstance;
	public static VeigarAnimationController instance { get { return mInstance; } }

	protected override BossAttackManager bossManager { get { return VeigarBossManager.instance; } }

	private VeigarMoveTowardsPlayerBehavior movement;

	void Awake()
	{
		mInstance = this;

		tossedMovement = GetComponent<VeigarTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<VeigarPunchedBodyMovementBehavior>();
		movement = GetComponent<VeigarMoveTowardsPlayerBehavior>();
		FindBodyAndShadow("veigar");
	}

	public void PlayChargePrimordialBurstAnimation()
	{
		PlayBodyClip("charge_primordial_burst_body");
	}

	public void PlayFirePrimordialBurstAnimation()
	{
		if(PlayBodyClip("fire_primordial_burst_body"))
		{
			// The completion handler is added only when PlayBodyClip returns true.
			bodyAnimator.AnimationCompleted += OnFirePrimordialBurstAnimationComplete;
		}
	}

	void OnFirePrimordialBurstAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnFirePrimordialBurstAnimationComplete;
		if(clip.name == "fire_primordial_burst_body")
		{
			PlayRunningAnimation();
		}
	}

	/// <summary>
	/// The cast holds because Awake assigns tossedMovement from VeigarTossedBodyMovementBehavior.
	/// </summary>
	protected override void SetTossDuration(float duration)
	{
		((VeigarTossedBodyMovementBehavior)tossedMovement).verticalMovementDuration = duration;
	}

	protected override void ResumeMovement()
	{
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
	}

	protected override void StartDefeatBlink()
	{
		GetComponent<VeigarBlinkAndDestroyBehavior>().enabled = true;
	}
}
