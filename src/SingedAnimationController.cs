/*
 * Drives the layered sprite rig of the Singed boss: body, legs, two arms and a shield, each with
 * its own tk2d renderer, plus a shadow. Public Play methods switch which layers are visible and
 * start clips; most then chain follow-up clips through AnimationCompleted handlers that
 * unsubscribe themselves, and several chains end by calling PlayRunningAnimation. A per-tick
 * SoftUpdate, registered with SoftPauseScript while the object is enabled, keeps the body's run
 * clip in step with the legs, sets the shield and front-arm heights from the current leg frame,
 * and counts down blinking. The shield's look comes from UpdateShield, which reads the shield
 * behaviour's enabled flag and hit count.
 */
using UnityEngine;

public class SingedAnimationController : BossAnimationController
{
	/// <summary>
	/// Static handle exposed through instance; each Awake overwrites it, so it refers to the most
	/// recently awakened controller.
	/// </summary>
	private static SingedAnimationController mInstance;
	public bool isPaused;
	public bool isBlinking;

	public static SingedAnimationController instance { get { return mInstance; } }

	/// <summary>
	/// Cached transform and per-layer components, all resolved once in Awake from children under
	/// "sprites".
	/// </summary>
	private Transform myTransform;
	
	private Transform bodyTransform;
	private MeshRenderer bodyMesh;
	private tk2dSprite bodySprite;
	private tk2dSpriteAnimator bodyAnimator;
	private BlinkBehavior bodyBlink;
	
	private Transform backArmTransform;
	private MeshRenderer backArmMesh;
	private tk2dSprite backArmSprite;
	private tk2dSpriteAnimator backArmAnimator;

	private Transform frontArmTransform;
	private MeshRenderer frontArmMesh;
	private tk2dSprite frontArmSprite;
	private tk2dSpriteAnimator frontArmAnimator;

	private Transform legsTransform;
	private MeshRenderer legsMesh;
	private tk2dSprite legsSprite;
	private tk2dSpriteAnimator legsAnimator;
	
	private Transform shieldTransform;
	private MeshRenderer shieldMesh;
	private tk2dSprite shieldSprite;
	private SingedShieldCollisionBehavior shield;

	private MeshRenderer shadowMesh;

	/// <summary>
	/// Speed seen on the previous SoftUpdate, starting at 0 so the first tick calls UpdateFPS
	/// unless the speed is also 0.
	/// </summary>
	private float lastGameSpeed;

	/// <summary>
	/// Seconds of blinking left, set by SetBlinkEnabled and reduced in SoftUpdate.
	/// </summary>
	private float currentBlinkTime;

	private SingedTossedBodyMovementBehavior tossedMovement;
	private SingedPunchedBodyMovementBehavior punchedMovement;
	private SingedMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;
	
	private ShadowBehavior shadow;
	private float originalShadowY;

	private Vector3 originalShieldPosition;
	
	/// <summary>
	/// Requires a "sprites" child holding "body", "legs", "back arm", "front arm" and "shield",
	/// plus a "shadow" descendant; a missing name makes Find return null and the next GetComponent
	/// call throws.
	/// </summary>
	void Awake()
	{
		mInstance = this;
		
		myTransform = transform;

		Transform t = myTransform.Find("sprites");
		bodyTransform = t.Find("body");
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		bodySprite = bodyTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;
		bodyBlink = bodyTransform.GetComponent<BlinkBehavior>() as BlinkBehavior;
		
		legsTransform = t.Find("legs");
		legsMesh = legsTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		legsSprite = legsTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		legsAnimator = legsTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;
		
		backArmTransform = t.Find("back arm");
		backArmMesh = backArmTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		backArmSprite = backArmTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		backArmAnimator = backArmTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;

		frontArmTransform = t.Find("front arm");
		frontArmMesh = frontArmTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		frontArmSprite = frontArmTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		frontArmAnimator = frontArmTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;
		
		shieldTransform = t.Find("shield");
		shieldMesh = shieldTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		shieldSprite = shieldTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		shield = shieldTransform.GetComponent<SingedShieldCollisionBehavior>() as SingedShieldCollisionBehavior;

		tossedMovement = GetComponent<SingedTossedBodyMovementBehavior>() as SingedTossedBodyMovementBehavior;
		punchedMovement = GetComponent<SingedPunchedBodyMovementBehavior>() as SingedPunchedBodyMovementBehavior;
		movement = GetComponent<SingedMoveTowardsPlayerBehavior>() as SingedMoveTowardsPlayerBehavior;
		moveToLane = GetComponent<MoveToLaneBehavior>() as MoveToLaneBehavior;
		
		// The shadow's base height is read from the pooled prefab instead of this instance, so it
		// gets the prefab's unmoved local y even if this instance's shadow has been shifted.
		Transform prefabShadow = PrefabManager.instance.ObjectPool("singed").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = prefabShadow.transform.localPosition.y;
		
		shadow= GetComponent<ShadowBehavior>() as ShadowBehavior;
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;

		shadowMesh = transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>() as MeshRenderer;

		// Saved so SoftUpdate can fall back to the shield's starting height and UpdateShield to
		// its starting depth.
		originalShieldPosition = shieldTransform.localPosition;
		lastGameSpeed = 0f;
	}

