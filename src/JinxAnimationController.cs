using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class JinxAnimationController : SingleSpriteBossAnimationController
{
	private static JinxAnimationController mInstance;
	public static JinxAnimationController instance { get { return mInstance; } }

	protected override BossAttackManager bossManager { get { return JinxBossManager.instance; } }

	// Set when the throwing clip reaches its end; the chomper toss waits for it.
	[HideInInspector]
	public bool hasThrown;
	// Set by a lethal punch; a dying boss throws no more chompers.
	[HideInInspector]
	public bool isDying;

	private JinxMoveTowardsPlayerBehavior movement;

	void Awake()
	{
		mInstance = this;

		tossedMovement = GetComponent<JinxTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<JinxPunchedBodyMovementBehavior>();
		movement = GetComponent<JinxMoveTowardsPlayerBehavior>();
		FindBodyAndShadow("jinx");
	}

	protected override void OnEnable()
	{
		isPaused = false;
		SetColor(Color.white);
		isDying = false;
		PlayRunningAnimation(true);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// The gun is raised while aiming and glows while charging.
	/// </summary>
	public void PlayChargingShotAnimation(bool isCharging)
	{
		PlayBodyClip(isCharging ? "charging_shot_body" : "aiming_shot_body");
	}

	public void PlayShootingAnimation()
	{
		if(PlayBodyClip("shooting_body"))
		{
			bodyAnimator.AnimationCompleted += OnShootingAnimationComplete;
		}
	}

	void OnShootingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnShootingAnimationComplete;
		if(clip.name == "shooting_body")
		{
			PlayChargingShotAnimation(false);
		}
	}

	public void PlayThrowingAnimation()
	{
		hasThrown = false;
		if(PlayBodyClip("throwing_body"))
		{
			bodyAnimator.AnimationCompleted += OnThrowingAnimationComplete;
		}
	}

	void OnThrowingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnThrowingAnimationComplete;
		if(clip.name == "throwing_body")
		{
			// JinxTossChomperBehavior waits for this to send the chompers out.
			hasThrown = true;
			PlayRunningAnimation(false);
		}
	}

	public void PlayWhistleAnimation()
	{
		if(PlayBodyClip("whistle_body"))
		{
			bodyAnimator.AnimationCompleted += OnWhistleAnimationComplete;
		}
	}

	void OnWhistleAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnWhistleAnimationComplete;
		if(clip.name == "whistle_body")
		{
			// The poros come when the whistle ends: JinxSummonPorosBehavior summons on disable.
			GetComponent<JinxSummonPorosBehavior>().enabled = false;
			PlayRunningAnimation(false);
		}
	}

	/// <summary>
	/// Her manager turns no box back on, so she can be grabbed again once she has landed.
	/// </summary>
	protected override void OnJumpLanded()
	{
		GetComponent<JinxCollisionBehavior>().ReenableBox();
	}

	protected override void SetTossDuration(float duration)
	{
		((JinxTossedBodyMovementBehavior)tossedMovement).verticalMovementDuration = duration;
	}

	protected override void ResumeMovement()
	{
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
	}

	protected override void OnLethalPunch()
	{
		isDying = true;
	}

	protected override void StartDefeatBlink()
	{
		GetComponent<JinxBlinkAndDestroyBehavior>().enabled = true;
	}
}
