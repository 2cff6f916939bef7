/*
 * Drives a boss built from layered tk2d sprites: a body, a head, two arms and a charge effect,
 * each with its own animator. Public Play methods start clips on these parts, show or hide their
 * meshes, and chain follow-up clips through self-removing AnimationCompleted handlers. A
 * LateSoftUpdate handler, registered in OnEnable, repositions the head and arms every tick from
 * per-frame offset tables, fires a pending Tibbers summon and counts down blinking. Most Play
 * methods also forward a matching "small" clip to TibbersAnimationController while Tibbers is
 * parented to this object and not grown. Awake must run first, because every other member uses the
 * components it caches.
 */
using UnityEngine;

public class AnnieAnimationController : BossAnimationController {
	/// <summary>
	/// Assigned in Awake, so the last instance to wake is the one returned. Nothing here clears it
	/// on disable or destroy.
	/// </summary>
	private static AnnieAnimationController mInstance;

	/// <summary>
	/// Set by PauseAllAnimations, cleared by ResumeAllAnimations and OnEnable; nothing in this
	/// class reads it.
	/// </summary>
	public bool isPaused = false;
	/// <summary>
	/// True while a timed blink runs; SoftUpdate counts currentBlinkTime down and calls
	/// SetBlinkEnabled(false) once it reaches zero.
	/// </summary>
	public bool isBlinking = false;
	Transform myTransform;
	Transform playerTransform;
	Transform head;
	/// <summary>
	/// OnDisable puts this back at originalBackArmPosition, undoing the per-tick offsets SoftUpdate
	/// writes.
	/// </summary>
	public Transform backArm;
	Transform frontArm;

	/// <summary>
	/// Cached in OnEnable. Comparing its parent to this transform decides whether small Tibbers
	/// should mirror each clip played here.
	/// </summary>
	Transform tibbers;

	MeshRenderer bodyMesh;
	MeshRenderer headMesh;
	MeshRenderer backArmMesh;
	MeshRenderer frontArmMesh;
	MeshRenderer disintegrateChargeMesh;
	MeshRenderer shadowMesh;

	tk2dSprite bodySprite;
	tk2dSprite headSprite;
	tk2dSprite backArmSprite;
	tk2dSprite frontArmSprite;
	tk2dSprite disintegrateChargeSprite;

	public tk2dSpriteAnimator bodyAnimator;
	tk2dSpriteAnimator headAnimator;
	public tk2dSpriteAnimator backArmAnimator;
	tk2dSpriteAnimator frontArmAnimator;
	tk2dSpriteAnimator disintegrateChargeAnimator;

    BlinkBehavior bodyBlink;
    BlinkBehavior headBlink;
    BlinkBehavior backArmBlink;
    BlinkBehavior frontArmBlink;
    BlinkBehavior disintegrateChargeBlink;

	/// <summary>
	/// Starts at 0, so the first SoftUpdate sees a change unless the current speed is also 0.
	/// </summary>
	float lastGameSpeed = 0f;
    /// <summary>
    /// Seconds left in the current blink, reduced by the scaled Time.deltaTime each SoftUpdate.
    /// </summary>
    float currentBlinkTime;

	/// <summary>
	/// Captured in Awake, before SoftUpdate has moved the arm.
	/// </summary>
	Vector3 originalBackArmPosition;

    AnnieTossedBodyMovementBehavior tossedMovement;
    AnniePunchedBodyMovementBehavior punchedMovement;
    AnnieMoveTowardsPlayerBehavior movement;
    MoveToLaneBehavior moveToLane;

    ShadowBehavior shadow;
    /// <summary>
    /// Read from the pooled prefab rather than from this instance, so it keeps the prefab's value
    /// even after this instance's shadow has moved.
    /// </summary>
    float originalShadowY;

    /// <summary>
    /// A summon request: PlaySummoningTibbersAnimation sets this and tibbersRelativeX, and
    /// SoftUpdate consumes both at the back arm's frame 1.
    /// </summary>
    bool isSummoningTibbers = false;
    float tibbersRelativeX = 0f;

	public static AnnieAnimationController instance {
		get {
			return mInstance;
		}
	}