	/// <summary>
	/// Each enable resets pause state and tint, restarts the run pose and registers SoftUpdate;
	/// OnDisable removes that same handler, so it only runs while the object is active.
	/// </summary>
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

	/// <summary>
	/// Ticks on SoftPauseScript's LateSoftUpdate list; it sets the shield and front-arm heights
	/// each tick, so any other code that moves them on y is overwritten here.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher)
	{
		if(SpeedManager.instance.currentSpeed != lastGameSpeed)
		{
			UpdateFPS();
		}
		
		lastGameSpeed = SpeedManager.instance.currentSpeed;

		// Defaults used when the legs are not running or the frame is not 0 to 8: shield at its
		// original height and front arm at 0.
		float mY = originalShieldPosition.y;
		float fY = 0;

		if(legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
		{
			if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run"))
			{
				// Restarts the body's run clip at the legs' clip time on every tick, keeping both
				// layers on the same frame.
				bodyAnimator.PlayFrom("run_body", legsAnimator.ClipTimeSeconds);
			}

			//move shield sprites to match frame
			switch(legsAnimator.CurrentFrame)
			{
				case 0:
					mY = originalShieldPosition.y;
					break;
				case 1:
					mY = 0.131452f;
					break;
				case 2:
					mY = 0.1562392f;
					break;
				case 3:
					mY = 0.1749588f;
					break;
				case 4:
					mY = 0.1625085f;
					break;
				case 5:
					mY = 0.1437621f;
					break;
				case 6:
					mY = 0.1250011f;
					break;
				case 7:
					mY = 0.1561152f;
					break;
				case 8:
					mY = 0.181264f;
					break;
			}

			// The front-arm offset only applies while the front arm carries a fling, potion or
			// shield-flip clip; otherwise fY stays 0 and the arm sits at its base height.
			if(frontArmAnimator.CurrentClip != null && (frontArmAnimator.CurrentClip.name.Contains("fling") || 
				frontArmAnimator.CurrentClip.name.Contains("insanity_potion") || 
				frontArmAnimator.CurrentClip.name.Contains("flip_shield")))
			{
				switch(legsAnimator.CurrentFrame)
				{
					case 0:
						fY = 0;
						break;
					case 1:
						fY = -0.01250939f;
						break;
					case 2:
						fY = 0.0124878f;
						break;
					case 3:
						fY = 0.03124952f;
						break;
					case 4:
						fY = 0.01874465f;
						break;
					case 5:
						fY = -9.685755e-07f;
						break;
					case 6:
						fY = -0.01874818f;
						break;
					case 7:
						fY = 0.01249675f;
						break;
					case 8:
						fY = 0.03749597f;
						break;
				}
			}
		}

		//keep the shield held in original position relative to the head
		shieldTransform.localPosition = new Vector3(shieldTransform.localPosition.x, mY, shieldTransform.localPosition.z);
		//keep the fling sprite held in original position relative to the head
		frontArmTransform.localPosition = new Vector3(frontArmTransform.localPosition.x, fY, frontArmTransform.localPosition.z);

		// Counts down by frame time; with a 1.5 second blink and 60 frames a second the blink ends
		// after about 90 ticks. A blink started with time 0 stops on the next tick.
		if(isBlinking)
		{
			currentBlinkTime -= Time.deltaTime;
			if(currentBlinkTime <= 0f)
			{
				SetBlinkEnabled(false);
			}
		}
	}

	protected override void UpdateFPS(float desiredFPS = 20f)
	{
	}

	/// <summary>
	/// Rebuilds the run pose only if the front arm is hidden, has no clip, or plays a clip without
	/// "run" in its name; in every case it still calls UpdateFPS.
	/// </summary>
	public void PlayRunningAnimation()
	{
		if(!frontArmMesh.enabled || frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("run")))
		{
			// Keeps the stride phase: if the legs are 0.35 s into a run clip, all four layers
			// restart at 0.35 s; from any other leg clip they start at 0.
			float time = legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run") ? legsAnimator.ClipTimeSeconds : 0f;
			bodyMesh.enabled = true;
			legsMesh.enabled = true;
			backArmMesh.enabled = true;
			// The front arm is shown only when the shield behaviour is disabled or the shield mesh
			// is hidden; UpdateShield below can still show it when no hits are left.
			frontArmMesh.enabled = !shield.enabled || !shieldMesh.enabled;
			
			bodyAnimator.PlayFrom("run_body", time);
			legsAnimator.PlayFrom("run_legs", time);
			frontArmAnimator.PlayFrom("run_front_arm", time);
			backArmAnimator.PlayFrom("run_back_arm", time);
			
			isJumping = false;
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			
			UpdateShield();
		}
		
		UpdateFPS();
	}
	
