/*
 * Handles what a grab hook does when its trigger touches grabbable objects: poros, pickups, the
 * Singed shield and bosses. Trigger callbacks pass objects on the grabbable layer to
 * CheckCollision, which runs BaseCollisionLogic grabStrength times. Each run goes through
 * StartSingleCollision, which counts a grab, starts the grab's wait timer, and then either
 * prepares the target for squeezing or strips armor, ice or shields, or bumps, stuns or punches
 * instead. FinishCollisions later replays the stored collidedObject through FinishSingleCollision
 * to squeeze it. The counters, collidedObject and the grabbed-layer fields carry state between
 * these two phases until Init resets them.
 */
using UnityEngine;

public class GrabCollisionBehavior : MonoBehaviour 
{
	#region INSPECTOR AND PUBLIC VARS
	/// <summary>
	/// Grabs counted on the current target; CheckCollision stops acting once this reaches
	/// UpgradeManager grabStrength.
	/// </summary>
	private int numGrabs;
	/// <summary>
	/// How many of those grabs FinishSingleCollision has completed; once it catches up with
	/// numGrabs, collidedObject is cleared.
	/// </summary>
	private int numGrabsFinished;
	/// <summary>
	/// Target of the current grab; in the Nautilus case the paired hook reads it through otherGrab.
	/// </summary>
	public GameObject collidedObject;
	#endregion
	#region PROTECTED AND PRIVATE VARS
	protected float timeLeftInPause;

	/// <summary>
	/// The layer removed by the current grab, and in the matching index field the grab count at
	/// which it was taken. FinishSingleCollision clears each pair when the finish count reaches
	/// that index, and while any layer is set it does not squeeze the poro.
	/// </summary>
	protected GameObject grabbedArmor;
	protected GameObject grabbedIce;
	protected GameObject grabbedShield;
	protected int grabbedArmorIndex;
	protected int grabbedIceIndex;
	protected int grabbedShieldIndex;

	protected GrabExpandBehavior grab;
	protected GrabRetractBehavior retract;
	protected Transform myTransform;
	protected Transform player;
	protected StunnedBehavior stunned;
	protected FireBehavior playerFire;
	protected tk2dSprite sprite;
	protected MeshRenderer mesh;
	protected PoroCollisionBehavior collision;
	protected GameObjectPool hitFlashPool;
	/// <summary>
	/// Set by FinishCollisions so that it runs once per grab until Init clears it.
	/// </summary>
	protected bool isFinished;
	/// <summary>
	/// The second hook; StartSingleCollision reads it only when the base champion is Nautilus.
	/// </summary>
	public GrabCollisionBehavior otherGrab;
	protected Transform cameraTransform;
	#endregion

	void Awake()
	{
		myTransform = transform;

		// For Nautilus the collider sits on a child of the object holding the grab components and
		// sprite, so those are looked up on the parent; otherwise they are on this object.
		player = myTransform.FindUppermostParent();
		if (!player.name.Contains("nautilus"))
		{
			grab = GetComponent<GrabExpandBehavior>();
			retract = GetComponent<GrabRetractBehavior>();
		}
		else
		{
			grab = myTransform.parent.GetComponent<GrabExpandBehavior>();
			retract = myTransform.parent.GetComponent<GrabRetractBehavior>();
		}
		stunned = myTransform.FindUppermostParent().GetComponent<StunnedBehavior>();
		playerFire = myTransform.parent.GetComponent<FireBehavior>();

		Transform spriteTransform;
		if (!player.name.Contains("nautilus"))
		{
			spriteTransform = myTransform.Find("sprite");
		}
		else
		{
			spriteTransform = myTransform.parent.Find("sprite");
		}
		sprite = spriteTransform.GetComponent<tk2dSprite>();
		// Thresh and arcade hooks render through a "front" child of the sprite; both
		// CheckCollision and FinishSingleCollision test this mesh's enabled flag.
		if (myTransform.parent.name.Contains("thresh") || myTransform.parent.name.Contains("arcade"))
		{
			mesh = spriteTransform.Find("front").GetComponent<MeshRenderer>();
		}
		else
		{
			mesh = spriteTransform.GetComponent<MeshRenderer>();
		}

		hitFlashPool = PrefabManager.instance.ObjectPool("hitFlash");

		cameraTransform = Camera.main.transform;

		// Init must also run before each new grab. Once numGrabs reaches grabStrength
		// CheckCollision ignores further contacts, and FinishCollisions does nothing while
		// isFinished is set.
		Init();
	}

