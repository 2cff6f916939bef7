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

	private Transform myTransform;

	private VeigarTossedBodyMovementBehavior tossedMovement;
	private VeigarMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;

	void Awake()
	{
		mInstance = this;

		myTransform = transform;
		bodyMesh = myTransform.Find("sprites/body").GetComponent<MeshRenderer>();
		bodySprite = bodyMesh.GetComponent<tk2dSprite>();
		bodyAnimator = bodyMesh.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = bodyMesh.GetComponent<BlinkBehavior>();

		tossedMovement = GetComponent<VeigarTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<VeigarPunchedBodyMovementBehavior>();
		movement = GetComponent<VeigarMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		// The resting shadow height is read from the prefab, since this object's shadow may have
		// been moved by an earlier fight.
		Transform prefabShadow = PrefabManager.instance.ObjectPool("veigar").GetPrefab().transform.FindChildRecursive("shadow");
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

	public void PlayChargePrimordialBurstAnimation()
	{
		PlayBodyClip("charge_primordial_burst_body");
	}

	public void PlayFirePrimordialBurstAnimation()
	{
		if(PlayBodyClip("fire_primordial_burst_body"))
		{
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
			if(VeigarBossManager.instance.currentHealth <= 0)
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
		if(VeigarBossManager.instance.currentHealth <= 0)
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
			GetComponent<VeigarBlinkAndDestroyBehavior>().enabled = true;
		}
	}
}
