using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class LuluAnimationController : SingleSpriteBossAnimationController
{
	private static LuluAnimationController mInstance;
	public static LuluAnimationController instance { get { return mInstance; } }

	protected override BossAttackManager bossManager { get { return LuluBossManager.instance; } }

	public float timeForPixToReturn;

	private Transform pixTransform;
	private MoveToObjectAndAttachAsChildBehavior pixMovement;
	private Vector3 pixPositionOnLulu;

	private Transform myTransform;

	private LuluTossedBodyMovementBehavior tossedMovement;
	private LuluMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;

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
}
