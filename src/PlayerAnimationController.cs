/*
 * Drives a multi-part player character built from tk2d sprite animators for the head, body, left
 * arm, right arm and legs, plus a door sprite, door smoke, a vortex effect and a slowed effect, by
 * choosing which clip each part plays for the current game state. Each Play* method checks the
 * body's current clip name so it does not restart itself, then switches every part, shows or hides
 * the door, turns status behaviours (stunned, frozen, whimsy, fire, slow) on or off, and resets
 * the isGrabbing, isPunching and isStuffing flags. Multi-step sequences such as toss, uppercut and
 * uppercut end, or freezing, shaking and unfreezing, are chained through AnimationCompleted
 * handlers, and each handler unsubscribes itself. When the whimsy behaviour is enabled, cupcake_
 * clips replace the normal ones. SetDoorSprite, BlinkUpdate and UpdateExpressionTimer move their
 * state forward by one step, or by Time.deltaTime, on each call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
 * This is the base player animation controller, inherited by all of the character animation controllers.
 * The root character game object has all the different sprites associated with it. The animation
 * controller controls the sprite animators and plays the appropriate animations. Specific character
 * variations are overridden in the subclasses.
 */
public class PlayerAnimationController : MonoBehaviour {

	/// <summary>
	/// Static handle for the instance. Awake overwrites it, so the controller that woke most
	/// recently wins, and it stays null until some controller has woken.
	/// </summary>
	protected static PlayerAnimationController mInstance = null;
	public static PlayerAnimationController instance
	{
		get
		{
			return mInstance;
		}
	}

	#region Properties
	public float timeToCloseDoor; // the amount of time for the door to stay open (in seconds) before it starts closing

	/// <summary>
	/// PlayBossUppercutAnimation sets isPunching, and it stays set until the uppercut end clip
	/// completes. The running, stunned and grab methods do nothing while it is true, and most other
	/// Play* methods clear all three flags.
	/// </summary>
	public bool isGrabbing;
	public bool isPunching;
	public bool isPaused;
	public bool isStuffing;

	public float timeToBlinkWhenHit; // the amount of time the character will flash after being hit
	public float timeBetweenBlinkStates; // the amount of time until the character switches from visible to invisible
	public bool isBlinking;

	// the references to the sprite transforms
	protected Transform head;
	protected Transform leftArm;
	protected Transform rightArm;
	protected Transform doorTransform;
	protected tk2dSprite doorSprite;
	/// <summary>
	/// The door sprite is named doorPrefix + doorFrameName + doorFrame. Frame 2 is closed, 3 to 5
	/// are opening frames and 1 is fully open.
	/// </summary>
	protected string doorPrefix;
	protected string doorFrameName;
	protected int doorFrame;

	protected MeshRenderer vortexMesh;
	protected tk2dSpriteAnimator vortexAnimator;

	// blinking stuff
	protected float blinkTime; // the actual amount of time to blink
	protected float currentTotalBlinkTime; // the amount of time the character has blinked for so far
	protected float currentBlinkStateTime; // the amount of time the character has been in this blinking state
	protected float currentTimeBetweenBlinks; // the amount of time until the character changes blink states
	protected bool flashRunningAnimation;
	protected bool showNormalState;
	protected int currentCupcakeRunFrame;
	protected int currentNormalRunFrame;
	/// <summary>
	/// Normal run clips use this rate. Clips whose body name contains "cupcake" use 30 instead.
	/// </summary>
	protected int defaultRunFramerate = 20;

	// for setting the door image
	protected int _doorState; 
	/// <summary>
	/// 0 closed, 1 opening, 2 open, 3 closing, following the cases in SetDoorSprite.
	/// </summary>
	public int doorState
	{ 
		get
		{
			return _doorState;
		}
		set
		{
			// Writing 1 clears doorHasOpened, so SetDoorSprite runs the opening frames again from
			// the current frame. Other values leave that flag alone.
			_doorState = value;
			if(value == 1)
			{
				doorHasOpened = false;
			}
		}
	}
	protected bool doorHasOpened;

	// for simulating the smoke from the door
	protected Transform bodyTransform;
	protected Transform smoke1Transform;
	protected Transform smoke2Transform;
	protected ParticleSystem smoke1;
	protected ParticleSystem smoke2;

	// the references to the sprites
	protected tk2dSprite headSprite;
	protected tk2dSprite bodySprite;
	protected tk2dSprite leftArmSprite;
	protected tk2dSprite rightArmSprite;
	protected tk2dSprite legsSprite;
	protected tk2dSprite grabSprite;
	protected tk2dSprite chainSprite;

	// the references to the animators
	protected tk2dSpriteAnimator headAnimator;	
	public tk2dSpriteAnimator bodyAnimator;
	protected tk2dSpriteAnimator leftArmAnimator;
	protected tk2dSpriteAnimator rightArmAnimator;
	protected tk2dSpriteAnimator legsAnimator;

	/// <summary>
	/// Enabled on every punch in FinishUppercutAnimation.
	/// </summary>
	protected SetInvisibleAfterAnimationCompleteBehavior flash;

	// the references to the meshes
	protected MeshRenderer headMesh;
	protected MeshRenderer bodyMesh;
	protected MeshRenderer leftArmMesh;
	protected MeshRenderer rightArmMesh;
	protected MeshRenderer legsMesh;
	protected MeshRenderer doorMesh;

	// the references to the grab sprites
	protected Transform grab;
	protected Transform grabLocator;
	protected Transform chain;
	protected GrabExpandBehavior shoot;
	protected GrabRetractBehavior retract;

	protected Transform shadow;

	protected StunnedBehavior stunned;
	protected FrozenBehavior frozen;
	protected WhimsyTransformBehavior whimsy;
	protected FireBehavior fire;
	protected SlowPlayerBehavior slow;
	protected FullSlowPlayerBehavior fullSlow;

	protected ParticleSystem slowedSmoke;
	protected MeshRenderer slowedEffectMesh;
	protected tk2dSpriteAnimator slowedEffectAnimator;

	protected float lastGameSpeed;
	protected int lastSpriteFrame;

	protected float timeUntilDoorClose;
	protected SetInvisibleAfterAnimationCompleteBehavior shock;

	protected PlayerMovementBehavior movement;

	/// <summary>
	/// Set by the victory punch, standing and jump animations. After that, PlayRunningAnimation
	/// only runs when overrideWhimsy is passed.
	/// </summary>
	public bool noMoreRunning;
	protected int lastLegFrame;