	/// <summary>
	/// Looks up child parts under "sprites" by name. A renamed or missing child makes FindChild
	/// return null, and the following GetComponent calls then throw here.
	/// </summary>
	void Awake () {
		mInstance = this;
		this.myTransform = transform;
		// ChampionManager must already exist; the player transform is read only once, here, and
		// later used by PlayChargeDisintegrateAnimation to face the player.
		this.playerTransform = ChampionManager.instance.playerTransform;
		Transform spritesTransform = myTransform.FindChild("sprites");

		Transform bodyTransform = spritesTransform.FindChild("body");
		this.bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		this.bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		this.bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
        this.bodyBlink = bodyTransform.GetComponent<BlinkBehavior>();

		this.head = spritesTransform.FindChild("head");
		this.headMesh = head.GetComponent<MeshRenderer>();
		this.headSprite = head.GetComponent<tk2dSprite>();
		this.headAnimator = head.GetComponent<tk2dSpriteAnimator>();
        this.headBlink = head.GetComponent<BlinkBehavior>();

        this.backArm = spritesTransform.FindChild("back arm");
        this.backArmMesh = backArm.GetComponent<MeshRenderer>();
        this.backArmSprite = backArm.GetComponent<tk2dSprite>();
        this.backArmAnimator = backArm.GetComponent<tk2dSpriteAnimator>();
        this.backArmBlink = backArm.GetComponent<BlinkBehavior>();

        this.frontArm = spritesTransform.FindChild("front arm");
        this.frontArmMesh = frontArm.GetComponent<MeshRenderer>();
        this.frontArmSprite = frontArm.GetComponent<tk2dSprite>();
        this.frontArmAnimator = frontArm.GetComponent<tk2dSpriteAnimator>();
        this.frontArmBlink = frontArm.GetComponent<BlinkBehavior>();

        // The charge effect sits under the front arm, so it follows the arm's per-frame offsets
        // and its x flip.
        Transform disintegrateChargeTransform = frontArm.FindChild("disintegrate charge");
        this.disintegrateChargeMesh = disintegrateChargeTransform.GetComponent<MeshRenderer>();
        this.disintegrateChargeSprite = frontArm.GetComponent<tk2dSprite>();
        this.disintegrateChargeAnimator = disintegrateChargeTransform.GetComponent<tk2dSpriteAnimator>();
        this.disintegrateChargeBlink = frontArm.GetComponent<BlinkBehavior>();

        this.tossedMovement = GetComponent<AnnieTossedBodyMovementBehavior>();
        this.punchedMovement = GetComponent<AnniePunchedBodyMovementBehavior>();
        this.movement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
        this.moveToLane = GetComponent<MoveToLaneBehavior>();

        // Finds the shadow's resting height on the pool's prefab, then configures this instance's
        // ShadowBehavior. OnPunchedBodyEndAnimationComplete reapplies the same four settings.
        Transform shadowTransform = PrefabManager.instance.ObjectPool("annie").GetPrefab().transform.FindChildRecursive("shadow");
        this.originalShadowY = shadowTransform.transform.localPosition.y;
        this.shadow = GetComponent<ShadowBehavior>();
        shadow.followParent = true;
        shadow.followBlitz = false;
        shadow.baseY = originalShadowY;
        shadow.enabled = true;
        // Used only by SetVisible, which hides the shadow together with the body parts.
        this.shadowMesh = this.transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();

		this.originalBackArmPosition = backArm.localPosition;

		this.lastGameSpeed = 0f;
	}

    /// <summary>
    /// Runs on every enable, including reuse from a pool. It resets the tint to white, restarts the
    /// run clips and registers SoftUpdate. TibbersAnimationController.instance must already exist,
    /// because it is read here and by SetColor.
    /// </summary>
    void OnEnable() {
		isPaused = false;
		tibbers = TibbersAnimationController.instance.transform;

		SetColor(Color.white);

		PlayRunningAnimation(true, false);
		// OnDisable removes this handler, so SoftUpdate runs only while the object is enabled.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));

		if (backArm != null) {
			backArm.localPosition = originalBackArmPosition;
		}
    }

