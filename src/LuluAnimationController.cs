using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class LuluAnimationController : BossAnimationController
{
	private static LuluAnimationController mInstance;
	public static LuluAnimationController instance { get { return mInstance; } }

	public bool isPaused;
	public bool isBlinking;
	public float timeForPixToReturn;

	private Transform pixTransform;
	private MoveToObjectAndAttachAsChildBehavior pixMovement;
	private Vector3 pixPositionOnLulu;

	private Transform myTransform;
	private MeshRenderer bodyMesh;
	private tk2dSprite bodySprite;
	private tk2dSpriteAnimator bodyAnimator;
	private BlinkBehavior bodyBlink;
	private MeshRenderer shadowMesh;

	private float currentBlinkTime;

	private LuluTossedBodyMovementBehavior tossedMovement;
	private LuluPunchedBodyMovementBehavior punchedMovement;
	private LuluMoveTowardsPlayerBehavior movement;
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

		tossedMovement = GetComponent<LuluTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<LuluPunchedBodyMovementBehavior>();
		movement = GetComponent<LuluMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		// The resting shadow height is read from the prefab, since this object's shadow may have
		// been moved by an earlier fight.
		Transform prefabShadow = PrefabManager.instance.ObjectPool("lulu").GetPrefab().transform.FindChildRecursive("shadow");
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
		PlayRunningAnimation();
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

	public void PlayRunningAnimation()
	{
		// The run clip is restarted only when it is not already playing, so calling this every
		// frame never resets the cycle.
		if(bodyAnimator.CurrentClip == null || bodyAnimator.CurrentClip.name != "run_body")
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

	public void PlayChargeWhimsyAnimation(bool shouldFireWhimsy)
	{
		// Whimsy and the plain stun shot have their own charge clips.
		PlayBodyClip(shouldFireWhimsy ? "charge_whimsy_body" : "charge_shot_body");
	}

	public void PlayFireWhimsyAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.LULU_CAST_WHIMSY_SOUND);
		PlayBodyClip("fire_whimsy_body");
	}

	public void PlayTurnBackToRightAnimation()
	{
		if(PlayBodyClip("turn_back_to_right_body"))
		{
			bodyAnimator.AnimationCompleted += OnTurnBackToRightAnimationComplete;
		}
	}

	void OnTurnBackToRightAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnTurnBackToRightAnimationComplete;
		if(clip.name == "turn_back_to_right_body")
		{
			PlayRunningAnimation();
		}
	}

	/// <summary>
	/// Caches Pix once it has been spawned onto the boss, and where it sits on her.
	/// </summary>
	public void SetPixInfo()
	{
		pixTransform = myTransform.Find("pix(Clone)");
		pixMovement = pixTransform.GetComponent<MoveToObjectAndAttachAsChildBehavior>();
		pixPositionOnLulu = pixTransform.localPosition;
	}

	/// <summary>
	/// Sends Pix back from the player to its seat on the boss.
	/// </summary>
	public void MovePixToLulu()
	{
		if(pixTransform != null && pixTransform.parent != myTransform)
		{
			pixTransform.GetComponent<RotateAroundTargetBehavior>().enabled = false;
			pixMovement.target = myTransform;
			pixMovement.localPositionOnArrival = pixPositionOnLulu;
			pixMovement.timeToArrive = timeForPixToReturn;
			pixMovement.enabled = true;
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
			PlayRunningAnimation();
			// The next action is picked and isBeingHit cleared only after the landing, so a jump is
			// never cut short by a new action.
			LuluBossManager.instance.SetNewAction();
			LuluBossManager.instance.isBeingHit = false;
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
			if(LuluBossManager.instance.currentHealth <= 0)
			{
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
		if(LuluBossManager.instance.currentHealth <= 0)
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

			// Lulu keeps to her track, so she runs on and is ready for her next action at once.
			PlayRunningAnimation();
			LuluBossManager.instance.SetNewAction();
			LuluBossManager.instance.isBeingHit = false;
		}
	}

	void OnDefeatedStartAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnDefeatedStartAnimationCompleted;
		if(clip.name == "defeated_body_start")
		{
			bodyAnimator.Play("defeated_body");
			GetComponent<LuluBlinkAndDestroyBehavior>().enabled = true;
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