	/// <summary>
	/// Ininializes the collision behavior.
	/// </summary>
	public virtual void Init()
	{
		numGrabs = 0;
		numGrabsFinished = 0;
		collidedObject = null;
        isFinished = false;
	}

	void OnTriggerEnter(Collider trig)
	{
		// Tests the object's layer bit against the grabbable mask; for example, layer 8 is bit
		// 256.
		if ((Constants.instance.GRABBABLE_LAYER.value & (1 << trig.gameObject.layer)) != 0)
		{
			CheckCollision(trig.gameObject);
		}
	}

	/// <summary>
	/// Repeats the check on every physics step while the objects overlap; the numGrabs guard in
	/// CheckCollision makes this a no-op once the grab is full.
	/// </summary>
	void OnTriggerStay(Collider trig)
	{
		if ((Constants.instance.GRABBABLE_LAYER.value & (1 << trig.gameObject.layer)) != 0)
		{
			CheckCollision(trig.gameObject);
		}
	}

	/// <summary>
	/// Checks whether <c>obj</c> is able to be grabbed and handles collision.
	/// </summary>
	/// <param name="trig">Trig.</param>
	public virtual void CheckCollision(GameObject trig)
	{
		// Only hooks named "grab" or with no children act, and only while the sprite is visible
		// and the expand behaviour has not finished.
		if (numGrabs < UpgradeManager.instance.grabStrength)
		{
			if (myTransform.name == "grab" || myTransform.childCount < 1)
			{
				if (mesh.enabled && !grab.grabFinished)
				{
					// The paired calls plus the trailing call make exactly grabStrength calls:
					// strength 1 gives 0 + 1, strength 2 gives 2 + 0, strength 3 gives 2 + 1, and
					// strength 4 gives 4 + 0. Each call feeds the updated counters into the next.
					int i = 0;
					for (i = 0; i < UpgradeManager.instance.grabStrength - 1; i += 2)
					{
						int[] arr = BaseCollisionLogic(numGrabs, numGrabsFinished, trig);
						numGrabs = arr[0];
						numGrabsFinished = arr[1];

						arr = BaseCollisionLogic(numGrabs, numGrabsFinished, trig);
						numGrabs = arr[0];
						numGrabsFinished = arr[1];
					}
					if (i != UpgradeManager.instance.grabStrength)
					{
						int[] arr = BaseCollisionLogic(numGrabs, numGrabsFinished, trig);
						numGrabs = arr[0];
						numGrabsFinished = arr[1];
					}
				}
			}
		}
	}

	protected int[] BaseCollisionLogic(int grabs, int grabsFinished, GameObject trig)
	{
		// Poros are recognised by their clone name. For other objects the poro components stay
		// null and every ghost check is false.
		bool isPoro = trig.name.Contains("poro(Clone)");
		PoroCollisionBehavior collision = isPoro ? trig.GetComponent<PoroCollisionBehavior>() : null;
		bool isGhostPoro = isPoro && collision.iAmPoro.poroType == Enums.SpecialPoroType.Ghost;
		BarrieredPoroBehavior barrier = isPoro ? collision.barrier : null;
		bool barrierIsActive = barrier != null && barrier.isActive && !UpgradeManager.instance.canGrabMagic;
		RunBackToRightSideBehavior bump = isPoro ? collision.bump : null;
		bool isBumped = bump != null && bump.enabled;

		//might get hurt by the ghost poro if they aren't in ghost form, but not if otherwise
		if (!isGhostPoro || 
			(isGhostPoro && (isBumped || barrierIsActive || collision.hasStartedSqueeze || ChampionManager.instance.player.name.Contains("thresh"))))
		{
			// The ghost event fires only when the poro was caught through the squeeze or Thresh
			// case, not when a bump or active barrier let it through.
			if (isGhostPoro && !isBumped && !barrierIsActive)
			{
				EventManager.instance.QueueEvent(new GhostPoroCaughtInGhostFormEvent());
			}
			collidedObject = trig;
			return StartSingleCollision(grabs, grabsFinished, collidedObject);
		}
		//dodged the ghost poro
		else
		{
			// On a dodge the counters are forced to grabStrength, but the remaining loop calls in
			// CheckCollision can reach this branch again. That is why the 10 particles are divided
			// per call: strength 2 emits 5 twice, and strength 3 emits 3 three times.
			trig.GetComponent<FadeInOrOutSpriteBehavior>().enabled = true;
			trig.transform.Find("ghost particles").GetComponent<ParticleSystem>().Emit(10 / UpgradeManager.instance.grabStrength);
			return new int[] { UpgradeManager.instance.grabStrength, UpgradeManager.instance.grabStrength };
		}
	}

