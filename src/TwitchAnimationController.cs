/*
 * Plays the boss's body clips and chains each one to the next step of the fight. A Play method
 * starts a clip through PlayBodyClip. Only when that call returns true does it subscribe a
 * one-shot AnimationCompleted handler. Each handler unsubscribes itself first and acts only if the
 * finished clip has the expected name. If another clip finishes first, the handler is dropped
 * without running its follow-up. The follow-ups hand control to the ambush, pipe, shot and buff
 * behaviours, or go back to running.
 */
using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class TwitchAnimationController : SingleSpriteBossAnimationController
{
	private static TwitchAnimationController mInstance;
	public static TwitchAnimationController instance { get { return mInstance; } }

	/// <summary>
	/// The base controller reaches the Twitch fight's manager through this property.
	/// </summary>
	protected override BossAttackManager bossManager { get { return TwitchBossManager.instance; } }

	private TwitchMoveTowardsPlayerBehavior movement;

	void Awake()
	{
		mInstance = this;

		// The inherited tossedMovement and punchedMovement fields are filled here with the Twitch
		// movement components, which SetTossDuration later casts back to their Twitch type.
		tossedMovement = GetComponent<TwitchTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<TwitchPunchedBodyMovementBehavior>();
		movement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
		FindBodyAndShadow("twitch");
	}

	public void PlayHopAnimation()
	{
		// The sound plays before the clip check, so it is heard even when PlayBodyClip refuses the
		// clip.
		BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_AMBUSH_SOUND);
		if(PlayBodyClip("hop_body"))
		{
			bodyAnimator.AnimationCompleted += OnHopAnimationComplete;
		}
	}

	void OnHopAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Removing the handler before the name check keeps it from firing on any later clip.
		bodyAnimator.AnimationCompleted -= OnHopAnimationComplete;
		if(clip.name == "hop_body")
		{
			// The ambush hop moves the boss once the crouch clip ends.
			GetComponent<TwitchAmbushBehavior>().ExecuteHop();
			PlayRunningAnimation();
		}
	}

	public void PlayManholeShotAnimation()
	{
		if(PlayBodyClip("manhole_shot_body"))
		{
			bodyAnimator.AnimationCompleted += OnManholeShotAnimationComplete;
		}
	}

	void OnManholeShotAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnManholeShotAnimationComplete;
		// A finish event from another clip only removes the handler, and no shot is fired.
		if(clip.name == "manhole_shot_body")
		{
			// The shot leaves toward the player when the aiming clip ends.
			ShootAtPlayer("twitchShot");
			BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_MANHOLE_ATTACK_SHOT_SOUND);
		}
	}

	public void PlayManholeShotLandingAnimation()
	{
		if(PlayBodyClip("manhole_shot_landing_body"))
		{
			bodyAnimator.AnimationCompleted += OnManholeShotLandingAnimationComplete;
		}
	}

	void OnManholeShotLandingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnManholeShotLandingAnimationComplete;
		if(clip.name == "manhole_shot_landing_body")
		{
			PlayRunningAnimation();
		}
	}

	public void PlayRunBackIntoPipeAnimation()
	{
		// No completion handler is attached here, so nothing follows the clip from this
		// controller.
		PlayBodyClip("back_into_pipe_body");
	}

	public void PlayDuckIntoPipeAnimation()
	{
		if(PlayBodyClip("duck_into_pipe_body"))
		{
			bodyAnimator.AnimationCompleted += OnDuckIntoPipeAnimationComplete;
		}
	}

	void OnDuckIntoPipeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnDuckIntoPipeAnimationComplete;
		if(clip.name == "duck_into_pipe_body")
		{
			GetComponent<TwitchMoveToUpperPipeBehavior>().MoveToNextPart();
		}
	}

	public void PlayHoldVenomCaskAnimation()
	{
		// Holding the cask has no follow-up; the throw is started separately by
		// PlayThrowVenomCaskAnimation.
		PlayBodyClip("hold_venom_cask_body");
	}

	public void PlayThrowVenomCaskAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_VENOM_CASK_SOUND);
		if(PlayBodyClip("throw_venom_cask_body"))
		{
			bodyAnimator.AnimationCompleted += OnThrowVenomCaskAnimationComplete;
		}
	}

	void OnThrowVenomCaskAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnThrowVenomCaskAnimationComplete;
		if(clip.name == "throw_venom_cask_body")
		{
			PlayRunningAnimation();
		}
	}

	public void PlayRatTaTatTatAnimation()
	{
		if(PlayBodyClip("rat_ta_tat_tat_body"))
		{
			bodyAnimator.AnimationCompleted += OnRatTaTatTatAnimationComplete;
		}
	}

	void OnRatTaTatTatAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnRatTaTatTatAnimationComplete;
		if(clip.name == "rat_ta_tat_tat_body")
		{
			// The stink cloud stays on the boss while the buff lasts.
			GameObject stink = PrefabManager.instance.ObjectPool("ratTaTatTatEffect").Spawn(myTransform.position);
			// The effect is parented to the boss so it travels with it, and the buff behaviour
			// receives it.
			stink.transform.parent = myTransform;
			GetComponent<TwitchRatTaTatTatBehavior>().FinishBuff(stink);
			PlayRunningAnimation();
		}
	}

	/// <summary>
	/// Fades the boss in or out during the ambush; 1 is fully visible.
	/// </summary>
	public void SetAmbushInvisibility(float alpha)
	{
		// Only alpha changes; the sprite keeps its current tint.
		bodySprite.color = new Color(bodySprite.color.r, bodySprite.color.g, bodySprite.color.b, alpha);
	}

	protected override void SetTossDuration(float duration)
	{
		((TwitchTossedBodyMovementBehavior)tossedMovement).verticalMovementDuration = duration;
	}

	protected override void ResumeMovement()
	{
		// The grabbed poro count is reset before movement is re-enabled, so the boss starts
		// counting grabs again from zero.
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
	}

	protected override void StartDefeatBlink()
	{
		GetComponent<TwitchBlinkAndDestroyBehavior>().enabled = true;
	}
}