	protected ParticleSystem smallIceChunksLeft;
	protected ParticleSystem smallIceChunksRight;

	protected MoveToPositionRelativeToTargetBehavior relativeMovement;
	/// <summary>
	/// Filled by PlayBossUppercutAnimation. FinishMinionPunch removes each minion once it is
	/// launched. Element 0's name picks the minion_ or boss_ clip prefix.
	/// </summary>
	public List<GameObject> objectsBeingPunched;
	#endregion

	private void Awake()
	{
		mInstance = this;
		noMoreRunning = false;
	}

	// setting the door sprite is a function of the doorState
	protected virtual void SetDoorSprite()
	{
		// A requested state is remapped before it is drawn. Closing while the door has not
		// finished opening, or while timeUntilDoorClose is still positive, keeps playing as
		// opening. Opening after the door is already open is drawn as open.
		int calculatedState = doorState;
		if(doorState == 3) // closing
		{
			if(!doorHasOpened || timeUntilDoorClose > 0)
			{
				calculatedState = 1;
			}
			else
			{
				calculatedState = 3;
			}
		}
		else if(doorState == 1) // opening
		{
			if(!doorHasOpened)
			{
				calculatedState = 1;
			}
			else
			{
				calculatedState = 2;
			}
		}
		switch(calculatedState)
		{
		case 0: // closed
			doorFrame = 2;
			doorHasOpened = false;
			break;
		case 1: // opening
			if(!doorHasOpened)
			{
				// Each call steps the frame once. Starting from closed frame 2, calls show 3, 4, 5
				// and then wrap to 1 (open). The wrap starts the close timer and marks the door as
				// opened.
				doorFrame++;
				if(doorFrame > 5)
				{
					doorFrame = 1;
					timeUntilDoorClose = timeToCloseDoor;
					doorHasOpened = true;
				}
			}
			else
			{
				doorFrame = 1;
			}
			break;
		case 2: // open
			doorFrame = 1;
			doorHasOpened = true;
			break;
		case 3: // closing
			// Starting from open frame 1, closing jumps to 5 and counts down, so calls show 4, 3,
			// 2. The next call falls below 2, clamps to 2 and sets doorState to 0.
			if(doorFrame == 1)
			{
				doorFrame = 5;
			}
			doorFrame--;
			if(doorFrame < 2)
			{
				doorFrame = 2;
				doorState = 0;
			}
			break;
		}
		// The sprite is set on every call, even when the frame did not change.
		doorSprite.SetSprite(doorPrefix + doorFrameName + doorFrame);
	}

	// updates the frame rate of the run animation (this is character specific)
	protected virtual void UpdateFPS(float desiredFPS = 20)
	{

	}