    /// <summary>
    /// Rebuilds the head and arm local positions from scratch every tick, so any offset set on them
    /// elsewhere lasts only until the next tick.
    /// </summary>
    void SoftUpdate(GameObject dispatcher) {
   		if(SpeedManager.instance.currentSpeed != lastGameSpeed)
			UpdateFPS(20f);
		lastGameSpeed = SpeedManager.instance.currentSpeed;


		// Fallbacks used when no table row applies, for example during crash or charge clips, or
		// on a frame above 10: head at (0, 0.1), arms at (0, 0) before the front arm's constant
		// nudge.
		float headX = 0f;
		float headY = 0.1f;

		float backArmX = 0f;
		float backArmY = 0f;

		float frontArmX = 0f;
		float frontArmY = 0f;

		// Arm offsets follow the body frame. "jump_body" also matches "jump_body_prep" and
		// "jump_body_end", so those clips use this table too.
		if(bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("jump_body")) {
			switch(bodyAnimator.CurrentFrame) {
				case 0:
					backArmX = 0.02817148f;
					backArmY = 0.1155659f;
					frontArmX = -0.04685545f;
					frontArmY = 0.1154807f;
					break;
				case 1:
					backArmX = 0.02807611f;
					backArmY = 0.1406213f;
					frontArmX = -0.04689461f;
					frontArmY = 0.140604f;
					break;
				case 2:
					backArmX = 0.02807611f;
					backArmY = 0.1093524f;
					frontArmX = -0.04691207f;
					frontArmY = 0.1093338f;
					break;
				case 3:
					backArmX = 0.02810931f;
					backArmY = 0.09069601f;
					frontArmX = -0.04688448f;
					frontArmY = 0.09683792f;
					break;
				case 4:
					backArmX = 0.02810931f;
					backArmY = 0.07791768f;
					frontArmX = -0.04693753f;
					frontArmY = 0.08447178f;
					break;
				case 5:
					backArmX = 0.02810931f;
					backArmY = 0.0969975f;
					frontArmX = -0.0467428f;
					frontArmY = 0.1031621f;
					break;
				case 6:
					backArmX = 0.02824003f;
					backArmY = 0.1093005f;
					frontArmX = -0.04698485f;
					frontArmY = 0.1155066f;
					break;
				case 7:
					backArmX = 0.02180094f;
					backArmY = 0.1467185f;
					frontArmX = -0.04651821f;
					frontArmY = 0.1467753f;
					break;
				case 8:
					backArmX = 0.02813876f;
					backArmY = 0.1094907f;
					frontArmX = -0.04696488f;
					frontArmY = 0.1156527f;
					break;
				case 9:
					backArmX = 0.02814806f;
					backArmY = 0.09076258f;
					frontArmX = -0.04710788f;
					frontArmY = 0.09682258f;
					break;
				case 10:
					backArmX = 0.02814806f;
					backArmY = 0.07840641f;
					frontArmX = -0.04686171f;
					frontArmY = 0.08448167f;
					break;
				default:
					break;
			}
		}

		// Head offsets apply only while the head plays a disintegrate clip, but the row is chosen
		// by the body's current frame, not the head's. At other times the head stays at (0, 0.1).
		if(headAnimator.CurrentClip.name.Contains("disintegrate")) {
			switch(bodyAnimator.CurrentFrame) {
				case 0:
					headX = -0.003131688f;
					headY = 0.1281855f;
					break;
				case 1:
					headX = -0.003131688f;
					headY = 0.153655f;
					break;
				case 2:
					headX = -0.003131688f;
					headY = 0.1214134f;
					break;
				case 3:
					headX = -0.003131688f;
					headY = 0.1092212f;
					break;
				case 4:
					headX = -0.003131688f;
					headY = 0.09663931f;
					break;
				case 5:
					headX = -0.003131688f;
					headY = 0.1155715f;
					break;
				case 6:
					headX = -0.003131688f;
					headY = 0.1283019f;
					break;
				case 7:
					headX = -0.003131688f;
					headY = 0.1593562f;
					break;
				case 8:
					headX = -0.003131688f;
					headY = 0.1279284f;
					break;
				case 9:
					headX = -0.003131688f;
					headY = 0.1087496f;
					break;
				case 10:
					headX = -0.003131688f;
					headY = 0.09692436f;
					break;
				default:
					break;
			}
		}

		// Only x and y are replaced; each part keeps its own z, which sets its draw depth within
		// the rig.
		head.localPosition = new Vector3(headX, headY, head.localPosition.z);
		backArm.localPosition = new Vector3(backArmX, backArmY, backArm.localPosition.z);
		// The front arm gets a constant extra shift. Frame 0 gives (-0.04685545 + 0.004, 0.1154807
		// - 0.003) = (-0.04285545, 0.1124807).
		frontArm.localPosition = new Vector3(frontArmX + 0.004f, frontArmY - 0.003f, frontArm.localPosition.z);

		// The summon waits until the back arm's run clip reaches frame 1. The sound plays only if
		// it is not already playing. Clearing the flag makes each request grow Tibbers only once.
		if(isSummoningTibbers && backArmAnimator.CurrentFrame == 1) {
			if(!BPRSoundManager.instance.SoundIsPlaying(Constants.instance.ANNIE_TIBBERS_SOUND)){
				BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_TIBBERS_SOUND, 0.75f);
			}

			TibbersAnimationController.instance.PlayGrowingAnimation(tibbersRelativeX);

			isSummoningTibbers = false;
			tibbersRelativeX = 0f;
		}