	protected int[] StartSingleCollision(int grabs, int grabsFinished, GameObject obj)
	{
		// While the static minionInAir flag is set, or once grabs reaches grabStrength, the
		// counters are returned unchanged.
		if (grabs < UpgradeManager.instance.grabStrength && !PoroCollisionBehavior.minionInAir && obj != null)
		{
			if (ChampionManager.instance.player.name.Contains("thresh"))
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_HOOK_SOUND, 0.25f);
			}
			grabs++;
			switch (ChampionManager.instance.currentBaseChampion)
			{
			case Enums.BasePlayableChampions.Nautilus:
				// Nautilus starts waiting only when both hooks hold a target; otherwise its grab
				// keeps going.
				if (collidedObject != null && otherGrab.collidedObject != null)
				{
					grab.hasStartedWaiting = true;
					grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
					EventManager.instance.QueueEvent(new MultiplePorosCaughtEvent());
				}
				break;
			//thresh keeps his current grab status
			case Enums.BasePlayableChampions.Thresh:
				break;
			default:
				// Other champions start the post-grab wait timer on the first hit.
				grab.hasStartedWaiting = true;
				grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
				break;
			}
			if (obj.name.Contains("poro(Clone)"))
			{
				PoroCollisionBehavior collision = obj.GetComponent<PoroCollisionBehavior>();
				BarrieredPoroBehavior barrier = collision.barrier;
				// The magic upgrade grabs through an active barrier; without it, the else branch
				// below punches the barrier.
				if (!barrier.isActive || UpgradeManager.instance.canGrabMagic)
				{
					FirePoroOnOffBehavior fire = collision.fire;
					// A burning poro grabbed without the fire upgrade stuns the player and is not
					// pulled.
					if (fire.enabled && fire.isOn && !UpgradeManager.instance.canGrabFire)
					{
						stunned.enabled = true;

						string statisticKey = StatisticsManager.numPorosGrabbedOnFireKey;
						StatisticsManager.IncrementStatistic(statisticKey);

						EventManager.instance.QueueEvent(new PlayerHitFireEvent());
					}
					else
					{
						PiratePoroBehavior pirate = collision.pirate;
						// A pirate poro with hits left is knocked back in its lane instead.
						// Setting both counters to grabStrength stops further counting and makes
						// FinishSingleCollision skip it.
						if (pirate.enabled && pirate.currentHits < pirate.numHits)
						{
							collision.BumpPoros(collision.moveToLane.currentLane, false, false);
							grabs = grabsFinished = UpgradeManager.instance.grabStrength;
							grab.hasStartedWaiting = true;
							grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
							grab.EndSelf();
						}
						else
						{
							ArmoredPoroBehavior armor = collision.armor;
							IcePoroBehavior ice = collision.ice;
							ShieldedPoroBehavior shield = collision.shield;
							// The poro is pulled only when it has no armor, intact ice or shield
							// layer; a missing component counts as having no layer.
							if ((armor == null || armor.topArmor == null) && (ice == null || ice.ice == null || ice.iceIsDestroyed) &&
								(shield == null || shield.topShield == null))
							{
								collision.adjustZ.enabled = false;
								collision.PrepSqueeze(myTransform);

								if (TutorialSequenceBehavior.instance.enabled && TutorialSequenceBehavior.instance.hasShownLeft)
								{
									TutorialSequenceBehavior.instance.numGrabs++;
								}
							}
							else
							{
								if (armor != null && armor.topArmor != null)
								{
									// When a new layer is taken, its index moves to the current
									// grab count. Repeated calls that see the same layer keep the
									// earlier index.
									if (grabbedArmor == null || grabbedArmor != armor.topArmor)
									{
										grabbedArmorIndex = grabs;
									}
									grabbedArmor = armor.topArmor;
									armor.RemoveTopArmor();
									armor.DestroyArmor(grabbedArmor);

									string statisticKey = StatisticsManager.numPorosGrabbedWithArmorKey;
									StatisticsManager.IncrementStatistic(statisticKey);
								}
								if (ice != null && ice.ice != null)
								{
									if (grabbedIce == null || grabbedIce != ice.ice)
									{
										grabbedIceIndex = grabs;
									}
									grabbedIce = ice.ice;
									ice.DestroyIce();
								}
								if (shield != null && shield.topShield != null)
								{
									if (grabbedShield == null || grabbedShield != shield.topShield)
									{
										grabbedShieldIndex = grabs;
									}
									grabbedShield = shield.topShield;
									shield.RemoveTopShield();
									shield.DestroyShield(grabbedShield);
								}
								// Thresh keeps the hook going after a layer is stripped; other
								// champions end the grab.
								if (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Thresh)
								{
									grab.EndSelf();
								}
							}
						}
					}
				}
				else
				{
					// Bump distance comes from the poro's x relative to the camera, shifted to the
					// lane centre and row. A poro 2 units right of the camera gives 2 + 1 - 1.45 =
					// 1.55.
					float xPosOfPoro = obj.transform.position.x - cameraTransform.position.x;
					float translateDist = xPosOfPoro + 1f; //+1 to move it to center point of lane
					float translateDistRowOffset = translateDist - 1.45f;
					collision.BumpPoros(collision.moveToLane.currentLane, false, false, translateDistRowOffset);
					grabs = grabsFinished = UpgradeManager.instance.grabStrength;
					grab.hasStartedWaiting = true;
					grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
					grab.EndSelf();
					ShowHitFlash(obj);

					string statisticKey = StatisticsManager.numPorosGrabbedWithBarrierKey;
					StatisticsManager.IncrementStatistic(statisticKey);

					EventManager.instance.QueueEvent(new PlayerPunchedBarrierEvent());
					BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_PUNCH_BARRIER_SOUND, 0.5f);
				}
			}
			else if (obj.name.Contains("shield"))
			{
				// Shields react only during the Singed fight; with any other boss the grab just
				// counts.
				if (BossManager.instance.currentBoss == Enums.BossType.Singed)
				{
					BossManager.instance.currentBossObject.transform.Find("sprites/shield").GetComponent<SingedShieldCollisionBehavior>().OnShieldHit();
					grab.hasStartedWaiting = true;
					grab.timeLeftToEnd = grab.timeToWaitAfterMiss;

					grab.EndSelf();

					obj = null;
					grabs = grabsFinished = UpgradeManager.instance.grabStrength;
				}
			}
			else if (obj.name.Contains("minionInPoroSuit"))
			{
				obj.GetComponent<MinionInPoroSuitCollisionBehavior>().PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("powerup"))
			{
				obj.GetComponent<PowerupCollisionBehavior>().PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("extraLifePickup"))
			{
				obj.GetComponent<ExtraLifePickupCollisionBehavior>().PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("standBehindBraumPickup"))
			{
				obj.GetComponent<StandBehindBraumPickupCollisionBehavior>().PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("poroSnaxPickup"))
			{
				obj.GetComponent<PoroSnaxPickupCollisionBehavior>().PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("pirateCoin"))
			{
				obj.GetComponent<PirateCoinCollisionBehavior>().PrepSqueeze(myTransform);
			}
			else
			{
				// Anything else is handled as a boss, and its depth sorting is frozen while it is
				// held.
				AdjustZPositionBasedOnYPosition adjust = obj.GetComponent<AdjustZPositionBasedOnYPosition>();
				if (adjust != null)
				{
					adjust.enabled = false;
				}

				AnnieMoltenShieldBehavior shield = obj.GetComponent<AnnieMoltenShieldBehavior>();
				// An active molten shield stuns the player instead of letting the grab go through.
				if (shield != null && shield.isOn)
				{
					stunned.enabled = true;
				}
				else
				{
					obj.GetComponent<BossCollisionBehavior>().PrepSqueeze(myTransform);

					// If the boss's health is at or below zero after this call, the fight-ended
					// event is queued on every such call.
					if (BossManager.instance.currentManager.currentHealth <= 0)
					{
						EventManager.instance.QueueEvent(new BossFightEndedEvent(BossManager.instance.currentBoss));
						// A strong grab runs this more than once; the kill is counted once.
						if (!BossDefeatEffectManager.instance.enabled)
						{
							BossManager.instance.CheckForConsecutiveKills();
							BossDefeatEffectManager.instance.enabled = true;
						}
					}
				}
			}
		}
		// Callers copy these back into numGrabs and numGrabsFinished.
		return new int[] { grabs, grabsFinished };

	}
	
	/// <summary>
	/// Each pass finishes one grab, so grabStrength passes finish every counted grab; after that
	/// collidedObject is cleared and later passes skip.
	/// </summary>
	public virtual void FinishCollisions()
	{
		if (!isFinished)
		{
			for (int i = 0; i < UpgradeManager.instance.grabStrength; i++)
			{
				if (collidedObject != null)
				{
					numGrabsFinished = FinishSingleCollision(numGrabs, numGrabsFinished, collidedObject);

					if (numGrabsFinished >= numGrabs)
					{
						collidedObject = null;
					}
				}
			}
			isFinished = true;
		}
	}

	protected int FinishSingleCollision(int grabs, int grabsFinished, GameObject obj)
	{
		// Nothing finishes unless the grab reached full strength, and each call finishes one
		// counted grab.
		if (grabs >= UpgradeManager.instance.grabStrength && grabsFinished < grabs)
		{
			grabsFinished++;
			// While a layer taken by this grab is still recorded, the poro is not squeezed. Each
			// record is cleared when the finish count reaches its index.
			if (mesh.enabled && obj.name.Contains("poro(Clone)"))
			{
				PoroCollisionBehavior collisionCtrl = obj.GetComponent<PoroCollisionBehavior>();
				BarrieredPoroBehavior barrier = collisionCtrl.barrier;
				if (!barrier.isActive)
				{
					if (grabbedArmor == null && grabbedIce == null && grabbedShield == null)
					{
						collisionCtrl.SqueezeSelf();
						// The movement hand-off happens only on the last finish, once per grab,
						// even though SqueezeSelf runs on every finish.
						if (grabsFinished == grabs)
						{
							BossManager.instance.GrabPoroForMovement();
						}
					}
					else
					{
						if (grabbedArmor != null && grabbedArmorIndex == grabsFinished) {
							grabbedArmor = null;
							grabbedArmorIndex = 0;
						}
						if (grabbedIce != null && grabbedIceIndex == grabsFinished) {
							grabbedIce = null;
							grabbedIceIndex = 0;
						}
						if (grabbedShield != null && grabbedShieldIndex == grabsFinished) {
							grabbedShield = null;
							grabbedShieldIndex = 0;
						}
					}
				}
			}
			else if (obj.name.Contains("minionInPoroSuit"))
			{
				obj.GetComponent<MinionInPoroSuitCollisionBehavior>().SqueezeSelf();
			}
			else if (obj.name.Contains("powerup"))
			{
				obj.GetComponent<PowerupCollisionBehavior>().SqueezeSelf();
			}
			else if (obj.name.Contains("extraLifePickup"))
			{
				obj.GetComponent<ExtraLifePickupCollisionBehavior>().SqueezeSelf();
			}
			else if (obj.name.Contains("standBehindBraumPickup"))
			{
				obj.GetComponent<StandBehindBraumPickupCollisionBehavior>().SqueezeSelf();
			}
			else if (obj.name.Contains("poroSnaxPickup"))
			{
				obj.GetComponent<PoroSnaxPickupCollisionBehavior>().SqueezeSelf();
			}
			else if (obj.name.Contains("pirateCoin"))
			{
				obj.GetComponent<PirateCoinCollisionBehavior>().SqueezeSelf();
			}
			else
			{
				obj.GetComponent<BossCollisionBehavior>().SqueezeSelf();
			}
		}
		return grabsFinished;
	}

	/// <summary>
	/// Spawns the hit flash at the position of <c>armor</c> and shakes the cameras.
	/// </summary>
	/// <param name="armor">Armor.</param>
	protected void ShowHitFlash(GameObject armor)
	{
		// The flash comes from the pooled hitFlash objects and unspawns after its animation; the
		// camera shake uses a small fixed force.
		GameObject flash = hitFlashPool.Spawn(armor.transform.position);
		flash.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;

		float shakeForce = 0.01f;
		CameraManager.instance.ShakeCameras(0f, false, true, false, 0f, shakeForce, 0f, 0.1f, shakeForce);
	}

	public virtual bool ShouldCheckForward(Transform t)
	{
		// True only for non-Nautilus players whose given transform has at most one child.
		return !player.name.Contains("nautilus") && t.childCount <= 1;
	}
}