	// this plays the running animation
	public virtual void PlayRunningAnimation(bool overrideWhimsy = false, int frame = 0, bool overrideCheck = false, float framerateFactor = 1)
	{
		// After a victory has set noMoreRunning, only a call with overrideWhimsy can still start
		// running. Nothing at all happens while a punch sequence is active.
		if(!noMoreRunning || overrideWhimsy)
		{
			if(!isPunching)
			{
				// The run clips are restarted only when the body is not already on the expected
				// one, which is "cupcake_run_body" while whimsy is active and not overridden, and
				// "run_body" otherwise. overrideCheck forces the restart anyway.
				if(overrideCheck || 
				   bodyAnimator.CurrentClip == null ||
				   (
					(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != (!whimsy.enabled || overrideWhimsy ? "" : "cupcake_") + "run_body")))
				{
					tk2dSpriteAnimationClip clip = headAnimator.GetClipByName("run_body");
					float clipTime = clip.frames.Length / clip.fps;
					float playTime = clipTime * (frame/clip.frames.Length);
					// With the default frame 0, if the legs are already running, the new clips
					// start at the legs' clip time so all parts stay in step. frame -1 always uses
					// the legs' time.
					if(frame == 0 && legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
					{
						playTime = legsAnimator.ClipTimeSeconds;
					}
					if(frame == -1)
					{
						playTime = legsAnimator.ClipTimeSeconds;
					}
					PlayRunningAnims(playTime, overrideWhimsy);
				}
				if(!whimsy.enabled || overrideWhimsy)
				{
					rightArmAnimator.PlayFrom("run_right_arm", legsAnimator.ClipTimeSeconds);
				}
				isGrabbing = false;
				isPunching = false;
				isStuffing = false;
				frozen.enabled = false;
				UpdateFPS();
				// The same rate goes onto all five current clips. For example, a framerateFactor
				// of 0.5 gives 10 fps for normal clips and 15 fps for cupcake clips.
				float desiredFrameRate = !bodyAnimator.CurrentClip.name.Contains("cupcake") ? defaultRunFramerate : 30;
				headAnimator.CurrentClip.fps = desiredFrameRate * framerateFactor;
				bodyAnimator.CurrentClip.fps = desiredFrameRate * framerateFactor;
				leftArmAnimator.CurrentClip.fps = desiredFrameRate * framerateFactor;
				rightArmAnimator.CurrentClip.fps = desiredFrameRate * framerateFactor;
				legsAnimator.CurrentClip.fps = desiredFrameRate * framerateFactor;
				// All run clips are played again from the body's time so the new rate takes effect
				// with the parts still aligned. The right arm is then re-synced to the legs.
				PlayRunningAnims(bodyAnimator.ClipTimeSeconds, overrideWhimsy);
				if(!whimsy.enabled || overrideWhimsy)
				{
					rightArmAnimator.PlayFrom("run_right_arm", legsAnimator.ClipTimeSeconds);
				}
			}
		}
	}

	protected virtual void PlayRunningAnims(float actualTime, bool overrideWhimsy)
	{
		// The normal branch does not play the head directly. PlayExpression plays the expression
		// again with the time it had left, and overrides priority, which for Normal syncs run_head
		// to the legs.
		if(!whimsy.enabled || overrideWhimsy)
		{
			// The head mesh is shown only if SetVisible last left the character visible, so a
			// hidden or blinking state is not undone here.
			if (isVisible) {
				headMesh.enabled = true;
			}
			bodyAnimator.PlayFrom("run_body", actualTime);
			leftArmAnimator.PlayFrom("run_left_arm", actualTime);
			legsAnimator.PlayFrom("run_legs", actualTime);
			doorTransform.gameObject.SetActive(true);
			PlayExpression(currentExpression, currentExpressionPriority, expressionTime - currentExpressionTime, true);
			if(smoke1 != null)
			{
				// Door smoke is switched off when overrideWhimsy forces the normal look. The blink
				// flashing in BlinkUpdate uses this.
				smoke1.enableEmission = !overrideWhimsy;
				smoke2.enableEmission = !overrideWhimsy;
			}
		}
		else
		{
			// In cupcake form only the body clip is shown. The other parts play the blank clip,
			// and the door and smoke are hidden.
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("cupcake_run_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			doorTransform.gameObject.SetActive(false);
			if(smoke1 != null)
			{
				smoke1.enableEmission = false;
				smoke2.enableEmission = false;
			}
		}
	}

	// this should play when they are being stunned by drake's ice or cloud
	public virtual void PlayStunnedAnimation(bool overrideWhimsy = false)
	{
		if(!isPunching)
		{
			// Skipped if the body already plays the matching stumble clip, normal or cupcake
			// depending on whimsy and overrideWhimsy.
			if(bodyAnimator.CurrentClip == null ||
			   (
				(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != (!whimsy.enabled || overrideWhimsy ? "" : "cupcake_") + "stumble_body")))
			{
				// Cancels a grab in progress. Turning retract on and straight back off runs its
				// enable and disable handling and leaves both grab behaviours off.
				if(shoot.enabled || retract.enabled)
				{
					shoot.enabled = false;
					retract.enabled = true;
					retract.enabled = false;
				}
				if(doorState != 0)
				{
					doorState = 3;
				}
				// If the body is already on some stumble clip, for example when switching between
				// normal and cupcake stumble during blinking, its frame carries over. Otherwise it
				// starts at 0.
				int currentBodyFrame = bodyAnimator.CurrentClip == null || !bodyAnimator.CurrentClip.name.Contains("stumble") ? 0 : bodyAnimator.CurrentFrame;
				headAnimator.PlayFromFrame("stumble_blank", 0);
				bodyAnimator.PlayFromFrame((!whimsy.enabled || overrideWhimsy ? "" : "cupcake_") + "stumble_body", currentBodyFrame);
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
				rightArmAnimator.PlayFromFrame("stumble_blank", 0);
				legsAnimator.PlayFromFrame("stumble_blank", 0);
				doorTransform.gameObject.SetActive(false);
				isGrabbing = false;
				isPunching = false;
				isStuffing = false;
			}
		}
	}

	// this is played when the grab first launches
	public virtual void PlayGrabAnimation()
	{
		if(!isPunching)
		{
			// The grab collision is reset before the launch, and the whole call is ignored during
			// a punch.
			grab.GetComponent<GrabCollisionBehavior>().Init();
			StartGrabSequence();
		}
	}

	protected virtual void StartGrabSequence()
	{
		// this function is used to trigger events/outside effects that might be synced to grabbed.
		isGrabbing = true;
		// The grab sound depends on a substring of the player object's name. Names with neither
		// substring get the Nautilus sound.
		if(ChampionManager.instance.player.name.Contains("litz"))
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_GRAB_SOUND, 0.375f);
		}
		else if(ChampionManager.instance.player.name.Contains("thresh"))
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_GRAB_SOUND, 0.5f);
		}
		else
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_GRAB_SOUND, 0.5f);
		}
		rightArmAnimator.PlayFrom("grab_right_arm", 0);
		// The arm animation and sound play even when stunned or frozen, but the grab only launches
		// when neither is active.
		if(!stunned.enabled && !frozen.enabled)
		{
			shoot.enabled = true;
		}

		// Only the chain's y changes, to line it up with the grab locator.
		chain.position = new Vector3(chain.position.x, grabLocator.position.y, chain.position.z);
		isGrabbing = false;
		isPunching = false;
		isStuffing = false;
	}

	public virtual void PlayPullAnimation()
	{

	}

	// this plays when the grab has reached it's maximum size and is being pulled back to the player
	public virtual void PlayEndGrabAnimation()
	{
		PlayRunningAnimation();
	}

	/// <summary>
	/// Returns to running, and closes the door, only for the end_grab_right_arm clip. It always
	/// unsubscribes itself from the right arm animator.
	/// </summary>
	protected virtual void OnEndGrabAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("end_grab_right_arm"))
		{
			if(doorState != 0)
			{
				doorState = 3;
			}
			PlayRunningAnimation();
		}
		rightArmAnimator.AnimationCompleted -= OnEndGrabAnimationComplete;
	}

	public void PlayVortexAnimation()
	{
		vortexMesh.enabled = true;
		// Resetting before Play makes a repeat call start the vortex from its first frame. Each
		// call adds a handler, which removes itself when the clip completes.
		vortexAnimator.StopAndResetFrame();
		vortexAnimator.Play();
		vortexAnimator.AnimationCompleted += OnVortexAnimationComplete;
	}

	protected void OnVortexAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		vortexAnimator.AnimationCompleted -= OnVortexAnimationComplete;
		vortexMesh.enabled = false;
	}

	public virtual void PlayChestBumpAnimation()
	{
		// The bump clip only plays in cupcake form while not stunned. Otherwise only the punch and
		// stuff flags are cleared.
		if(whimsy.enabled && !stunned.enabled)
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("cupcake_bump_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			doorTransform.gameObject.SetActive(false);
			bodyAnimator.AnimationCompleted += OnBumpAnimationComplete;
		}
		isPunching = false;
		isStuffing = false;
	}

	/// <summary>
	/// Returns to running only when a bump_body clip finishes, and unsubscribes either way.
	/// </summary>
	protected virtual void OnBumpAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("bump_body"))
		{
			PlayRunningAnimation();
		}
		bodyAnimator.AnimationCompleted -= OnBumpAnimationComplete;
	}

	public virtual void PlayBossUppercutAnimation(List<GameObject> objs = null)
	{
		// Ignored while a toss clip is already on the body, so a second call cannot restart the
		// sequence. The sequence runs toss, then uppercut, then uppercut end (from
		// FinishUppercutAnimation), then running.
		if(bodyAnimator.CurrentClip == null ||
		   (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("toss"))
		   )
		{
			isGrabbing = false;
			isPunching = true;
			isStuffing = false;
			// The three player hit boxes stay off until OnUppercutEndAnimationComplete turns them
			// back on.
			TurnOffBlitzEffectHitBoxes();
			movement.ResetCurrentSpeed();
			objectsBeingPunched = objs;
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			// A slow effect is kept while DeadlyVenomBehavior is active. Otherwise it is
			// dissipated and the face is forced back to Normal.
			if(slow.enabled && !GetComponent<DeadlyVenomBehavior>().enabled)
			{
				slow.enabled = false;
				slow.DissipateEffect();
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0, true);
			}
			if(fullSlow.enabled && !GetComponent<DeadlyVenomBehavior>().enabled)
			{
				fullSlow.enabled = false;
				fullSlow.DissipateEffect();
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0, true);
			}
			headAnimator.PlayFromFrame("stumble_blank", 0);
			// An object whose name contains "minion(Clone)" at index 0 selects "minion_toss", and
			// anything else selects "boss_toss". The legs keep running from their current frame.
			bodyAnimator.PlayFromFrame((objs != null && objs[0].name.Contains("minion(Clone)") ? "minion" : "boss") + "_toss", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			doorTransform.gameObject.SetActive(false);
			bodyAnimator.AnimationCompleted += OnTossAnimationComplete;
		}
	}

	protected virtual void OnTossAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("_toss"))
		{
			// Chains to the matching uppercut clip, for example "minion_toss" to
			// "minion_uppercut".
			bodyAnimator.PlayFromFrame(clip.name.Replace("toss", "uppercut"), 0);
			bodyAnimator.AnimationCompleted += OnUppercutAnimationComplete;
		}
		bodyAnimator.AnimationCompleted -= OnTossAnimationComplete;
	}

	protected virtual void OnUppercutAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("_uppercut"))
		{
			// If the boss is still alive, or the boss is Lulu, or a dead boss is Baron Nashor, the
			// sequence finishes here. Any other dead boss only enables the punch effect
			// background, and FinishUppercutAnimation is not called here.
			if(BossManager.instance.bossHealth > 0 || BossManager.instance.currentBoss == Enums.BossType.Lulu)
			{
				FinishUppercutAnimation();
			}
			else if(BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
			{
				PunchEffectBackgroundManager.instance.enabled = true;
			}
			else
			{
				FinishUppercutAnimation();
			}
		}
		bodyAnimator.AnimationCompleted -= OnUppercutAnimationComplete;
	}

	public virtual void FinishUppercutAnimation(bool punch = true)
	{
		// Uses the same minion or boss prefix rule as the toss, so the clip is
		// "minion_uppercut_end" or "boss_uppercut_end". Its completion returns to running.
		bodyAnimator.PlayFromFrame((objectsBeingPunched != null && objectsBeingPunched[0].name.Contains("minion(Clone)") ? "minion" : "boss") + "_uppercut_end", 0);
		bodyAnimator.AnimationCompleted += OnUppercutEndAnimationComplete;
		headAnimator.PlayFromFrame("stumble_blank", 0);
		if(leftArmAnimator != null)
		{
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
		}
		rightArmAnimator.PlayFromFrame("stumble_blank", 0);
		legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);

		// With punch false, only the end clips play, with no hit reaction, sounds, slowdown or
		// camera shake.
		if(punch)
		{
			flash.enabled = true;
			// These are the base shake values. A kill multiplies both by 1.5, giving an intensity
			// of 0.3 and a time of 0.015.
			float shakeIntensity = .2f;
			float shakeTime = .01f;
			if(BossManager.instance.currentBoss != Enums.BossType.Lulu)
			{
				bool basicPunch = true;
				switch(BossManager.instance.currentBoss)
				{
				case Enums.BossType.Jinx:
					JinxAnimationController.instance.PlayPunchedAnimation();
					break;
				case Enums.BossType.Lissandra:
					// At health 2 or more, the player slides to a relative x of 0.9 over 1.5
					// seconds.
					if(BossManager.instance.bossHealth >= 2)
					{
						relativeMovement.relativeDestination = new Vector3(0.9f, 0f, 0f);
						relativeMovement.timeToArriveAtDestination = 1.5f;
						relativeMovement.enabled = true;
					}
					LissandraAnimationController.instance.PlayPunchedAnimation();
					break;
				case Enums.BossType.Lulu:
					LuluAnimationController.instance.PlayPunchedAnimation();
					break;
				case Enums.BossType.Annie:
					// phases is indexed with currentPhase - 1. If this phase does not bring
					// Tibbers back, the player moves away and Annie is set to 1.8.
					if(!AnnieBossManager.instance.phases[AnnieBossManager.instance.currentPhase-1].Contains(Enums.AnnieActions.TibbersBack))
					{
						relativeMovement.relativeDestination = new Vector3(0.9f, 0f, 0f); 
						relativeMovement.timeToArriveAtDestination = .75f;
						relativeMovement.enabled = true;
						BossManager.instance.currentBossObject.GetComponent<AnnieMoveTowardsPlayerBehavior>().SetPosition(1.8f);
					}
					// Tibbers reacts when objects were passed in, and Annie reacts otherwise.
					if(objectsBeingPunched != null)
					{
						TibbersAnimationController.instance.PlayPunchedBigAnimation();
					}
					else
					{
						AnnieAnimationController.instance.PlayPunchedAnimation();
					}
					break;
				case Enums.BossType.BaronNashor:
					if(objectsBeingPunched != null)
					{
						if(objectsBeingPunched.Count > 1)
						{
							EventManager.instance.QueueEvent(new MultipleMinionsPunchedEvent());
						}

						// The loop goes from the last index down because FinishMinionPunch removes
						// each launched minion from the list, which would shift later indices in a
						// forward loop.
						for(int i = objectsBeingPunched.Count-1; i >= 0; i--)
						{
							MinionPunch(i);
						}
						// Minion punches skip the speed reset and slowdown cleanup below.
						basicPunch = false;
					}
					break;
				case Enums.BossType.Gangplank:
					GangplankAnimationController.instance.PlayPunchedAnimation();
					break;
				case Enums.BossType.Veigar:
					VeigarAnimationController.instance.PlayPunchedAnimation();
					break;
				case Enums.BossType.Singed:
					SingedAnimationController.instance.PlayPunchedAnimation();
					break;
				case Enums.BossType.Twitch:
					TwitchAnimationController.instance.PlayPunchedAnimation();
					break;
				case Enums.BossType.Katarina:
					KatarinaAnimationController.instance.PlayPunchedAnimation();
					break;
				case Enums.BossType.VelKoz:
					VelKozAnimationController.instance.PlayPunchedAnimation();
					break;
				}
				// On a kill, the player's finishing sound plays, followed by the boss's death
				// sound. A Baron Nashor kill fades out all music over one second instead.
				if(BossManager.instance.bossHealth <= 0)
				{
					if(BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
					{
						string killSound = Constants.instance.BLITZ_KILL_BOSS_SOUND;
						string playerName = ChampionManager.instance.player.name;
						if(playerName.Contains("thresh"))
						{
							killSound = Constants.instance.THRESH_UPPERCUT_SOUND;
						}
						else if(playerName.Contains("nautilus"))
						{
							killSound = Constants.instance.NAUTILUS_UPPERCUT_SOUND;
						}
						BPRSoundManager.instance.PlaySound(killSound);
						switch(BossManager.instance.currentBoss)
						{
						case Enums.BossType.Jinx:
						case Enums.BossType.Lissandra:
							BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEATH_SCREAM_SOUND);
							break;
						case Enums.BossType.Lulu:
						case Enums.BossType.Annie:
							BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEATH_SCREAM_YOUNG_SOUND, .75f);
							break;
						case Enums.BossType.Gangplank:
							BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_DEATH_SOUND);
							break;
						case Enums.BossType.Veigar:
							BPRSoundManager.instance.PlaySound(Constants.instance.VEIGAR_DEATH_SOUND);
							break;
						case Enums.BossType.Singed:
							BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_DEATH_SOUND);
							break;
						case Enums.BossType.Twitch:
							BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_DEATH_SOUND);
							break;
						case Enums.BossType.Katarina:
							BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_DEATH_SOUND);
							break;
						case Enums.BossType.VelKoz:
							BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_DEATH_SOUND);
							break;
						}
					}
					else
					{
						BPRSoundManager.instance.StopAllMusic(1f);
					}
					shakeIntensity *= 1.5f;
					shakeTime *= 1.5f;
				}
				else if (BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
				{
					// A hit that does not kill plays Thresh's flay or Blitz's punch, chosen by a
					// substring of the player's name.
					BPRSoundManager.instance.PlaySound(ChampionManager.instance.player.name.Contains("hresh") ? Constants.instance.THRESH_FLAY_SOUND : Constants.instance.BLITZ_PUNCH_BOSS_SOUND);
				}
				// should make stuff do slomo when they get punched into the junks
				if(basicPunch)
				{
					// The movement speed goes back to normal and the slowed smoke and pix orbit
					// are switched off, through the static instance.
					movement.speedFactor = 1;
					instance.PlayPixSlowDownSequence(false);
				}
			}
			else
			{
				// This branch is reached for Lulu. It walks objectsBeingPunched backwards, so the
				// list has to be non-null here.
				for(int i = objectsBeingPunched.Count-1; i >= 0; i--)
				{
					MinionPunch(i);
				}
			}
			CameraManager.instance.ShakeCameras(0, false, true, false, 0, shakeTime, 0, shakeIntensity, shakeTime, true);
		}
	}

	private void MinionPunch(int i)
	{
		// Null entries are skipped and stay in the list.
		GameObject obj = objectsBeingPunched[i];
		if(obj != null)
		{
			obj.GetComponent<TossedMinionMovementBehavior>().enabled = false;
			// A minion in a poro suit first plays punched_start, and its launch happens when that
			// clip completes. Other minions launch at once.
			if(obj.name.Contains("minionInPoroSuit"))
			{
				tk2dSpriteAnimator anim = obj.GetComponent<tk2dSpriteAnimator>();
				anim.PlayFrom("punched_start", 0);
				anim.AnimationCompleted += OnMinionInPoroSuitPunchComplete;
			}
			else
			{
				FinishMinionPunch(obj);
			}
		}
	}

	private void OnMinionInPoroSuitPunchComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= OnMinionInPoroSuitPunchComplete;
		if(clip.name.Contains("punched_start"))
		{
			FinishMinionPunch(animator.gameObject);
		}
	}

	private void FinishMinionPunch(GameObject obj)
	{
		PunchedMinionMovementBehavior punchedMinionMovementBehavior = obj.GetComponent<PunchedMinionMovementBehavior>();
		// The offset is computed before removal, so launching three minions in reverse order gives
		// 1.0, 0.5 and 0. A poro-suit minion that finishes later gets the offset for whatever
		// count is left then.
		punchedMinionMovementBehavior.verticalDestinationOffset = .5f*(objectsBeingPunched.Count-1);
		punchedMinionMovementBehavior.shouldSlowTime = false;
		punchedMinionMovementBehavior.enabled = true;
		objectsBeingPunched.Remove(obj);
		EventManager.instance.QueueEvent(new MinionPunchedEvent(obj));
	}

	protected virtual void OnUppercutEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Clears the punch flag before PlayRunningAnimation, which would otherwise do nothing, and
		// restores the hit boxes.
		if(clip.name.Contains("_uppercut_end"))
		{
			isPunching = false;
			PlayRunningAnimation();
			TurnOnBlitzEffectHitBoxes();
		}
		bodyAnimator.AnimationCompleted -= OnUppercutEndAnimationComplete;
	}

	protected virtual void TurnOnBlitzEffectHitBoxes()
	{
		// The colliders are looked up by child name, so the player needs direct children with
		// these exact names.
		transform.Find("projectile hit box").GetComponent<BoxCollider>().enabled = true;		
		transform.Find("obstacle hit box").GetComponent<BoxCollider>().enabled = true;
		transform.Find("ground obstacle hit box").GetComponent<BoxCollider>().enabled = true;
	}

	protected virtual void TurnOffBlitzEffectHitBoxes()
	{
		transform.Find("projectile hit box").GetComponent<BoxCollider>().enabled = false;
		transform.Find("obstacle hit box").GetComponent<BoxCollider>().enabled = false;
		transform.Find("ground obstacle hit box").GetComponent<BoxCollider>().enabled = false;
	}

	// if a character is behind a rock when frozen, the variables changes slightly
	public virtual void PlayFreezingAnimation(bool behind)
	{
		// The "freez" check matches freezing_ clips only, not frozen_ ones. The sequence is
		// freezing_body, then frozen_body_0, then any number of shakes, then unfreeze_body, then
		// running.
		if(bodyAnimator.CurrentClip == null ||
		   (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("freez")))
		{
			if(shoot.enabled || retract.enabled)
			{
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(doorState != 0)
			{
				doorState = 3;
			}
			headAnimator.PlayFromFrame("stumble_blank", 0);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			doorTransform.gameObject.SetActive(false);
			if(smoke1 != null)
			{
				smoke1.enableEmission = false;
				smoke2.enableEmission = false;
			}
			// The "_behind" variant is used when the character is behind a rock.
			bodyAnimator.PlayFromFrame("freezing_body" + (!behind ? "" : "_behind"), 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			BPRSoundManager.instance.PlaySound(Constants.instance.FROZEN_SOUND);
		}
	}

	protected virtual void OnFreezingAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("freezing_body"))
		{
			bodyAnimator.PlayFromFrame("frozen_body_0", 0);
		}
		else if(clip.name.Contains("frozen_shake_body_"))
		{
			// Only the last character of the clip name is parsed, so shake indices are single
			// digits. For example, frozen_shake_body_2 goes to frozen_body_2 and the right chunks
			// emit 8 pieces, while index 1 uses the left chunks and emits 7.
			int frame = NumberFormatTool.ParseInt(clip.name.Substring(clip.name.Length-1));
			bodyAnimator.PlayFromFrame("frozen_body_" + frame, 0);
			ParticleSystem chunks = smallIceChunksLeft;
			switch(frame)
			{
			case 2:
				chunks = smallIceChunksRight;
				break;
			}
			chunks.Emit(6+frame);
		}
		// Taps are allowed again after any clip completes on this handler, and it then
		// unsubscribes.
		frozen.isReadyForTaps = true;
		bodyAnimator.AnimationCompleted -= OnFreezingAnimationComplete;
	}

	public virtual void PlayFrozenShakeAnimation(int index)
	{
		// Runs only while the body is on a frozen clip. "freezing_body" does not contain "frozen",
		// so shakes are ignored until the freeze-in has finished.
		if(bodyAnimator.CurrentClip == null ||
		   (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen")))
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			doorTransform.gameObject.SetActive(false);
			// Taps stay blocked until OnFreezingAnimationComplete re-enables them when this shake
			// ends.
			frozen.isReadyForTaps = false;
			bodyAnimator.PlayFromFrame("frozen_shake_body_" + index, 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_SMALL);
		}
	}

	public virtual void PlayUnfrozenAnimation()
	{
		if(bodyAnimator.CurrentClip == null ||
		   (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen")))
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			doorTransform.gameObject.SetActive(false);
			bodyAnimator.PlayFromFrame("unfreeze_body", 0);
			bodyAnimator.AnimationCompleted += OnUnfreezingAnimationComplete;
			// A pooled ice burst is spawned at the body, 20 particles are emitted, and its delayed
			// destroy is switched on. The legs keep their current clip.
			GameObject obj = PrefabManager.instance.ObjectPool("frozenIceExplosion").Spawn(bodyTransform.position, Quaternion.identity);
			obj.GetComponent<ParticleSystem>().Emit(20);
			obj.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE);
		}
	}

	protected virtual void OnUnfreezingAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("unfreeze_body"))
		{
			PlayRunningAnimation();
		}
		// The frozen behaviour is turned off whichever clip completed, while running resumes only
		// after unfreeze_body.
		frozen.enabled = false;
		bodyAnimator.AnimationCompleted -= OnUnfreezingAnimationComplete;
	}

	public virtual void PlayPixSlowDownSequence(bool enabled)
	{
		// A speed factor below 0.6 selects the full effect, so 0.5 gives the 500 emission rate and
		// 0.7 gives 250.
		PlaySlowDownAnimation(enabled, GetComponent<PlayerMovementBehavior>().speedFactor < 0.6f);
		GameObject pix = GameObject.Find("pix(Clone)");
		if(pix != null)
		{
			PixAnimationController.instance.PlaySlowDownAnimation(enabled);
			RotateAroundTargetBehavior rotate = pix.GetComponent<RotateAroundTargetBehavior>();
			if(enabled)
			{
				// While slowed, pix orbits the player around the Y axis, using its current local x
				// as the radius.
				rotate.target = transform;
				rotate.axis = RotateAroundTargetBehavior.Axis.Y;
				rotate.radius = pix.transform.localPosition.x;
				rotate.enabled = true;
			}
			else
			{
				rotate.enabled = false;
			}
		}
	}

	public virtual void PlaySlowDownAnimation(bool enabled, bool full = false)
	{
		// Acts only when the requested state differs from the smoke's emission state. Repeated
		// calls do nothing, and switching between partial and full while already on keeps the old
		// rate.
		if(slowedSmoke.enableEmission != enabled)
		{
			slowedSmoke.emissionRate = !full ? 250 : 500;
			slowedSmoke.enableEmission = enabled;
			if(enabled)
			{
				slowedEffectMesh.enabled = true;
				slowedEffectAnimator.PlayFromFrame("slowed_effect", 0);
			}
			else
			{
				slowedEffectAnimator.PlayFromFrame("slowed_effect_dissipate", 0);
				// The dissipate clip plays first, and the mesh is hidden only when it completes.
				slowedEffectAnimator.AnimationCompleted += OnSlowedEffectDissipateComplete;
			}
		}
	}

	protected virtual void OnSlowedEffectDissipateComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		slowedEffectAnimator.AnimationCompleted -= OnSlowedEffectDissipateComplete;
		slowedEffectMesh.enabled = false;
	}

	public virtual void PlayGameOverAnimation()
	{
		// Skipped once a stop clip is on the body. The method cancels the grab and every status
		// behaviour, then leaves only the body's stop_running clip visible.
		if(bodyAnimator.CurrentClip == null ||
		   (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("stop")))
		{
			if(shoot.enabled || retract.enabled)
			{
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("stop_running", 0);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			doorTransform.gameObject.SetActive(false);
			if(smoke1 != null)
			{
				smoke1.enableEmission = false;
				smoke2.enableEmission = false;
				// reset the door smoke
				smoke1Transform.localPosition = new Vector3(-0.01424783f, 0.1808764f, 0);
				smoke2Transform.localPosition = new Vector3(0.1022269f, 0.1809836f, 0);
			}
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	public virtual void PlayVictoryRunAnimation()
	{
		if (bodyAnimator.CurrentClip == null ||
			(bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("victory_walk"))) {
			if (stunned.enabled) {
				stunned.enabled = false;
			}
			if (frozen.enabled) {
				frozen.enabled = false;
			}
			if (whimsy.enabled) {
				whimsy.enabled = false;
			}
			if (fire.enabled) {
				fire.enabled = false;
			}
			headAnimator.PlayFromFrame ("victory_walk_head", 0);
			// The body and legs start at the legs' clip time, so the walk continues the stride.
			// The door stays shown, and running is not blocked here.
			bodyAnimator.PlayFrom ("victory_walk_body", legsAnimator.ClipTimeSeconds);
			if (leftArmAnimator != null) {
				leftArmAnimator.PlayFromFrame ("victory_walk_left_arm", 0);
			}
			rightArmAnimator.PlayFromFrame ("victory_walk_right_arm", 0);
			legsAnimator.PlayFrom ("victory_walk_legs", legsAnimator.ClipTimeSeconds);
			doorTransform.gameObject.SetActive (true);
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	public virtual void PlayVictoryPunchAnimation()
	{
		// Any victory clip on the body blocks this, including the victory walk.
		if (bodyAnimator.CurrentClip == null ||
			(bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("victory"))) {
			if (stunned.enabled) {
				stunned.enabled = false;
			}
			if (frozen.enabled) {
				frozen.enabled = false;
			}
			if (whimsy.enabled) {
				whimsy.enabled = false;
			}
			if (fire.enabled) {
				fire.enabled = false;
			}
			// Blocks later running calls.
			noMoreRunning = true;
			headAnimator.PlayFromFrame ("stumble_blank", 0);
			bodyAnimator.PlayFrom ("victory_body", 0);
			if (leftArmAnimator != null) {
				leftArmAnimator.PlayFromFrame ("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame ("stumble_blank", 0);
			legsAnimator.PlayFrom ("victory_legs", 0);
			doorTransform.gameObject.SetActive (false);
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	public virtual void PlayVictoryStandingAnimation()
	{
		if (bodyAnimator.CurrentClip == null ||
			(bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("victory_stand"))) {
			if (stunned.enabled) {
				stunned.enabled = false;
			}
			if (frozen.enabled) {
				frozen.enabled = false;
			}
			if (whimsy.enabled) {
				whimsy.enabled = false;
			}
			if (fire.enabled) {
				fire.enabled = false;
			}
			noMoreRunning = true;
			headAnimator.PlayFromFrame ("stumble_blank", 0);
			bodyAnimator.PlayFrom ("victory_stand_body", leftArmAnimator.ClipTimeSeconds);
			if (leftArmAnimator != null) {
				leftArmAnimator.PlayFromFrame ("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame ("stumble_blank", 0);
			legsAnimator.PlayFrom ("stumble_blank", 0);
			doorTransform.gameObject.SetActive (false);
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	public virtual void PlayVictoryJumpAnimation()
	{
		if (bodyAnimator.CurrentClip == null ||
			(bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("victory_jump"))) {
			if (stunned.enabled) {
				stunned.enabled = false;
			}
			if (frozen.enabled) {
				frozen.enabled = false;
			}
			if (whimsy.enabled) {
				whimsy.enabled = false;
			}
			if (fire.enabled) {
				fire.enabled = false;
			}
			noMoreRunning = true;
			headAnimator.PlayFromFrame ("stumble_blank", 0);
			bodyAnimator.PlayFrom ("victory_jump", 0);
			if (leftArmAnimator != null) {
				leftArmAnimator.PlayFromFrame ("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame ("stumble_blank", 0);
			legsAnimator.PlayFrom ("stumble_blank", 0);
			doorTransform.gameObject.SetActive (false);
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			// This animation also enables the jump movement behaviour.
			this.GetComponent<VictoryJumpMovementBehavior> ().enabled = true;
		}
	}

	/// <summary>
	/// Last value passed to SetVisible. PlayRunningAnims reads it to decide whether to show the
	/// head.
	/// </summary>
	protected bool isVisible;

	// this function changes the head animation
	protected Enums.ExpressionType currentExpression;
	protected Enums.ExpressionPriority currentExpressionPriority;
	protected float expressionTime;
	protected float currentExpressionTime;
	public virtual void PlayExpression(Enums.ExpressionType type, Enums.ExpressionPriority priority, float time = 0, bool overridePriority = false)
	{
		// Does nothing while the body plays a cupcake clip. It reads the body's clip name
		// directly, so the body needs a current clip.
		if(!bodyAnimator.CurrentClip.name.Contains("cupcake"))
		{
			if(type == Enums.ExpressionType.Normal)
			{
				// Normal is applied only while the legs run. The head syncs to the legs' time and
				// is re-centred in x and y. If the legs are not running, the previous expression
				// state stays.
				if(legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
				{
					headAnimator.PlayFrom ("run_head", legsAnimator.ClipTimeSeconds);
					head.localPosition = new Vector3(0, 0, head.localPosition.z);
					currentExpression = type;
					currentExpressionPriority = priority;
					expressionTime = time;
					currentExpressionTime = 0;
				}
			}
			else if(priority > currentExpressionPriority || overridePriority)
			{
				// The Sad expression uses the "miss" head clip.
				string headName = string.Empty;
				switch(type)
				{
				case Enums.ExpressionType.Happy:
					headName = "happy";
					break;
				case Enums.ExpressionType.Hit:
					headName = "hit";
					break;
				case Enums.ExpressionType.Sad:
					headName = "miss";
					break;
				case Enums.ExpressionType.Panic:
					headName = "panic";
					break;
				}
				// The head clip only changes when the body is running, on an expression clip, or
				// when overridden. The expression is still recorded, so PlayRunningAnims shows it
				// later with the time it has left.
				if(bodyAnimator.CurrentClip == null || bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("expression") || overridePriority)
				{
					headAnimator.Play(string.Format("head_expression_{0}", headName));
					PlaceHead();
				}
				currentExpression = type;
				currentExpressionPriority = priority;
				expressionTime = time;
				currentExpressionTime = 0;
			}
		}
	}

	/// <summary>
	/// Called right after an expression head starts. The base version does nothing.
	/// </summary>
	protected virtual void PlaceHead()
	{

	}

	protected virtual void UpdateExpressionTimer()
	{
		// An expressionTime of 0 holds the expression until something replaces it. When time runs
		// out the face returns to Normal with priority None. If the legs are not running then,
		// nothing changes and the check fires again on later calls.
		if(currentExpression != Enums.ExpressionType.Normal && expressionTime > 0)
		{
			currentExpressionTime += Time.deltaTime;
			if(currentExpressionTime >= expressionTime)
			{
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None);
			}
		}
	}

	// sets a color on all of the character sprites
	public virtual void SetColor(Color color)
	{
		// The door, grab and chain sprites are tinted along with the body parts.
		headSprite.color = color;
		bodySprite.color = color;
		leftArmSprite.color = color;
		rightArmSprite.color = color;
		legsSprite.color = color;
		doorSprite.color = color;
		grabSprite.color = color;
		chainSprite.color = color;
	}

	// identifies which animations to pause and unpause using the animation code in animateSprite
	// (0 head, 1 body, 2 left arm, 3 right arm, 4 legs, 5 smoke 1, 6 smoke 2)
	public virtual void PauseAnimations(List<int> animations, bool pause)
	{
		if(	animations.Contains(0) )
		{
			if(pause)
			{
				headAnimator.Pause();
			}
			else
			{
				headAnimator.Resume();
			}
		}
		if(	animations.Contains(1) )
		{
			if(pause)
			{
				bodyAnimator.Pause();
			}
			else
			{
				bodyAnimator.Resume();
			}
		}
		if(	animations.Contains(2) )
		{
			if(pause)
			{
				leftArmAnimator.Pause();
			}
			else
			{
				leftArmAnimator.Resume();
			}
		}
		if(	animations.Contains(3) )
		{
			if(pause)
			{
				rightArmAnimator.Pause();
			}
			else
			{
				rightArmAnimator.Resume();
			}
		}
		if(	animations.Contains(4) )
		{
			if(pause)
			{
				legsAnimator.Pause();
			}
			else
			{
				legsAnimator.Resume();
			}
		}
		// Codes 5 and 6 are only handled when smoke1 exists. Resuming smoke calls Play.
		if(smoke1 != null)
		{
			if(	animations.Contains(5) )
			{
				if(pause)
				{
					smoke1.Pause();
				}
				else
				{
					smoke1.Play();
				}
			}
			if(	animations.Contains(6) )
			{
				if(pause)
				{
					smoke2.Pause();
				}
				else
				{
					smoke2.Play();
				}
			}
		}
	}

	public virtual void PauseAllAnimations()
	{
		// Passing every code from 0 to 6 pauses all parts and both smoke emitters.
		PauseAnimations(new List<int>(new int[]{0, 1, 2, 3, 4, 5, 6}), true);
		isPaused = true;
	}

	public virtual void ResumeAllAnimations()
	{
		PauseAnimations(new List<int>(new int[]{0, 1, 2, 3, 4, 5, 6}), false);
		isPaused = false;
	}

	public virtual void PlayBlinkingAnimation(float time = 0, bool flashRunning = false)
	{
		currentTotalBlinkTime = 0;
		currentBlinkStateTime = 0;
		isBlinking = true;
		// A time of 0 falls back to timeToBlinkWhenHit. This only resets counters, and BlinkUpdate
		// does the blinking.
		blinkTime = time != 0 ? time : timeToBlinkWhenHit;
		currentTimeBetweenBlinks = timeBetweenBlinkStates;
		flashRunningAnimation = flashRunning;
		showNormalState = false;
	}

	public virtual void StopBlinkingAnimation()
	{
		isBlinking = false;
		// Ending a blink also makes the player hittable again and fully visible.
		HealthManager.instance.canBeHit = true;
		SetVisible(true);
	}

	protected virtual void BlinkUpdate()
	{
		if(isBlinking)
		{
			// For example, with blinkTime 2 and timeBetweenBlinkStates 0.1, visibility toggles
			// about every 0.1 seconds. BlinkUpdate stops the blinking once two seconds have built
			// up.
			currentTotalBlinkTime += Time.deltaTime;
			currentBlinkStateTime += Time.deltaTime;
			if(currentTotalBlinkTime < blinkTime)
			{
				if(currentBlinkStateTime >= currentTimeBetweenBlinks)
				{
					// With flashRunning, the second half of the blink toggles three times as fast.
					// The equality check lets the division happen only once per blink.
					if(flashRunningAnimation && currentTotalBlinkTime >= blinkTime / 2f)
					{
						if(currentTimeBetweenBlinks == timeBetweenBlinkStates)
						{
							currentTimeBetweenBlinks /= 3f;
						}
						// The look is switched while the meshes are hidden, just before they are
						// shown again. Each switch saves the frame of the look being left and
						// resumes the other look from its saved frame. With whimsy active, this
						// alternates between the cupcake and normal run or stumble.
						if(!bodyMesh.enabled)
						{
							if(showNormalState)
							{
								currentCupcakeRunFrame = bodyAnimator.CurrentFrame;
							}
							else
							{
								currentNormalRunFrame = bodyAnimator.CurrentFrame;
							}

							if(stunned.enabled)
							{
								PlayStunnedAnimation(showNormalState);
							}
							else
							{
								PlayRunningAnimation(showNormalState, !showNormalState ? currentCupcakeRunFrame : currentNormalRunFrame);
							}
							showNormalState = !showNormalState;
						}
					}
					// Visibility flips relative to the body mesh, which stands for the whole
					// character.
					SetVisible(!bodyMesh.enabled);
					currentBlinkStateTime = 0;
				}
			}
			else
			{
				StopBlinkingAnimation();
			}
		}
	}

	public virtual void SetVisible(bool visible, bool hideMisc = false, bool disableBehaviors = false)
	{
		// With disableBehaviors, StopBlinkingAnimation calls SetVisible(true) from inside this
		// call. The mesh assignments below run afterwards, so the requested visibility still wins.
		if(disableBehaviors)
		{
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			if(isBlinking)
			{
				StopBlinkingAnimation();
			}
		}
		headMesh.enabled = visible;
		bodyMesh.enabled = visible;
		leftArmMesh.enabled = visible;
		rightArmMesh.enabled = visible;
		legsMesh.enabled = visible;
		doorMesh.enabled = visible;
		// hideMisc also covers the shadow and door smoke, and clears any smoke particles already
		// emitted.
		if(hideMisc)
		{
			shadow.GetComponent<MeshRenderer>().enabled = visible;
			if(smoke1 != null)
			{
				smoke1.enableEmission = visible;
				smoke2.enableEmission = visible;
				smoke1.Clear();
				smoke2.Clear();
			}
		}
		isVisible = visible;
	}
	/// <summary>
	/// Returns the shadow's local y when getLocal is true, and its world y otherwise.
	/// </summary>
	public virtual float ShadowY(bool getLocal = false)
	{
		if(getLocal)
		{
			return shadow.localPosition.y;
		}
		return shadow.position.y;
	}
}
