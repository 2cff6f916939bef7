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

	private Transform myTransform;

	private JinxTossedBodyMovementBehavior tossedMovement;
	private JinxMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;

	void Awake()
	{
		mInstance = this;

		myTransform = transform;
		bodyMesh = myTransform.Find("sprites/body").GetComponent<MeshRenderer>();
		bodySprite = bodyMesh.GetComponent<tk2dSprite>();
		bodyAnimator = bodyMesh.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = bodyMesh.GetComponent<BlinkBehavior>();

		tossedMovement = GetComponent<JinxTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<JinxPunchedBodyMovementBehavior>();
		movement = GetComponent<JinxMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		// The resting shadow height is read from the prefab, since this object's shadow may have
		// been moved by an earlier fight.
		Transform prefabShadow = PrefabManager.instance.ObjectPool("jinx").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = prefabShadow.localPosition.y;

		shadow = GetComponent<ShadowBehavior>();
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;

		shadowMesh = myTransform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();
	}

	void OnEnable()
	{
		isPaused = false;
		SetColor(Color.white);
		isDying = false;
		PlayRunningAnimation(true);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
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

	public override void PlayTossedAnimation()
	{
		if(PlayBodyClip("tossed_body") && tossedMovement != null)
		{
			// The toss movement lasts exactly the clip length, e.g. 10 frames at 20 fps gives 0.5 s.
			tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1 / (float)bodyAnimator.CurrentClip.fps);
			tossedMovement.enabled = true;
		}
	}

	public override void PlayPunchedAnimation()
	{
		if(bodyAnimator.CurrentClip == null || !bodyAnimator.CurrentClip.name.Contains("punched"))
		{
			PlayBodyClip("punched_body");
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
			if(tossedMovement != null)
			{
				tossedMovement.enabled = false;
			}

			// A lethal punch slows the game to a fifth of its time scale until the punched end
			// clip finishes.
			if(JinxBossManager.instance.currentHealth <= 0)
			{
				isDying = true;
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
		}
	}

	void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
		if(clip.name == "punched_body")
		{
			bodyAnimator.Play("punched_body_end");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;
			if(punchedMovement != null)
			{
				punchedMovement.enabled = true;
			}
		}
	}

	void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
		if(JinxBossManager.instance.currentHealth <= 0)
		{
			bodyAnimator.Play("defeated_body_start");
			bodyAnimator.AnimationCompleted += OnDefeatedStartAnimationCompleted;
			PowerupManager.instance.enabled = true;
			Time.timeScale = GameManager.instance.gameTimeScale;
		}
		else
		{
			if(punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}

			movement.ResetNumPorosGrabbed();
			movement.enabled = true;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;

			// After a survived punch the boss is put back in lane 3 and jumps there; the landing
			// picks the next action.
			moveToLane.forceMovement = true;
			moveToLane.ClearEventListener();
			moveToLane.overrideJump = false;
			moveToLane.overrideInitialPlacement = true;
			moveToLane.currentLane = 3;
			moveToLane.overrideAdjustZ = false;

			if(!moveToLane.enabled)
			{
				moveToLane.enabled = true;
			}
		}
	}

	void OnDefeatedStartAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnDefeatedStartAnimationCompleted;
		if(clip.name == "defeated_body_start")
		{
			bodyAnimator.Play("defeated_body");
			GetComponent<JinxBlinkAndDestroyBehavior>().enabled = true;
		}
	}
}
