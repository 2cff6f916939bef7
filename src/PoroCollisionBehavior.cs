/*
 * Drives one poro through its life of being bumped, grabbed, squeezed, pulled, stuffed and
 * removed, reacting to whatever trigger it overlaps by that collider's name. Each physics step
 * while overlapping, CheckCollision picks one branch by name and leans on the flags hasCollided,
 * hasStartedSqueeze, hasBeenSqueezed and hasBeenPulled so repeated overlaps do not repeat an
 * action. A bump runs through ExecuteBumpSequence, which strips one armor, ice or shield layer and
 * then has BumpPoros call HandleBumping on every object in the lane. A grab runs PrepSqueeze, then
 * SqueezeSelf, then PullSelf, and a later overlap with a poro hit box calls StuffPoro. DestroyPoro
 * pulls if that has not happened yet, takes the poro out of its lane, hands it back to its pool
 * and fires OnPoroCaught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class PoroCollisionBehavior : GrabbableCollisionBehavior
{
	public delegate void EventHandler();

	/// <summary>
	/// Raised at the end of DestroyPoro and then set to null, so each subscriber runs at most once
	/// per catch and has to subscribe again for a later life of this object.
	/// </summary>
	public event EventHandler OnPoroCaught;

	public float fatSlowTime;
	/// <summary>
	/// Used by DestroyPoro as the player's slow duration when this poro's poison cloud is still on
	/// and the removal did not come from a powerup.
	/// </summary>
	public float poisonSlowTime;

	/// <summary>
	/// Set by PrepSqueeze. While true, the bump, obstacle and wave branches ignore this poro, and
	/// HandleBumpingHelper only stops its movement.
	/// </summary>
	public bool hasStartedSqueeze;
	public bool hasBeenSqueezed;
	/// <summary>
	/// Set by PullSelf. StuffPoro is only reached once this is true, and DestroyPoro skips its own
	/// pull and catch accounting when it is already set.
	/// </summary>
	public bool hasBeenPulled;
	/// <summary>
	/// Shared by every instance, so any poro's Awake or OnEnable clears it. PrepSqueeze sets it
	/// when the Baron boss is on its last small hit.
	/// </summary>
	public static bool minionInAir;

	private Transform myTransform;
	private Transform playerTransform;
	/// <summary>
	/// Read once in Awake from the player's "poro hit box" collider, and used by HandleBumping to
	/// find that box's left edge in world x.
	/// </summary>
	private float playerBumpHitBoxWidth;
	private float playerBumpHitBoxCenter;
	/// <summary>
	/// Looked up by the prefab name with "(Clone)" removed, so "poro(Clone)" resolves the "poro"
	/// pool. When it is null, DestroyPoro destroys the object instead.
	/// </summary>
	private GameObjectPool pool;

	/// <summary>
	/// Set on the first bump contact so that staying in the bump box does not bump again. It is
	/// cleared when a poro hit box is exited and again in DestroyPoro.
	/// </summary>
	public bool hasCollided;

	public RunAwayFromPlayerBehavior run;
	private RunTowardsPlayerBehavior runTowards;
	public RunBackToRightSideBehavior bump;
	private PoroRunFramerateBehavior myAnimation;
	public MoveToLaneBehavior moveToLane;

	public ArmoredPoroBehavior armor;
	private MagePoroBehavior mage;
	public BarrieredPoroBehavior barrier;
	public IcePoroBehavior ice;
	public ShieldedPoroBehavior shield;
	private PoisonPoroBehavior poison;
	public PiratePoroBehavior pirate;
	private FatPoroSpeedBehavior fat;
	public FirePoroOnOffBehavior fire;
	private OscillatingMovementBehavior oscillation;
	private PoroFlungMovementBehavior flung;
	private PoroSnaxBehavior snax;

	public IAmPoroBehavior iAmPoro;
	private tk2dSpriteAnimator animator;

	private PoroMustacheBehavior mustache;
	private MoveToPositionRelativeToTargetBehavior moveToPosition;
	/// <summary>
	/// Refreshed every SoftUpdate rather than read where it is used, so it holds whatever was
	/// current at the last soft tick.
	/// </summary>
	private Enums.PoroSpeed speedType;
	private Enums.SpecialPoroType poroType;
	private BoxCollider box;
	public AdjustZPositionBasedOnYPosition adjustZ;
	private ShadowBehavior shadow;
	private SlowPlayerBehavior playerSlow;
	/// <summary>
	/// Once the flip hit box has taken this poro, every other collision branch is skipped until
	/// OnEnable clears the flag.
	/// </summary>
	private bool isBeingFlippedByUrf;
	/// <summary>
	/// Records whether snax was on at grab time. PullSelf doubles gold when it is set, and both
	/// catch events report it.
	/// </summary>
	public bool wasGlittering;

	private MeshRenderer teleportBaseMesh;
	private tk2dSpriteAnimator teleportBaseAnimator;
	private MeshRenderer teleportBeamMesh;
	private tk2dSpriteAnimator teleportBeamAnimator;

	/// <summary>
	/// Holds the collider from the latest OnTriggerStay, because CheckCollision takes no argument
	/// and reads it from here.
	/// </summary>
	private Transform currentCollidedTransform;

	/// <summary>
	/// Caches components once. The children "barrier", "flame", "mustache", "teleport base" and
	/// "teleport beam" and the player's "poro hit box" must exist, or the GetComponent call on a
	/// null Find result throws.
	/// </summary>
	void Awake()
	{
		myTransform = this.transform;

		GameObject p = ChampionManager.instance.player;
		playerTransform = p.transform;
		BoxCollider pCo = playerTransform.FindChild("poro hit box").GetComponent<BoxCollider>();
		playerBumpHitBoxWidth = pCo.size.x;
		playerBumpHitBoxCenter = pCo.center.x;
		pool = PrefabManager.instance.ObjectPool(this.gameObject.name.Replace("(Clone)", string.Empty));

		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
		minionInAir = false;

		run = GetComponent<RunAwayFromPlayerBehavior>();
		runTowards = GetComponent<RunTowardsPlayerBehavior>();
		bump = GetComponent<RunBackToRightSideBehavior>();
		myAnimation = GetComponent<PoroRunFramerateBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		armor = GetComponent<ArmoredPoroBehavior>();
		mage = GetComponent<MagePoroBehavior>();
		barrier = myTransform.Find("barrier").GetComponent<BarrieredPoroBehavior>();
		ice = GetComponent<IcePoroBehavior>();
		shield = GetComponent<ShieldedPoroBehavior>();
		poison = GetComponent<PoisonPoroBehavior>();
		pirate = GetComponent<PiratePoroBehavior>();
		fat = GetComponent<FatPoroSpeedBehavior>();
		fire = myTransform.Find("flame").GetComponent<FirePoroOnOffBehavior>();
		oscillation = GetComponent<OscillatingMovementBehavior>();
		flung = GetComponent<PoroFlungMovementBehavior>();
		snax = GetComponent<PoroSnaxBehavior>();
		iAmPoro = GetComponent<IAmPoroBehavior>();
		animator = GetComponent<tk2dSpriteAnimator>();

		mustache = myTransform.Find("mustache").GetComponent<PoroMustacheBehavior>();
		moveToPosition = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		box = GetComponent<BoxCollider>();
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
		shadow = GetComponent<ShadowBehavior>();
		playerSlow = playerTransform.GetComponent<SlowPlayerBehavior>();

		Transform baseT = myTransform.Find("teleport base");
		teleportBaseMesh = baseT.GetComponent<MeshRenderer>();
		teleportBaseAnimator = baseT.GetComponent<tk2dSpriteAnimator>();

		Transform beamT = myTransform.Find("teleport beam");
		teleportBeamMesh = beamT.GetComponent<MeshRenderer>();
		teleportBeamAnimator = beamT.GetComponent<tk2dSpriteAnimator>();
	}

	/// <summary>
	/// Clears the per-life flags on every enable and subscribes SoftUpdate to the soft-pause update
	/// handler.
	/// </summary>
	void OnEnable()
	{
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
		minionInAir = false;
		isBeingFlippedByUrf = false;
		wasGlittering = false;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}

	void OnDisable()
	{
		// A new delegate made from the same instance and method compares equal to the one added in
		// OnEnable, so this removes that subscription.
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// The prefab carries either the run-away or the run-towards behaviour, and the speed type
		// is taken from whichever one is present.
		if (run != null)
		{
			speedType = run.speedType;
		}
		else
		{
			speedType = runTowards.speedType;
		}
		poroType = iAmPoro.poroType;
	}

	/// <summary>
	/// Unity calls this on every physics step while the colliders overlap, which is why
	/// CheckCollision guards each action with flags.
	/// </summary>
	void OnTriggerStay(Collider trig)
	{
		currentCollidedTransform = trig.transform;
		CheckCollision();
	}

	private void CheckCollision()
	{
		// The flip check comes before the isBeingFlippedByUrf guard and then stops changing
		// anything, because once the poro is parented the inner test fails.
		if (currentCollidedTransform.name.Contains("flip hit box"))
		{
			// A grabbed or stuffed poro already has a parent, so only a free-running poro gets
			// flipped.
			if (myTransform.parent == null)
			{
				bump.enabled = false;
				run.enabled = false;
				myAnimation.enabled = false;
				animator.Stop();

				adjustZ.enabled = false;
				myTransform.parent = playerTransform.FindChildRecursive("right arm");
				shadow.followParent = false;
				shadow.baseY = PlayerAnimationController.instance.ShadowY(false);

				int lane = moveToLane.currentLane;
				// Taking the poro out of its lane and spawning a fresh row when the lane is left
				// empty stops the lane from staying blank.
				LaneManager.instance.spawns[lane].laneContents.Remove(this.gameObject);
				if (LaneManager.instance.spawns[lane].laneContents.Count <= 0)
				{
					LaneManager.instance.spawns[lane].SpawnNewRow(false, false, false);
				}

				poison.isOn = false;
				poison.enabled = false;

				isBeingFlippedByUrf = true;
			}
		}
		else if (!isBeingFlippedByUrf)
		{
			// A flung poro, or one whose run behaviour refuses bumps, falls through to the later
			// branches instead.
			if (currentCollidedTransform.name.Contains("bump hit box") && !flung.enabled && run.canBeBumped)
			{
				if (!hasStartedSqueeze && !hasCollided)
				{
					// Static poros never start a bump, and HandleBumping skips them as well.
					if (speedType != Enums.PoroSpeed.Static)
					{
						hasCollided = true;

						// Sounds
						switch (ChampionManager.instance.currentBaseChampion)
						{
							case Enums.BasePlayableChampions.Thresh:
								BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_BUMP_SOUND, 0.5f);
								break;
							case Enums.BasePlayableChampions.Nautilus:
								BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_BUMP_SOUND, 0.5f);
								break;
							default:
								BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_BUMP_SOUND, 0.5f);
								break;
						}
						BPRSoundManager.instance.PlaySound(Constants.instance.PORO_BUMP_SOUND, 0.375f);

						// Bump
						int lane = moveToLane.currentLane;
						float laneY = LaneManager.instance.lanes[lane].transform.position.y;
						// This reads lane + 1. The last lane has no next lane, so it uses its own y.
						float nextLaneY = lane + 1 < LaneManager.instance.lanes.Length ? LaneManager.instance.lanes[lane + 1].transform.position.y : laneY;

						// Positioning is overridden when snax is on, or when a standBehindBraum
						// object sits left of the player with a y exactly equal to this lane's or
						// the next lane's. For example, lane 2 at y 0.5 and lane 3 at y 0.2 match
						// only a standBehindBraum object at y 0.5 or 0.2.
						bool overridePositioning = snax.enabled;
						if (!overridePositioning)
						{
							foreach (GameObject g in GameObject.FindGameObjectsWithTag("standBehindBraum"))
							{
								Transform t = g.transform;
								if (t.position.x < playerTransform.position.x && (t.position.y == laneY || t.position.y == nextLaneY))
								{
									overridePositioning = true;
									break;
								}
							}
						}

						ExecuteBumpSequence(lane, overridePositioning, false);
					}
				}
			}
			else if (currentCollidedTransform.name.Contains("standBehindBraum(Clone)"))
			{
				tk2dSpriteAnimator pAnimator = currentCollidedTransform.GetComponent<tk2dSpriteAnimator>();
				// The disappear animation check stops a shield that is already leaving from
				// bumping again on later overlaps.
				if (!pAnimator.IsPlaying("stand_behind_braum_disappear"))
				{
					int lane = moveToLane.currentLane;
					ExecuteBumpSequence(lane, true, true);
					BPRSoundManager.instance.PlaySound(Constants.instance.BRAUM_BUMP_SOUND, 1.0f);

					pAnimator.Play("stand_behind_braum_disappear");
					// This handler is removed again inside OnShieldBumpAnimationComplete, so it
					// fires once for this animation.
					pAnimator.AnimationCompleted += OnShieldBumpAnimationComplete;
				}
			}
			else if (currentCollidedTransform.name.Contains("poro hit box"))
			{
				if (hasStartedSqueeze)
				{
					// Compares this poro's x with the collided box's x plus that box's full width.
					// For example, a box at x 2.0 with size.x 0.3 accepts a poro at any x up to
					// 2.3.
					if (myTransform.position.x <= currentCollidedTransform.transform.position.x + currentCollidedTransform.GetComponent<BoxCollider>().size.x)
					{
						// Other poro is within range of us
						if (hasBeenPulled)
						{
							StuffPoro();
						}
					}
				}
			}
			else if (currentCollidedTransform.name.Contains("obstacle hit box") && !flung.enabled)
			{
				// Only an idle poro reacts, meaning one that is not running, not being bumped and
				// not grabbed. It is sent running off screen.
				if (!hasBeenSqueezed && !hasStartedSqueeze && !run.enabled && !bump.enabled)
				{
					run.enabled = true;
					run.shouldRunOffScreen = true;
					// Turning the framerate behaviour off and on again makes Unity run its
					// OnDisable and OnEnable, which restarts it for the new run.
					myAnimation.enabled = false;
					myAnimation.enabled = true;
				}
			}
			else if (currentCollidedTransform.name.Contains("powerup wave"))
			{
				MoveWaveAlongScreenBehavior w = currentCollidedTransform.GetComponent<MoveWaveAlongScreenBehavior>();
				// Only a started wave touching a poro that has not been grabbed shows the teleport
				// visuals and shuts off poison.
				if (w.hasStartedWave && !hasBeenSqueezed && !hasStartedSqueeze)
				{
					teleportBaseMesh.enabled = true;
					teleportBaseAnimator.Play("teleport_base");
					teleportBeamMesh.enabled = true;
					teleportBeamAnimator.Play("teleport_beam_appear");

					poison.enabled = false;
					PoisonPoroCloudBehavior cloud = poison.poisonCloud;
					if (cloud != null)
					{
						cloud.isOn = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaving a poro hit box allows another bump contact to register.
	/// </summary>
	void OnTriggerExit(Collider trig)
	{
		if (trig.name.Contains("poro hit box"))
		{
			hasCollided = false;
		}
	}

	private void OnShieldBumpAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Unsubscribes first so the handler cannot run twice for the same animator.
		animator.AnimationCompleted -= OnShieldBumpAnimationComplete;

		animator.Play("stand_behind_braum_idle");

		animator.gameObject.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;

		MoveToPositionRelativeToTargetBehavior follow = animator.gameObject.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		follow.target = playerTransform;
		// Sends the shield to 2 units left of the player plus the screen's extra width, then
		// returns it to its pool once it arrives.
		follow.relativeDestination = new Vector3(-2.0f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0.0f, 0.0f);
		follow.OnArrival += new MoveToPositionRelativeToTargetBehavior.EventHandler(OnShieldMoveComplete);
		follow.enabled = true;
	}

	private void OnShieldMoveComplete(GameObject e)
	{
		// Removes the arrival handler before unspawning, so a reused shield does not keep it
		// attached.
		e.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnShieldMoveComplete;
		PrefabManager.instance.ObjectPool("standBehindBraum").Unspawn(e);
	}

	private void ExecuteBumpSequence(int lane, bool overridePositioning, bool addMustaches)
	{
		// No bump is processed while the poro is running off screen or returning from a revive.
		if (!run.isRunningOffScreen && !run.isComingBackFromRevive)
		{
			if (armor.enabled)
			{
				// One armor layer comes off per bump unless an active barrier blocks it, and the
				// canGrabMagic upgrade bypasses the barrier. The ice and shield blocks below
				// follow the same rule.
				if (!barrier.isActive || UpgradeManager.instance.canGrabMagic)
				{
					GameObject top = armor.topArmor;
					if (top != null)
					{
						armor.RemoveTopArmor();
						armor.DestroyArmor(top);
						StatisticsManager.IncrementStatistic(StatisticsManager.numArmorsBumpedOffKey, false);
						EventManager.instance.QueueEvent(new ArmorBumpedOffEvent());
					}
				}
			}

			if (ice.enabled)
			{
				if (!barrier.isActive || UpgradeManager.instance.canGrabMagic)
				{
					GameObject top = ice.ice;
					if (top != null)
					{
						ice.DestroyIce();
						StatisticsManager.IncrementStatistic(StatisticsManager.numIceBumpedOffKey, false);
						EventManager.instance.QueueEvent(new IceBumpedOffEvent());
					}
				}
			}

			if (shield.enabled)
			{
				if (!barrier.isActive || UpgradeManager.instance.canGrabMagic)
				{
					GameObject top = shield.topShield;
					if (top != null)
					{
						shield.RemoveTopShield();
						shield.DestroyShield(top);
					}
				}
			}

			// Positions are moved before stats and events, so the loop below sees bump enabled on
			// the poros that were just pushed.
			BumpPoros(lane, overridePositioning, addMustaches);

			if (!EndGameBehavior.instance.gameIsOver)
			{
				PlayerAnimationController.instance.PlayChestBumpAnimation();
				SetBumpedStat();

				List<int> bumpedPorosMinionIDs = new List<int>();
				// Only entries named "poro(Clone)" are checked. The IDs of those now bumping go
				// into the bump event.
				for (int i = 0; i < LaneManager.instance.spawns[lane].laneContents.Count; i++)
				{
					GameObject g = LaneManager.instance.spawns[lane].laneContents[i];
					PoroCollisionBehavior p = null;
					if (g.name.Contains("poro(Clone)"))
					{
						p = g.GetComponent<PoroCollisionBehavior>();
					}
					if (p != null && p.bump.enabled)
					{
						bumpedPorosMinionIDs.Add(p.iAmPoro.myOwnSpecialID);
					}
				}
				EventManager.instance.QueueEvent(new PoroBumpedEvent(lane, iAmPoro.poroType, bumpedPorosMinionIDs));
			}

			// Bumps are counted for the tutorial only after it has shown its left step.
			if (TutorialSequenceBehavior.instance.enabled && TutorialSequenceBehavior.instance.hasShownLeft)
			{
				TutorialSequenceBehavior.instance.numBumps++;
			}
		}
	}

	public void BumpPoros(int lane, bool overridePositioning, bool addMustaches, float additionalOffset = 0)
	{
		SpawnManager spawn = LaneManager.instance.spawns[lane];
		// Each bump lengthens the lane's arm return time up to the maximum. For example, a step of
		// 0.1 with a cap of 0.3 gives 0.1, 0.2, 0.3 and then stays at 0.3.
		spawn.armReturnTimeAdjustment += Constants.instance.RETURN_TIME_ADJUSTMENT;
		if (spawn.armReturnTimeAdjustment > Constants.instance.MAX_RETURN_TIME_ADJUSTMENT)
		{
			spawn.armReturnTimeAdjustment = Constants.instance.MAX_RETURN_TIME_ADJUSTMENT;
		}
		List<GameObject> laneContents = LaneManager.instance.spawns[lane].laneContents;
		RunBackToRightSideBehavior l_poroBeingBumped = null;
		int l_poroBeingBumpedIndex = -1;
		// Starts at index 1, skipping the first entry, and finds the first poro that is already
		// bumping. Its destination then serves as the reference for spacing everyone else.
		for (int i = 1; i < laneContents.Count; i++)
		{
			if (laneContents[i].name.Contains("poro"))
			{
				RunBackToRightSideBehavior other = laneContents[i].GetComponent<RunBackToRightSideBehavior>();
				if (other.enabled)
				{
					l_poroBeingBumped = other;
					l_poroBeingBumpedIndex = i;
					break;
				}
			}
		}
		for (int i = 0; i < laneContents.Count; i++)
		{
			// Every lane entry, this poro included, needs a PoroCollisionBehavior. HandleBumping
			// then filters the entries by name and position.
			laneContents[i].GetComponent<PoroCollisionBehavior>().HandleBumping(overridePositioning,
				spawn, i, myTransform, additionalOffset, addMustaches, l_poroBeingBumped, l_poroBeingBumpedIndex);
		}
	}

	public override void PrepSqueeze(Transform grab)
	{
		// Only the first grab acts. A later PrepSqueeze while the squeeze is under way does
		// nothing.
		if (!hasStartedSqueeze)
		{
			hasStartedSqueeze = true;
			myAnimation.enabled = true;
			myAnimation.startSqueeze = true;
			if (flung.enabled && !flung.hasHitGround)
			{
				EventManager.instance.QueueEvent(new CaughtFlungPoroInAirEvent());
			}

			wasGlittering = snax.enabled;

			// All movement behaviours are stopped before the poro is parented to the grab
			// transform, so none of them keeps moving it afterwards.
			bump.enabled = false;
			run.enabled = false;
			oscillation.enabled = false;
			fat.enabled = false;
			flung.enabled = false;
			snax.enabled = false;
			shadow.followParent = false;
			shadow.followBlitz = true;

			myTransform.parent = grab;
			myTransform.localPosition = ChampionManager.instance.LocalGrabPosition();

			// The catch is counted at grab time, before any squeeze or pull.
			SetCaughtStat();

			adjustZ.enabled = false;

			Transform minionT = myTransform.FindChildRecursive("minion(Clone)");
			if (minionT != null)
			{
				Transform s = minionT.FindChild("sprite");
				s.GetComponent<MinionSpriteAnimationBehavior>().enabled = false;
				s.GetComponent<tk2dSpriteAnimator>().Play("grabbed");

				if (BossManager.instance.currentBoss == Enums.BossType.BaronNashor)
				{
					BaronNasherBossManager m = BossManager.instance.currentManager as BaronNasherBossManager;
					// Checks whether the boss takes its last small hit, with the count minus one
					// at zero or below, and only then flags the minion as airborne.
					if (m.numSmallHitsTaken - 1 <= 0)
					{
						minionInAir = true;
					}
				}
			}

			iAmPoro.SetScoreAndGoldValues(true);

			poison.enabled = false;
			pirate.shouldSpawnCoins = false;

			// This catch event always reports fromPowerup as false. A powerup catch is reported
			// from DestroyPoro instead.
			EventManager.instance.QueueEvent(new PoroCaughtEvent(moveToLane.currentLane, poroType, mustache.enabled, wasGlittering, false));
		}
	}

	public override void SqueezeSelf()
	{
		// Runs only after PrepSqueeze and only once per life.
		if (hasStartedSqueeze && !hasBeenSqueezed)
		{
			hasBeenSqueezed = true;
			myAnimation.finishSqueeze = true;

			fat.enabled = false;
			mage.EndSelf();

			// The happy sound plays only when the caught count is a multiple of 10, such as 10 or
			// 20, and also when it is 0.
			if (PoroManager.instance.numPorosCaught % 10 == 0)
			{
				PlayPoroCaughtSound();
			}
		}
	}

	private void PlayPoroCaughtSound()
	{
		// No new happy sound starts while any of the six is still playing.
		if (!(BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_1_SOUND) ||
			BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_2_SOUND) ||
			BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_3_SOUND) ||
			BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_4_SOUND) ||
			BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_5_SOUND) ||
			BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_6_SOUND)))
		{
			// The integer Random.Range excludes its maximum, giving 1 to 6. A result of 1 hits the
			// default case and keeps the first sound.
			var randomSound = UnityEngine.Random.Range(1, 7);
			var sound = Constants.instance.PORO_HAPPY_1_SOUND;

			switch (randomSound)
			{
				case 2:
					sound = Constants.instance.PORO_HAPPY_2_SOUND;
					break;
				case 3:
					sound = Constants.instance.PORO_HAPPY_3_SOUND;
					break;
				case 4:
					sound = Constants.instance.PORO_HAPPY_4_SOUND;
					break;
				case 5:
					sound = Constants.instance.PORO_HAPPY_5_SOUND;
					break;
				case 6:
					sound = Constants.instance.PORO_HAPPY_6_SOUND;
					break;
				default:
					break;
			}

			BPRSoundManager.instance.PlaySound(sound, 0.5f);
		}
	}

	public override void PullSelf(bool fromPowerup = false)
	{
		// Gold
		int gold = iAmPoro.goldValue * (!wasGlittering ? 1 : 2);
		CurrencyManager.instance.currentGold += gold;
		if (fromPowerup)
		{
			PowerupComboManager.instance.IncreaseCombo(gold, true);
		}

		// Animation
		myAnimation.startPull = true;
		fat.enabled = false;

		// This flag lets a later overlap with a poro hit box call StuffPoro.
		hasBeenPulled = true;
	}

	public void StuffPoro()
	{
		myAnimation.startStuff = true;

		// Turning the box collider off stops any further triggers for this poro once it is
		// stuffed.
		box.enabled = false;
		myTransform.parent = null;
		shadow.followParent = true;
		shadow.followBlitz = true;
		moveToLane.enabled = false;
		adjustZ.enabled = false;
		fat.enabled = false;

		// Special cases for champs with funny hands
		if (playerTransform.name.Contains("thresh"))
		{
			Transform t = playerTransform.FindChildRecursive("lantern");
			myTransform.position = t.position + new Vector3(-0.06f, -0.13430431f, -0.00001f);
			myTransform.parent = t;
		}
		else if (playerTransform.name.Contains("nautilus"))
		{
			Transform t = playerTransform.FindChildRecursive("bowl");
			myTransform.position = t.position + new Vector3(-0.006353f, 0.05628431f, -0.00001f);
			myTransform.parent = t;

			if (!BPRSoundManager.instance.SoundIsPlaying(Constants.instance.NAUTILUS_CAPTURE_SOUND))
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_CAPTURE_SOUND, 0.5f);
			}
		}
		else
		{
			// The default offsets from the player are x +0.09, or 0.11 for piltover, and y +0.14,
			// or 0.12 for goalkeeper, with z nudged slightly toward the camera.
			myTransform.position = new Vector3(playerTransform.position.x + (!playerTransform.name.Contains("piltover") ? 0.09f : 0.11f),
				playerTransform.position.y + (!playerTransform.name.Contains("goalkeeper") ? 0.14f : 0.12f),
				playerTransform.position.z - 0.000025f);
			myTransform.parent = playerTransform;
			// Overriding for Blitz For Hire
			if (playerTransform.name.Contains("arcade"))
			{
				// Arcade sets the local position after parenting, which replaces the
				// world-position placement above.
				myTransform.localPosition = new Vector3(0.125f, 0.17f, -0.00003f);
			}
		}

		// Handle minion, make him un-parent from poro to keep minion running alongside poros
		Transform minionT = myTransform.FindChildRecursive("minion(Clone)");
		if (minionT != null)
		{
			minionT.parent = null;
			minionT.GetComponent<RemovePastBoundaryBehavior>().enabled = true;
			minionT.GetComponent<RunAlongTrackBehavior>().enabled = true;
			minionT.FindChild("minion hit box").GetComponent<BoxCollider>().enabled = true;

			// More overrides for special cases
			if (playerTransform.name.Contains("nautilus"))
			{
				minionT.position = new Vector3(playerTransform.position.x + (!playerTransform.name.Contains("piltover") ? 0.09f : 0.11f),
					playerTransform.position.y + 0.24f,
					playerTransform.position.z - 0.025f);
			}

			// A new uppercut starts when nothing is being punched. Otherwise the minion joins the
			// punch that is already running.
			if (PlayerAnimationController.instance.objectsBeingPunched == null || PlayerAnimationController.instance.objectsBeingPunched.Count <= 0)
			{
				List<GameObject> minions = new List<GameObject>();
				minions.Add(minionT.gameObject);
				PlayerAnimationController.instance.PlayBossUppercutAnimation(minions);
			}
			else
			{
				PlayerAnimationController.instance.objectsBeingPunched.Add(minionT.gameObject);
			}

			TossedMinionMovementBehavior toss = minionT.GetComponent<TossedMinionMovementBehavior>();
			// Spreads tossed minions apart. A count of 1 gives a factor of 1, and a count of 3
			// gives 1 + 2 × 2 = 5.
			toss.horizontalOffsetFactor = 1.0f + 2.0f * (PlayerAnimationController.instance.objectsBeingPunched.Count - 1);
			toss.enabled = true;
		}
	}

	public void DestroyPoro(bool fromPowerup = false)
	{
		myTransform.parent = null;

		int lane = moveToLane.currentLane;
		// A poro that was never pulled gets its gold, catch event and stat here. A powerup removal
		// also queues a teleport event.
		if (!hasBeenPulled)
		{
			PullSelf(fromPowerup);
			EventManager.instance.QueueEvent(new PoroCaughtEvent(lane, poroType, mustache.enabled, wasGlittering, fromPowerup));
			SetCaughtStat();

			if (fromPowerup)
			{
				EventManager.instance.QueueEvent(new PoroTeleportedEvent());
			}
		}

		SpawnManager spawn = LaneManager.instance.spawns[lane];
		spawn.laneContents.Remove(this.gameObject);
		// Only a removal that did not come from a powerup refills an empty lane with a new row.
		if (!fromPowerup && spawn.laneContents.Count <= 0)
		{
			spawn.SpawnNewRow(false, true, false);
		}

		barrier.ActivateSelf(false);
		armor.enabled = false;
		fat.enabled = false;

		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenPulled = false;

		PoisonPoroCloudBehavior cloud = poison.poisonCloud;
		// A poison cloud still on at removal is turned off. Unless the removal came from a
		// powerup, the player is then slowed, with the slow behaviour turned off and on again so
		// it restarts with the new duration.
		if (cloud != null && cloud.isOn)
		{
			cloud.isOn = false;
			if (!fromPowerup)
			{
				playerSlow.enabled = false;
				playerSlow.timeToSlowFor = poisonSlowTime;
				playerSlow.enabled = true;

				EventManager.instance.QueueEvent(new PlayerHitPoisonEvent());
			}
		}

		moveToPosition.enabled = false;

		if (pool != null)
		{
			pool.Unspawn(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}

		// The event fires after the object has been unspawned or destroyed, and clearing it
		// afterwards drops every subscriber.
		if (OnPoroCaught != null)
		{
			OnPoroCaught();
		}
		OnPoroCaught = null;
	}

	private void SetCaughtStat()
	{
		UserData.curStageBestNum++;
		Debug.Log("当前关卡抓取到的poro数目：" + UserData.curStageBestNum);

		string key = string.Empty;
		// Minion variants share the key and counter of their base color. Any type without a case
		// leaves the key empty, so an error is logged instead of a statistic.
		switch (poroType)
		{
			case Enums.SpecialPoroType.White:
			case Enums.SpecialPoroType.WhiteMinion:
				key = StatisticsManager.numWhitePorosCaughtKey;
				PoroManager.instance.whitePorosCaught++;
				break;
			case Enums.SpecialPoroType.Tan:
			case Enums.SpecialPoroType.TanMinion:
				key = StatisticsManager.numTanPorosCaughtKey;
				PoroManager.instance.tanPorosCaught++;
				break;
			case Enums.SpecialPoroType.Brown:
			case Enums.SpecialPoroType.BrownMinion:
				key = StatisticsManager.numBrownPorosCaughtKey;
				PoroManager.instance.brownPorosCaught++;
				break;
			case Enums.SpecialPoroType.WhiteGraffiti:
				key = StatisticsManager.numWhiteGraffitiPorosCaughtKey;
				PoroManager.instance.whiteGraffitiPorosCaught++;
				break;
			case Enums.SpecialPoroType.TanGraffiti:
				key = StatisticsManager.numTanGraffitiPorosCaughtKey;
				PoroManager.instance.tanGraffitiPorosCaught++;
				break;
			case Enums.SpecialPoroType.BrownGraffiti:
				key = StatisticsManager.numBrownGraffitiPorosCaughtKey;
				PoroManager.instance.brownGraffitiPorosCaught++;
				break;
			case Enums.SpecialPoroType.Armor:
				key = StatisticsManager.numArmoredPorosCaughtKey;
				PoroManager.instance.armoredPorosCaught++;
				break;
			case Enums.SpecialPoroType.Mage:
				key = StatisticsManager.numMagePorosCaughtKey;
				PoroManager.instance.magePorosCaught++;
				break;
			case Enums.SpecialPoroType.Fire:
				key = StatisticsManager.numFirePorosCaughtKey;
				PoroManager.instance.firePorosCaught++;
				break;
			case Enums.SpecialPoroType.Ghost:
				key = StatisticsManager.numGhostPorosCaughtKey;
				PoroManager.instance.ghostPorosCaught++;
				break;
			case Enums.SpecialPoroType.Pirate:
				key = StatisticsManager.numPiratePorosCaughtKey;
				PoroManager.instance.piratePorosCaught++;
				break;
			case Enums.SpecialPoroType.WarMage:
				key = StatisticsManager.numWarMagePorosCaughtKey;
				PoroManager.instance.warMagePorosCaught++;
				break;
			case Enums.SpecialPoroType.Trap:
				key = StatisticsManager.numTrapPorosCaughtKey;
				PoroManager.instance.trapPorosCaught++;
				break;
			case Enums.SpecialPoroType.Fat:
				key = StatisticsManager.numFatPorosCaughtKey;
				PoroManager.instance.fatPorosCaught++;
				break;
			case Enums.SpecialPoroType.Poison:
				key = StatisticsManager.numPoisonPorosCaughtKey;
				PoroManager.instance.poisonPorosCaught++;
				break;
			case Enums.SpecialPoroType.Angel:
				key = StatisticsManager.numAngelPorosCaughtKey;
				PoroManager.instance.angelPorosCaught++;
				break;
		}

		if (!string.IsNullOrEmpty(key))
		{
			StatisticsManager.IncrementStatistic(key, false);
		}
		else
		{
			Debug.LogError("Huh??? speedType = " + this.speedType, this.gameObject);
		}

		if (poroType == Enums.SpecialPoroType.Angel)
		{
			EventManager.instance.QueueEvent(new AngelPoroCaughtEvent());
		}
	}

	private void SetBumpedStat()
	{
		string key = string.Empty;
		// Each bump sequence adds one to the row-bumped key for this poro's type and one to the
		// total row count.
		switch (poroType)
		{
			case Enums.SpecialPoroType.White:
			case Enums.SpecialPoroType.WhiteMinion:
				key = StatisticsManager.numWhiteRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Tan:
			case Enums.SpecialPoroType.TanMinion:
				key = StatisticsManager.numTanRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Brown:
			case Enums.SpecialPoroType.BrownMinion:
				key = StatisticsManager.numBrownRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.WhiteGraffiti:
				key = StatisticsManager.numWhiteGraffitiRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.TanGraffiti:
				key = StatisticsManager.numTanGraffitiRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.BrownGraffiti:
				key = StatisticsManager.numBrownGraffitiRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Armor:
				key = StatisticsManager.numArmoredRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Mage:
				key = StatisticsManager.numMageRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Fire:
				key = StatisticsManager.numFireRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Ghost:
				key = StatisticsManager.numGhostRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Pirate:
				key = StatisticsManager.numPirateRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.WarMage:
				key = StatisticsManager.numWarMageRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Trap:
				key = StatisticsManager.numTrapRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Fat:
				key = StatisticsManager.numFatRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Poison:
				key = StatisticsManager.numPoisonRowsBumpedKey;
				break;
			case Enums.SpecialPoroType.Angel:
				key = StatisticsManager.numAngelRowsBumpedKey;
				break;
		}
		StatisticsManager.IncrementStatistic(key, false);
		PoroManager.instance.numRowsBumped++;
	}

	public void PowerupDestruction()
	{
		// Values are set for powerup scoring before the text and coin effects are created.
		// DestroyPoro(true) then removes the poro without refilling the lane.
		iAmPoro.SetScoreAndGoldValues(false);
		myAnimation.CreateTextEffects(true, 0f);
		myAnimation.CreateCoins(0f);
		DestroyPoro(true);
		barrier.ActivateSelf(false);
		mage.EndSelf();

		// The beam spawns at the poro's "teleport beam" child, follows the camera target and
		// unspawns once its animation completes.
		GameObject teleportBeam = PrefabManager.instance.ObjectPool("poroTeleportBeam").Spawn(myTransform.FindChild("teleport beam").position,
			Quaternion.identity);
		FollowTargetScript beamFollow = teleportBeam.GetComponent<FollowTargetScript>();
		beamFollow.target = CameraManager.instance.cameraTarget;
		beamFollow.enabled = true;
		teleportBeam.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
	}

	public void HandleBumping(bool overridePositioning, SpawnManager spawn, int i, Transform source, float additionalOffset, bool addMustaches,
		RunBackToRightSideBehavior l_poroBeingBumped, int l_poroBeingBumpedIndex)
	{
		// Only objects whose name contains "poro" react, and static poros are skipped. A poro is
		// bumped when overridePositioning or snax applies, or when its box's right edge reaches
		// the player box's left edge. For example, a poro at x 1.0 with center 0 and size 0.4 has
		// a right edge of 1.2, and a player at x 1.0 with center 0.1 and width 0.4 has a left edge
		// of 0.9, so it is bumped.
		if (this.gameObject.name.Contains("poro"))
		{
			if (speedType != Enums.PoroSpeed.Static &&
						(overridePositioning || snax.enabled || myTransform.position.x + box.center.x + box.size.x / 2 >=
							playerTransform.position.x + playerBumpHitBoxCenter - playerBumpHitBoxWidth / 2))
			{
				HandleBumpingHelper(spawn, i, source, additionalOffset, addMustaches, l_poroBeingBumped, l_poroBeingBumpedIndex);
			}
		}
	}

	private void HandleBumpingHelper(SpawnManager spawn, int i, Transform source, float additionalOffset, bool addMustaches,
		RunBackToRightSideBehavior l_poroBeingBumped, int l_poroBeingBumpedIndex)
	{
		// A grabbed poro is only stopped and never given a bump destination.
		if (!hasStartedSqueeze)
		{
			run.enabled = false;

			// A poro that is already bumping keeps its destination, so repeated bumps do not reset
			// it.
			if (!bump.enabled)
			{
				if (l_poroBeingBumped != null)
				{
					int diff = spawn.NumSpacesBetween(i, l_poroBeingBumpedIndex);
					// Spaces this poro behind the reference poro by 0.35 per slot. For example, a
					// reference offset of 1.0 with 2 slots between gives 0.3.
					bump.destinationOffset = l_poroBeingBumped.destinationOffset - 0.35f * diff;
				}
				else
				{
					// Without a reference poro, the offset is this poro's x distance from the poro
					// that started the bump.
					bump.destinationOffset = myTransform.position.x - source.position.x;
				}
				bump.destinationOffset += additionalOffset;

				// A nonzero additional offset switches the bump to time-independent speed.
				bump.speedIndependentOfTime = additionalOffset != 0;
				bump.enabled = true;
			}

			if (iAmPoro.poroType == Enums.SpecialPoroType.Pirate)
			{
				if (!barrier.isActive || UpgradeManager.instance.canGrabMagic)
				{
					// A pirate takes one hit per bump until it reaches its hit count, subject to
					// the same barrier rule as armor.
					if (pirate.currentHits < pirate.numHits)
					{
						pirate.HitPoro();
					}
				}
			}

			if (addMustaches)
			{
				mustache.enabled = true;
			}
		}
		else
		{
			run.enabled = false;
			bump.enabled = false;
		}
	}
}