		// A blink started with time 0 ends on the first tick, because the counter is already at or
		// below zero.
		if(isBlinking) {
            currentBlinkTime -= Time.deltaTime;
            if(currentBlinkTime <= 0) {
                SetBlinkEnabled(false);
            }
		}
    }

	protected override void UpdateFPS(float desiredFPS = 20f) {
	}

    /// <summary>
    /// The body restarts "run_body" from frame 0 only if it is not already on a run clip. Only in
    /// that case are all four limb meshes re-enabled, isJumping cleared and punched movement
    /// stopped. The limbs then start their run clips at the body's clip time, so they stay in step
    /// with it. overrideOtherChecks restarts those limb clips even when they are already running,
    /// and changeHead false leaves the head clip alone.
    /// </summary>
    public void PlayRunningAnimation(bool changeHead=true, bool overrideOtherChecks=false) {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run"))) {
			int currentFrame = 0;
			bodyMesh.enabled = true;
			headMesh.enabled = true;
			backArmMesh.enabled = true;
			frontArmMesh.enabled = true;

			bodyAnimator.PlayFromFrame("run_body", currentFrame);
			isJumping = false;
			punchedMovement.enabled = false;
		}

		if(overrideOtherChecks || backArmAnimator.CurrentClip == null || (backArmAnimator.CurrentClip != null && !backArmAnimator.CurrentClip.name.Contains("run"))) {
			// Starting at bodyAnimator.ClipTimeSeconds, rather than at zero, keeps the back arm on
			// the same frame as the body.
			backArmAnimator.PlayFrom("run_back_arm", bodyAnimator.ClipTimeSeconds);
		}

		if(changeHead) {
			if(overrideOtherChecks || headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run"))) {
				headAnimator.PlayFrom("run_head", bodyAnimator.ClipTimeSeconds);
			}
		}

		if(overrideOtherChecks || frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("run"))) {
			frontArmAnimator.PlayFrom("run_front_arm", bodyAnimator.ClipTimeSeconds);
			// Whenever the front arm returns to running, the disintegrate charge effect is hidden.
			disintegrateChargeMesh.enabled = false;
		}

		if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
			TibbersAnimationController.instance.PlayRunningSmallAnimation(false);
		}

		// Clears any x flip left by PlayChargeDisintegrateAnimation.
		frontArm.localScale = Vector3.one;
		UpdateFPS(20f);
    }

    /// <summary>
    /// Starts the head's disintegrate clip from frame 0 unless one is already playing. This also
    /// switches SoftUpdate to the head offset table.
    /// </summary>
    public void PlayTurnHeadAnimation() {
        if(headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("disintegrate"))) {
        	int currentFrame = 0;
            disintegrateChargeMesh.enabled = false;

			headAnimator.PlayFromFrame("disintegrate_head", currentFrame);
			isJumping = false;
			punchedMovement.enabled = false;

			frontArm.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Turns on the charge effect and flips the front arm toward the player. For example, a boss at
    /// x 2 and a player at x 5 give scale (-1, 1, 1). The clip-name guard keeps the start handler
    /// from being added twice while the arm stays on a disintegrate clip.
    /// </summary>
    public void PlayChargeDisintegrateAnimation() {
    	if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("disintegrate"))) {
    		int currentFrame = 0;
    		disintegrateChargeMesh.enabled = true;
			frontArmAnimator.PlayFromFrame("disintegrate_front_arm", currentFrame);

			Vector3 myPosition = myTransform.position;
			if(myPosition.x < playerTransform.position.x) {
				frontArm.localScale = new Vector3(-1, 1, 1);
			} else {
				frontArm.localScale = Vector3.one;
			}

			// The start clip plays once; its handler removes itself and switches the effect to the
			// loop clip.
			disintegrateChargeAnimator.AnimationCompleted += OnDisintegrateChargeStartEnd;
			disintegrateChargeAnimator.Play("disintegrate_charge_start");

			isJumping = false;
			punchedMovement.enabled = false;
    	}
    }

    /// <summary>
    /// Removes itself before starting the loop, so finishing the loop clip does not call it again.
    /// </summary>
    void OnDisintegrateChargeStartEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    	disintegrateChargeAnimator.AnimationCompleted -= OnDisintegrateChargeStartEnd;
    	disintegrateChargeAnimator.Play("disintegrate_charge_loop");
    }

    /// <summary>
    /// Both arms play the clip named "incinerate_arm". When the front arm finishes, the handler
    /// forces every limb back to running.
    /// </summary>
    public void PlayIncinerateAnimation() {
    	if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("disintegrate"))) {
    		int currentFrame = 0;
			frontArmAnimator.PlayFromFrame("incinerate_arm", currentFrame);
			backArmAnimator.PlayFromFrame("incinerate_arm", currentFrame);
			frontArmAnimator.AnimationCompleted += OnIncinerateAnimationComplete;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayIncinerateSmallAnimation();
			}

			isJumping = false;
			punchedMovement.enabled = false;
    	}
    }

    void OnIncinerateAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    	frontArmAnimator.AnimationCompleted -= OnIncinerateAnimationComplete;
    	// overrideOtherChecks true makes the head and arms restart their run clips, in step with
    	// the body's current time.
    	PlayRunningAnimation(true, true);
    }

    /// <summary>
    /// Only records the request and returns the limbs to running; Tibbers actually grows later, in
    /// SoftUpdate, at the back arm's frame 1. Calls are ignored while a request is pending or
    /// Tibbers is already grown.
    /// </summary>
    public void PlaySummoningTibbersAnimation(float l_x) {
    	if(!TibbersAnimationController.instance.isGrown && !isSummoningTibbers) {
			tibbersRelativeX = l_x;
			isSummoningTibbers = true;
			PlayRunningAnimation(true, false);
    	}
    }

    /// <summary>
    /// Changes only the back arm's clip; visibility, flags and the other parts are left as they
    /// are.
    /// </summary>
    public void PlayCatchingTibbersAnimation() {
    	int currentFrame = 0;
		backArmAnimator.PlayFromFrame("catch_back_arm", currentFrame);
    }

    /// <summary>
    /// First of a three-stage chain: prep, then "jump_body", then "jump_body_end", then back to
    /// running. Only the body is shown during prep. isJumping becomes true only in the middle
    /// stage.
    /// </summary>
    public override void PlayJumpingAnimation() {
    	if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump"))) {
    		int currentFrame = 0;
    		bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;

			bodyAnimator.PlayFromFrame("jump_body_prep", currentFrame);
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayJumpPrepSmallAnimation();
			}

			isJumping = false;
			frontArm.localScale = Vector3.one;
    	}

		UpdateFPS(20f);
    }

    /// <summary>
    /// Each stage handler removes itself first, so it fires once. The clip-name check skips the
    /// next stage if a different body clip ended.
    /// </summary>
    void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    	bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
    	if(clip.name.Contains("jump_body_prep")) {
    		int currentFrame = 0;
			bodyAnimator.Play("jump_body");
			bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;

			headMesh.enabled = true;
			backArmMesh.enabled = true;
			frontArmMesh.enabled = true;

			headAnimator.PlayFromFrame("run_head", currentFrame);
			backArmAnimator.PlayFromFrame("run_back_arm", currentFrame);
			frontArmAnimator.PlayFromFrame("run_front_arm", currentFrame);

			isJumping = true;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayRunningSmallAnimation(false);
			}

			frontArm.localScale = Vector3.one;
		}
    }

    /// <summary>
    /// During the landing clip only the body is shown; the limb animators are stopped, not paused.
    /// </summary>
    void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    	bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
    	if(clip.name == "jump_body") {
			bodyAnimator.Play("jump_body_end");
			bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;

			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;

			headAnimator.Stop();
			backArmAnimator.Stop();
			frontArmAnimator.Stop();

			isJumping = false;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayJumpEndSmallAnimation();
			}

			frontArm.localScale = Vector3.one;
		}
    }

    /// <summary>
    /// After landing, control returns to AnnieBossManager: it chooses the next action and clears
    /// isBeingHit.
    /// </summary>
    void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    	bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
		if(clip.name.Contains("jump_body_end")) {
			PlayRunningAnimation(true, true);
			AnnieBossManager.instance.SetNewAction();
			AnnieBossManager.instance.isBeingHit = false;
		}
    }

    /// <summary>
    /// "pre_charge_body" plays first. Only when it completes does "charge_body" start and
    /// AnnieChargeBehavior, which must be on this object, get canCharge set.
    /// </summary>
    public void PlayChargeAnimation() {
    	if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pre_charge"))) {
    		bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;

			bodyAnimator.Play("pre_charge_body");
			bodyAnimator.AnimationCompleted += OnPreChargeAnimationCompleted;

			isJumping = false;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayPrepChargeSmallAnimation();
			}

			frontArm.localScale = Vector3.one;
    	}
    }

    void OnPreChargeAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    	bodyAnimator.AnimationCompleted -= OnPreChargeAnimationCompleted;
		bodyAnimator.PlayFrom("charge_body", 0f);

		if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
			TibbersAnimationController.instance.PlayChargeSmallAnimation();
		}

		GetComponent<AnnieChargeBehavior>().canCharge = true;
    }

    /// <summary>
    /// Shows the body alone and plays crash_body with no completion handler, so something else has
    /// to end this state. PlayGrabbedAnimation and PlayPulledAnimation below follow the same
    /// pattern.
    /// </summary>
    public void PlayCrashAnimation() {
    	if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("crash"))) {
    		bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;

			bodyAnimator.Play("crash_body");

			isJumping = false;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayCrashSmallAnimation();
			}

			frontArm.localScale = Vector3.one;
    	}
    }

    public override void PlayGrabbedAnimation() {
    	if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed"))) {
    		bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;

			bodyAnimator.Play("grabbed_body");

			isJumping = false;
			
			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayGrabbedSmallAnimation();
			}

			frontArm.localScale = Vector3.one;
    	}

		UpdateFPS(20f);
    }

    public override void PlayPulledAnimation()
    {
    	if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled"))) {
    		bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;

			bodyAnimator.Play("pulled_body");

			isJumping = false;
			
			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayPulledSmallAnimation();
			}

			frontArm.localScale = Vector3.one;
    	}

		UpdateFPS(20f);
    }

    public override void PlayTossedAnimation()
    {
    	if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed"))) {
    		bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;

			bodyAnimator.Play("tossed_body");

			isJumping = false;

    		// Read after Play, so CurrentClip is already tossed_body. The vertical move lasts
    		// exactly one pass of the clip; for example, 12 frames at 24 fps gives 0.5 s.
    		tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1f / bodyAnimator.CurrentClip.fps);
			tossedMovement.enabled = true;
			
			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayTossedSmallAnimation();
			}

			frontArm.localScale = Vector3.one;
    	}

		UpdateFPS(20f);
    }

    /// <summary>
    /// Unlike the other hit clips, this one leaves the limb meshes as they are. If health is at or
    /// below zero, time slows to a fifth of the game scale; a scale of 1 gives 0.2.
    /// </summary>
    public override void PlayPunchedAnimation() {
    	if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched"))) {
    		bodyMesh.enabled = true;

			bodyAnimator.Play("punched_body");
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;

			isJumping = false;

			tossedMovement.enabled = false;

            bool isDead = AnnieBossManager.instance.currentHealth <= 0;
			if(isDead) {
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayPunchedSmallAnimation();
			}

			frontArm.localScale = Vector3.one;
    	}

		UpdateFPS(20f);
    }

    /// <summary>
    /// Health is checked again when the clip ends. If it is at or below zero, every part except the
    /// body becomes fully transparent and the defeat clip plays. Otherwise the recovery clip plays.
    /// Punched movement is turned on in both branches.
    /// </summary>
    void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    	bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
        bool isDead = AnnieBossManager.instance.currentHealth <= 0;
        if(isDead) {
	    	SetColor(new Color(1f, 1f, 1f, 0f));
	    	bodySprite.color = Color.white;
			bodyAnimator.Play("defeated_body");
			bodyAnimator.AnimationCompleted += OnDefeatedBodyEnd;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayDefeatedSmallAnimation();
			}
        } else {
			bodyAnimator.Play("punched_body_end");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown) {
				TibbersAnimationController.instance.PlayPunchedEndSmallAnimation();
			}
		}

		punchedMovement.enabled = true;
    }

    /// <summary>
    /// The recovery is complete: chasing resumes with the grab count reset, the shadow gets its
    /// spawn settings again, and MoveToLaneBehavior is forced to lane 3.
    /// </summary>
    void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
		punchedMovement.enabled = false;

		movement.ResetNumPorosGrabbed();
		movement.enabled = true;

		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;

		moveToLane.overrideInitialPlacement = true;
		moveToLane.overrideJump = false;
		moveToLane.currentLane = 3;
		moveToLane.forceMovement = true;
		moveToLane.overrideAdjustZ = false;
		moveToLane.enabled = true;
    }

    /// <summary>
    /// After the defeat clip, AnnieBlinkAndDestroyBehavior takes over.
    /// </summary>
    void OnDefeatedBodyEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    	punchedMovement.enabled = false;
    	GetComponent<AnnieBlinkAndDestroyBehavior>().enabled = true;
    }

	/// <summary>
	/// Applies the same tint to every sprite part and to Tibbers, for example fully white in
	/// OnEnable.
	/// </summary>
	protected override void SetColor(Color color) {
		bodySprite.color = color;
		headSprite.color = color;
		backArmSprite.color = color;
		frontArmSprite.color = color;
		disintegrateChargeSprite.color = color;

		TibbersAnimationController.instance.SetColor(color);
	}

	/// <summary>
	/// time is stored only when enabling, and SoftUpdate turns the blink off when it runs out.
	/// Tibbers gets the same time and handles it itself.
	/// </summary>
	public override void SetBlinkEnabled(bool enabled, float time=0f) {
		bodyBlink.enabled = enabled;
		headBlink.enabled = enabled;
		backArmBlink.enabled = enabled;
		frontArmBlink.enabled = enabled;
		disintegrateChargeBlink.enabled = enabled;

        isBlinking = enabled;
        if(isBlinking) {
            currentBlinkTime = time;
        }

		TibbersAnimationController.instance.SetBlinkEnabled(enabled, time);
	}

	/// <summary>
	/// Toggles the four limb meshes and the shadow, but not the disintegrate charge mesh, then
	/// passes the same value on to Tibbers.
	/// </summary>
	public override void SetVisible(bool visible) {
		bodyMesh.enabled = visible;
        headMesh.enabled = visible;
        backArmMesh.enabled = visible;
        frontArmMesh.enabled = visible;
        shadowMesh.enabled = visible;

        TibbersAnimationController.instance.SetVisible(visible);
	}

	/// <summary>
	/// Pauses every part's animator and Tibbers' animators, so the clips and their completion
	/// handlers stop together.
	/// </summary>
	public override void PauseAllAnimations() {
		bodyAnimator.Pause();
		headAnimator.Pause();
		backArmAnimator.Pause();
		frontArmAnimator.Pause();
		disintegrateChargeAnimator.Pause();

		TibbersAnimationController.instance.PauseAllAnimations();

		isPaused = true;
	}

	/// <summary>
	/// Resumes the same animators, so clips continue from where they were paused.
	/// </summary>
	public override void ResumeAllAnimations() {
		bodyAnimator.Resume();
		headAnimator.Resume();
		backArmAnimator.Resume();
		frontArmAnimator.Resume();
		disintegrateChargeAnimator.Resume();

		TibbersAnimationController.instance.ResumeAllAnimations();

		isPaused = false;
	}
}
