using UnityEngine;

/// <summary>
/// A boss drawn on one body sprite (Twitch, Vel'Koz, Lissandra, Katarina, Veigar, Lulu, Jinx):
/// running, lane jumps, the grab, pull, toss and punch sequence and the defeat, blinking,
/// visibility and pausing are the same for all of them and live here. Each subclass finds its sprite and behaviours in Awake and keeps its
/// own attacks.
/// </summary>
public abstract class SingleSpriteBossAnimationController : BossAnimationController
{
	public bool isPaused;
	public bool isBlinking;

	protected MeshRenderer bodyMesh;
	protected tk2dSprite bodySprite;
	protected tk2dSpriteAnimator bodyAnimator;
	protected BlinkBehavior bodyBlink;
	protected MeshRenderer shadowMesh;

	private float currentBlinkTime;

	protected MonoBehaviour tossedMovement;
	protected MonoBehaviour punchedMovement;
	protected MoveToLaneBehavior moveToLane;

	protected ShadowBehavior shadow;
	protected float originalShadowY;

	/// <summary>
	/// The boss's own manager, read when it is needed.
	/// </summary>
	protected abstract BossAttackManager bossManager { get; }

	protected Transform myTransform;

	/// <summary>
	/// Finds the body sprite and the shadow. The resting shadow height is read from the boss's
	/// prefab (poolName), since this object's shadow may have been moved by an earlier fight.
	/// </summary>
	protected void FindBodyAndShadow(string poolName)
	{
		myTransform = transform;
		bodyMesh = myTransform.Find("sprites/body").GetComponent<MeshRenderer>();
		bodySprite = bodyMesh.GetComponent<tk2dSprite>();
		bodyAnimator = bodyMesh.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = bodyMesh.GetComponent<BlinkBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		Transform prefabShadow = PrefabManager.instance.ObjectPool(poolName).GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = prefabShadow.localPosition.y;

		shadow = GetComponent<ShadowBehavior>();
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;

		shadowMesh = myTransform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();
	}

	protected virtual void OnEnable()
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

	protected void SoftUpdate(GameObject dispatcher)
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
	/// Spawns a missile from the named pool at the boss, moving toward the player.
	/// </summary>
	protected void ShootAtPlayer(string poolName)
	{
		GameObject missile = PrefabManager.instance.ObjectPool(poolName).Spawn(myTransform.position);
		bool playerIsToTheRight = myTransform.position.x < ChampionManager.instance.playerTransform.position.x;
		MissileMovementBehavior movement = missile.GetComponent<MissileMovementBehavior>();
		// Disabling and re-enabling the pooled missile's movement applies the new speed.
		movement.enabled = false;
		movement.speed = Mathf.Abs(movement.speed) * (playerIsToTheRight ? -1 : 1);
		movement.enabled = true;
	}

	/// <summary>
	/// Plays a body clip from its first frame unless it is already playing, and shows the body.
	/// Returns whether the clip was started.
	/// </summary>
	protected bool PlayBodyClip(string clipName)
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
			bossManager.SetNewAction();
			bossManager.isBeingHit = false;
			OnJumpLanded();
		}
	}

	/// <summary>
	/// Called after the landing has picked the next action.
	/// </summary>
	protected virtual void OnJumpLanded()
	{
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
			SetTossDuration(bodyAnimator.CurrentClip.frames.Length * (1 / (float)bodyAnimator.CurrentClip.fps));
			tossedMovement.enabled = true;
		}
	}

	/// <summary>
	/// Sets how long the boss's toss movement lasts.
	/// </summary>
	protected abstract void SetTossDuration(float duration);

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
			if(bossManager.currentHealth <= 0)
			{
				OnLethalPunch();
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
		}
	}

	/// <summary>
	/// Called when a punch leaves the boss without health.
	/// </summary>
	protected virtual void OnLethalPunch()
	{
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
		if(bossManager.currentHealth <= 0)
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

			ResumeMovement();

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;

			ReturnAfterPunch();
		}
	}

	/// <summary>
	/// Sets the boss running toward the player again after a survived punch.
	/// </summary>
	protected abstract void ResumeMovement();

	/// <summary>
	/// After a survived punch the boss is put back in lane 3 and jumps there; the landing picks the
	/// next action.
	/// </summary>
	protected virtual void ReturnAfterPunch()
	{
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

	void OnDefeatedStartAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnDefeatedStartAnimationCompleted;
		if(clip.name == "defeated_body_start")
		{
			bodyAnimator.Play("defeated_body");
			StartDefeatBlink();
		}
	}

	/// <summary>
	/// Starts the boss's blink-and-destroy behaviour once the defeat clip plays.
	/// </summary>
	protected abstract void StartDefeatBlink();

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