	/// <summary>
	/// Shows only legs and front arm, because the front-arm clip "fling_pickup_body" carries the
	/// body. The name guard keeps a repeated call during that clip from adding a second completion
	/// handler.
	/// </summary>
	public void PlayFlingPickUpAnimation()
	{
		if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("fling_pickup")))
		{
			bodyMesh.enabled = false;
			legsMesh.enabled = true;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = true;
			
			frontArmAnimator.PlayFrom("fling_pickup_body", 0f);
			frontArmAnimator.AnimationCompleted += OnFlingPickupAnimationCompleted;
			
			isJumping = false;
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			
			UpdateShield();
		}
		
		UpdateFPS();
	}

	/// <summary>
	/// Removed on the first completion event whatever clip finished, and acts only if that clip was
	/// the pickup; every other completion handler here follows the same pattern.
	/// </summary>
	void OnFlingPickupAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		frontArmAnimator.AnimationCompleted -= OnFlingPickupAnimationCompleted;
		if(clip.name.Contains("fling_pickup"))
		{
			bodyMesh.enabled = true;
			legsMesh.enabled = true;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = true;
			
			bodyAnimator.PlayFrom("run_body", legsAnimator.ClipTimeSeconds);
			frontArmAnimator.PlayFrom("fling_hold_arms", 0f);

			// Expects a "poro(Clone)" child already parented under the front arm; it is pinned to
			// a fixed local offset, its run framerate behaviour is switched off and it plays the
			// "{color}_fling_hold" clip for its color. No completion handler is added, so the hold
			// lasts until another Play call.
			Transform poro = frontArmTransform.Find("poro(Clone)");
			poro.localPosition = new Vector3(0.1437492f, 0.2000053f, -0.00001f);

			PoroRunFramerateBehavior behavior = poro.GetComponent<PoroRunFramerateBehavior>() as PoroRunFramerateBehavior;
			behavior.enabled = false;
			
			poro.GetComponent<tk2dSpriteAnimator>().Play(string.Format("{0}_fling_hold", behavior.color));
		}
	}

	/// <summary>
	/// Same layer setup as the pickup, but the completed "fling_body" clip leads straight back to
	/// the running pose.
	/// </summary>
	public void PlayFlingAnimation()
	{
		if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("fling_body")))
		{
			bodyMesh.enabled = false;
			legsMesh.enabled = true;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = true;
			
			frontArmAnimator.PlayFrom("fling_body", 0f);
			frontArmAnimator.AnimationCompleted += OnFlingAnimationCompleted;
			
			isJumping = false;
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			
			UpdateShield();
		}
		
		UpdateFPS();
	}
	
	void OnFlingAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		frontArmAnimator.AnimationCompleted -= OnFlingAnimationCompleted;
		if(clip.name.Contains("fling_body"))
		{
			PlayRunningAnimation();
		}
	}
	
	/// <summary>
	/// First step of a three-clip chain: potion clip, then shield flip, then running.
	/// </summary>
	public void PlayInsanityPotionAnimation()
	{
		if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("insanity_potion_body")))
		{
			bodyMesh.enabled = false;
			legsMesh.enabled = true;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = true;
			
			frontArmAnimator.PlayFrom("insanity_potion_body", 0f);
			frontArmAnimator.AnimationCompleted += OnInsanityPotionAnimationCompleted;
			
			isJumping = false;
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			
			UpdateShield();
		}
		
		UpdateFPS();
	}

	void OnInsanityPotionAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		frontArmAnimator.AnimationCompleted -= OnInsanityPotionAnimationCompleted;
		if(clip.name.Contains("insanity_potion_body"))
		{
			// The shield is hidden and its behaviour disabled for the length of the flip clip.
			shieldMesh.enabled = false;
			shield.enabled = false;
			
			frontArmAnimator.PlayFrom("flip_shield_body", 0f);
			frontArmAnimator.AnimationCompleted += OnShieldFlipAnimationComplete;
		}
	}

	void OnShieldFlipAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		frontArmAnimator.AnimationCompleted -= OnShieldFlipAnimationComplete;
		if(clip.name.Contains("flip_shield_body"))
		{
			// The order matters: with the behaviour on but the mesh still hidden,
			// PlayRunningAnimation shows the front arm, UpdateShield shows the shield again, and
			// the next line then hides the front arm.
			shield.enabled = true;
			PlayRunningAnimation();
			frontArmMesh.enabled = false;
		}
	}
	
	/// <summary>
	/// Shows only the body and starts a prep, main, end chain of clips. Every clip name in the
	/// chain gets "_no_shield" when shield.enabled is true and no suffix when it is false; grabbed,
	/// pulled, tossed and punched use the same rule.
	/// </summary>
	public override void PlayJumpingAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump")))
		{
			bodyMesh.enabled = true;
			legsMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			shieldMesh.enabled = false;
			
			string anim = string.Format("jump_body_prep{0}", !shield.enabled ? string.Empty : "_no_shield");
			bodyAnimator.PlayFromFrame(anim, 0); //play frame 0 transform reset
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	/// <summary>
	/// isJumping is true only while the main jump clip plays, between the end of prep and the end
	/// of the main clip.
	/// </summary>
	void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
		if(clip.name.Contains("jump_body_prep"))
		{
			string anim = string.Format("jump_body{0}", !shield.enabled ? string.Empty : "_no_shield");
			bodyAnimator.Play(anim);
			bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;
			isJumping = true;
		}
	}

	void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
		if(clip.name.Contains("jump_body"))
		{
			string anim = string.Format("jump_body_end{0}", !shield.enabled ? string.Empty : "_no_shield");
			bodyAnimator.Play(anim);
			bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
			isJumping = false;
		}
	}

	/// <summary>
	/// After the landing clip the boss runs again, the boss manager picks its next action and the
	/// hit flag is cleared.
	/// </summary>
	void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
		if(clip.name.Contains("jump_body_end"))
		{
			PlayRunningAnimation();
			SingedBossManager.instance.SetNewAction();
			SingedBossManager.instance.isBeingHit = false;
		}
	}
	
	/// <summary>
	/// Single clip with no completion handler; the body stays in this pose until another Play call
	/// replaces it. PlayPulledAnimation works the same way.
	/// </summary>
	public override void PlayGrabbedAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed")))
		{
			bodyMesh.enabled = true;
			legsMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			shieldMesh.enabled = false;
			
			string anim = string.Format("grabbed_body{0}", !shield.enabled ? string.Empty : "_no_shield");
			bodyAnimator.Play(anim);

			isJumping = false;
		}
		
		UpdateFPS();
	}
	
	public override void PlayPulledAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled")))
		{
			bodyMesh.enabled = true;
			legsMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			shieldMesh.enabled = false;
			
			string anim = string.Format("pulled_body{0}", !shield.enabled ? string.Empty : "_no_shield");
			bodyAnimator.Play(anim);
			
			isJumping = false;
		}
		
		UpdateFPS();
	}

	public override void PlayTossedAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed")))
		{
			bodyMesh.enabled = true;
			legsMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			shieldMesh.enabled = false;

			string anim = string.Format("tossed_body{0}", !shield.enabled ? string.Empty : "_no_shield");
			bodyAnimator.Play(anim);

			isJumping = false;

			// Vertical toss time equals clip length: frame count times seconds per frame, so 12
			// frames at 24 fps gives 0.5 s. CurrentClip is read right after Play, so it is the
			// tossed clip.
			tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1/(float)bodyAnimator.CurrentClip.fps);
			tossedMovement.enabled = true;
		}
		
		UpdateFPS();
	}
	
	/// <summary>
	/// Leaves layer visibility as it is and stops any toss movement before the punch chain starts.
	/// </summary>
	public override void PlayPunchedAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched")))
		{
			string anim = string.Format("punched_body{0}", !shield.enabled ? string.Empty : "_no_shield");
			bodyAnimator.Play(anim);
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
			
			isJumping = false;

			if(tossedMovement != null)
			{
				tossedMovement.enabled = false;
			}

			bool isDead = SingedBossManager.instance.currentHealth <= 0;
			if(isDead)
			{
				// On a killing punch, time runs at a fifth of the game's scale, so 1.0 becomes
				// 0.2, until the end handler restores it.
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
		}
		
		UpdateFPS();
	}
	
	void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
		if(clip.name.Contains("punched_body"))
		{
			string anim = string.Format("punched_body_end{0}", !shield.enabled ? string.Empty : "_no_shield");
			bodyAnimator.Play(anim);
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;

			if(punchedMovement != null)
			{
				punchedMovement.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Health is checked again here, so the outcome follows health at the end of the punch, not at
	/// its start.
	/// </summary>
	void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
		bool isDead = SingedBossManager.instance.currentHealth <= 0;

		if(isDead)
		{
			bodyAnimator.Play("defeated_body_start");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndBounceAnimationCompleted;
			// Defeat path: plays the defeat intro, enables PowerupManager and restores normal time
			// scale.
			PowerupManager.instance.enabled = true;
			Time.timeScale = GameManager.instance.gameTimeScale;
		}
		else
		{
			if(punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}

			// Survive path: stops punch movement, resets grab count, resumes chasing, restores
			// shadow tracking and sends the boss back toward lane 3 through MoveToLaneBehavior.
			movement.ResetNumPorosGrabbed();
			movement.enabled = true;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;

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

	void OnPunchedBodyEndBounceAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;
		// Exact name match, unlike the other handlers' Contains checks; then the looping defeat
		// clip plays and SingedBlinkAndDestroyBehavior is enabled.
		if(clip.name == "defeated_body_start")
		{
			bodyAnimator.Play("defeated_body");
			GetComponent<SingedBlinkAndDestroyBehavior>().enabled = true;
		}
	}
	
	/// <summary>
	/// Sets the shield sprite and depth only; its height is set by SoftUpdate.
	/// </summary>
	public void UpdateShield()
	{
		float desiredZ = originalShieldPosition.z;
		
		if(!shield.enabled)
		{
			shieldSprite.SetSprite("singed-run-shield-back");
			shieldMesh.enabled = true;
		}
		else
		{			
			shieldMesh.enabled = true;
			int frameNum = 4;
			
			// Hit count picks the sprite: 3 gives "singed-run-shield-hold-01", 2 gives "-03", 1
			// and any value without a case give "-04". At 0 the shield mesh is hidden and the
			// front arm shown, though sprite "-04" is still assigned.
			switch(shield.numHitsLeft)
			{
			case 3:
				frameNum = 1;
				break;
			case 2:
				frameNum = 3;
				break;
			case 1:
				frameNum = 4;
				break;
			case 0:
				shieldMesh.enabled = false;
				frontArmMesh.enabled = true;
				break;
			}
			
			shieldSprite.SetSprite(string.Format("singed-run-shield-hold-0{0}", frameNum));
			desiredZ = -0.000027f;
		}
		
		shieldTransform.localPosition = new Vector3(shieldTransform.localPosition.x, shieldTransform.localPosition.y, desiredZ);
	}

	/// <summary>
	/// Tints the five sprite layers; the shadow keeps its own color.
	/// </summary>
	protected override void SetColor(Color color)
	{
		bodySprite.color = color;
		legsSprite.color = color;
		backArmSprite.color = color;
		frontArmSprite.color = color;
		shieldSprite.color = color;
	}

	/// <summary>
	/// The duration is stored only when blinking starts; turning blinking off leaves the old
	/// countdown value in place.
	/// </summary>
	public override void SetBlinkEnabled(bool enabled, float time = 0f)
	{
		bodyBlink.enabled = enabled;
		isBlinking = enabled;
		if(isBlinking)
		{
			currentBlinkTime = time;
		}
	}

	/// <summary>
	/// Toggles all renderers, shadow included, without stopping any animator, so clips and
	/// completion chains keep running while hidden.
	/// </summary>
	public override void SetVisible(bool visible)
	{
		bodyMesh.enabled = visible;
		legsMesh.enabled = visible;
		backArmMesh.enabled = visible;
		frontArmMesh.enabled = visible;
		shieldMesh.enabled = visible;
		shadowMesh.enabled = visible;
	}

	#region implemented abstract members of DynamicAnimationController
	
	/// <summary>
	/// Pauses the four animated layers; the shield has no animator because its sprite is set
	/// directly by UpdateShield.
	/// </summary>
	public override void PauseAllAnimations ()
	{
		bodyAnimator.Pause();
		legsAnimator.Pause();
		backArmAnimator.Pause();
		frontArmAnimator.Pause();
		isPaused = true;
	}
	
	public override void ResumeAllAnimations ()
	{
		bodyAnimator.Resume();
		legsAnimator.Resume();
		backArmAnimator.Resume();
		frontArmAnimator.Resume();
		isPaused = false;
	}
	
	#endregion
}
