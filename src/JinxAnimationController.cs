using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class JinxAnimationController : BossAnimationController
{
	private static JinxAnimationController mInstance;
	public static JinxAnimationController instance { get { return mInstance; } }

	public bool isPaused;
	public bool isBlinking;
	// Set when the throwing clip reaches its end; the chomper toss waits for it.
	[HideInInspector]
	public bool hasThrown;
	// Set by a lethal punch; a dying boss throws no more chompers.
	[HideInInspector]
	public bool isDying;

	private Transform myTransform;
	private MeshRenderer bodyMesh;
	private tk2dSprite bodySprite;
	private tk2dSpriteAnimator bodyAnimator;
	private BlinkBehavior bodyBlink;
	private MeshRenderer shadowMesh;

	private float currentBlinkTime;

	private JinxTossedBodyMovementBehavior tossedMovement;
	private JinxPunchedBodyMovementBehavior punchedMovement;
	private JinxMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;

	private ShadowBehavior shadow;
	private float originalShadowY;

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

	private void SoftUpdate(GameObject dispatcher)
	{
		// Blinking runs for the time given to SetBlinkEnabled.
		if(isBlinking)
		{
			currentBlinkTime -= Time.deltaTime;
			if(currentBlinkTime <= 0f)
			{
				SetBlinkEnabled(false);
			}
		}
	}

	/// <summary>
	/// Plays a body clip from its first frame unless it is already playing, and shows the body.
	/// Returns whether the clip was started.
	/// </summary>
	private bool PlayBodyClip(string clipName)
	{
		if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name == clipName)
		{
			return false;
		}
		bodyMesh.enabled = true;
		bodyAnimator.PlayFromFrame(clipName, 0);
		isJumping = false;
		return true;
	}

	public void PlayRunningAnimation(bool overrideCheck = false)
	{
		// The run clip is restarted only when it is not already playing, so calling this every
		// frame never resets the cycle.
		if(overrideCheck || bodyAnimator.CurrentClip == null || bodyAnimator.CurrentClip.name != "run_body")
		{
			bodyMesh.enabled = true;
			bodyAnimator.Play("run_body");
			isJumping = false;
			if(punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
		}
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

	public override void PlayJumpingAnimation()
	{
		if(bodyAnimator.CurrentClip == null || !bodyAnimator.CurrentClip.name.Contains("jump"))
		{
			PlayBodyClip("jump_body_prep");
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;
		}
	}

	void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
		if(clip.name == "jump_body_prep")
		{
			bodyAnimator.Play("jump_body");
			bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;
			// isJumping is true only for the main jump clip, not during prep or landing.
			isJumping = true;
		}
	}

	void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
		if(clip.name == "jump_body")
		{
			bodyAnimator.Play("jump_body_end");
			bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
			isJumping = false;
		}
	}

	void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
		if(clip.name == "jump_body_end")
		{
			PlayRunningAnimation(false);
			// The next action is picked and isBeingHit cleared only after the landing, so a jump is
			// never cut short by a new action.
			JinxBossManager.instance.SetNewAction();
			JinxBossManager.instance.isBeingHit = false;
			// Her manager turns no box back on, so she can be grabbed again once she has landed.
			GetComponent<JinxCollisionBehavior>().ReenableBox();
		}
	}

	public override void PlayGrabbedAnimation()
	{
		PlayBodyClip("grabbed_body");
	}

	public override void PlayPulledAnimation()
	{
		PlayBodyClip("pulled_body");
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

	protected override void SetColor(Color color)
	{
		bodySprite.color = color;
	}

	public override void SetBlinkEnabled(bool enabled, float time = 0f)
	{
		bodyBlink.enabled = enabled;
		isBlinking = enabled;
		if(isBlinking)
		{
			currentBlinkTime = time;
		}
	}

	public override void SetVisible(bool visible)
	{
		bodyMesh.enabled = visible;
		// The shadow is toggled with the sprite so a hidden boss leaves no shadow behind.
		shadowMesh.enabled = visible;
	}

	public override void PauseAllAnimations()
	{
		bodyAnimator.Pause();
		isPaused = true;
	}

	public override void ResumeAllAnimations()
	{
		bodyAnimator.Resume();
		isPaused = false;
	}
}
