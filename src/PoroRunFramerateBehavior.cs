/*
 * Picks and times the poro's sprite animation on every soft update, reading the state of its
 * sibling run, bounce, ice and lane behaviours. Public flags such as startSqueeze, finishSqueeze,
 * startPull and startStuff are set elsewhere and move the poro through the grab sequence. Matching
 * *WasEnabled latches make each clip start on one tick only instead of restarting every tick.
 * AnimationCompleted handlers hooked onto the animator then spawn the poof, coins, trap or
 * powerup, or destroy the poro. OnEnable clears every flag and registers SoftUpdate with the soft
 * pause dispatcher, and OnDisable unregisters it.
 */
using UnityEngine;

public class PoroRunFramerateBehavior : MonoBehaviour
{
	public string color = "white";
	public string tongue = "big";
	public bool isGraffiti = true;
	Transform myTransform;
	tk2dSpriteAnimator animator;
	RunAwayFromPlayerBehavior run;
	RunBackToRightSideBehavior bounce;
	IcePoroBehavior ice;
	Enums.PoroSpeed speedType;
	/// <summary>
	/// Latches that record which clip has already been started, so SoftUpdate calls Play only on
	/// the first tick a state is entered.
	/// </summary>
	bool squeezeWasEnabled = false;
	bool pullWasEnabled = false;
	bool stuffWasEnabled = false;
	public bool runWasEnabled = false;
	bool bounceWasEnabled = false;
	/// <summary>
	/// Set by DetermineExplosionType, read by CreateCoins for the coin count, and cleared again at
	/// the end of CreateTextEffects.
	/// </summary>
	bool explosionWasBig = false;
	public bool startSqueeze = false;
	public bool finishSqueeze = false;
	public bool startPull = false;
	public bool startStuff = false;
	MoveToLaneBehavior lane;
	IAmPoroBehavior iAmPoro;
	PoroCollisionBehavior collision;
	/// <summary>
	/// Set at the end of the squeeze reward in OnSqueezeAnimationComplete, so the startStuff branch
	/// only runs that reward itself when it has not run yet.
	/// </summary>
	bool hasDoneSqueezeStuff = false;
	Transform player;
	Transform textEffectPanel;
	Camera mainCamera;
	Transform cameraTransform;

	void Awake()
	{
		myTransform = transform;
		animator = GetComponent<tk2dSpriteAnimator>();
		run = GetComponent<RunAwayFromPlayerBehavior>();
		bounce = GetComponent<RunBackToRightSideBehavior>();
		ice = GetComponent<IcePoroBehavior>();
		lane = GetComponent<MoveToLaneBehavior>();
		iAmPoro = GetComponent<IAmPoroBehavior>();
		collision = GetComponent<PoroCollisionBehavior>();
		player = ChampionManager.instance.playerTransform;
		// The panel may not exist yet; the lookup is retried in OnEnable and again in
		// CreateTextEffects.
		GameObject textEffectPanelObject = GameObject.Find("Text Effect Panel");
		if (textEffectPanelObject != null)
		{
			textEffectPanel = textEffectPanelObject.transform;
		}
		mainCamera = Camera.main;
		cameraTransform = mainCamera.transform;
	}

	void OnEnable()
	{
		startSqueeze = false;
		finishSqueeze = false;
		startPull = false;
		startStuff = false;
		squeezeWasEnabled = false;
		pullWasEnabled = false;
		stuffWasEnabled = false;
		runWasEnabled = false;
		bounceWasEnabled = false;
		explosionWasBig = false;
		hasDoneSqueezeStuff = false;
		if (textEffectPanel == null)
		{
			GameObject textEffectPanelObject = GameObject.Find("Text Effect Panel");
			if (textEffectPanelObject != null)
			{
				textEffectPanel = textEffectPanelObject.transform;
			}
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		runWasEnabled = false;
		bounceWasEnabled = false;
	}

	void SoftUpdate(GameObject dispatcher)
	{
		speedType = run.speedType;
		if (run.enabled)
		{
			if (run.matchCamera)
			{
				// Starts the bump run unless a clip with "bump" in its name is already playing, so
				// the bump jump is not cut short and the run is not restarted every tick. Clearing
				// runWasEnabled makes the normal run clip start again once matchCamera turns
				// false.
				if (animator.CurrentClip == null || (animator.CurrentClip != null && !animator.CurrentClip.name.Contains("bump")))
				{
					if (speedType != Enums.PoroSpeed.Ghost)
					{
						animator.Play(string.Format("{0}_bump_run{1}", color, isGraffiti ? "_graffiti" : string.Empty));
						animator.CurrentClip.fps = 15f;
					}
					else
					{
						animator.Play("ghost_intro_bump_run");
					}

					runWasEnabled = false;
				}
			}
			else if (!runWasEnabled)
			{
				if (speedType == Enums.PoroSpeed.Static)
				{
					animator.Stop();
					animator.Play(string.Format("{0}_sleep{1}", color, isGraffiti ? "_graffiti" : string.Empty));
				}
				else
				{
					// When run.time equals STATIC_TIME_ON_SCREEN, the idle clip plays instead and
					// no frame rate is set.
					if (run.time != Constants.instance.STATIC_TIME_ON_SCREEN)
					{
						// For example, color "white", tongue "big", ice disabled and graffiti on
						// gives "white_run_big_tongue_graffiti". With ice enabled the name becomes
						// "white_run_no_tongue_graffiti".
						animator.Play(string.Format("{0}_run_{1}_tongue{2}", color, !ice.enabled ? tongue : "no", isGraffiti ? "_graffiti" : string.Empty));
						// 20 fps is kept for the "angel" color and for any speed type that has no
						// case below.
						float fps = 20f;
						if (color != "angel")
						{
							switch (speedType)
							{
								case Enums.PoroSpeed.Slow:
									fps = 22.5f;
									break;

								case Enums.PoroSpeed.Medium:
									fps = 16.875f;
									break;

								case Enums.PoroSpeed.Fast:
									fps = 11.625f;
									break;

								case Enums.PoroSpeed.Armor:
									fps = 14.0625f;
									break;

								case Enums.PoroSpeed.Fire:
									fps = 19.6875f;
									break;

								case Enums.PoroSpeed.Mage:
									fps = 28.125f;
									break;

								case Enums.PoroSpeed.WarMage:
									fps = 30f;
									break;

								case Enums.PoroSpeed.Pirate:
									fps = 12.84375f;
									break;

								case Enums.PoroSpeed.Fat:
									fps = 9.1875f;
									break;
							}
						}
						animator.CurrentClip.fps = fps;
						// Plays again from the current clip time, so the frame rate just written
						// to the clip is used without jumping back to frame zero.
						animator.PlayFrom(animator.ClipTimeSeconds);
					}
					else
					{
						animator.Play(string.Format("{0}_idle", color));
					}

					//status effect
					if (speedType == Enums.PoroSpeed.Ghost)
					{
						GetComponent<OscillatingMovementBehavior>().enabled = true;
					}
				}

				// Makes x scale positive so the sprite is not mirrored; only the Thresh stuff
				// branch flips it negative.
				myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
				runWasEnabled = true;
				// Clearing the bounce latch lets a later bounce play its jump again.
				bounceWasEnabled = false;
			}
		}
		else if (bounce.enabled && !bounceWasEnabled)
		{
			// OnBumpAnimationComplete removes itself and switches back to the bump run once the
			// jump clip ends.
			animator.AnimationCompleted += OnBumpAnimationComplete;
			animator.Play(string.Format("{0}_bump_jump_not_shocked{1}", color, isGraffiti ? "_graffiti" : string.Empty));
			animator.CurrentClip.fps = 30f;
			animator.PlayFrom(animator.ClipTimeSeconds);
			myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
			runWasEnabled = false;
			bounceWasEnabled = true;
			if (speedType == Enums.PoroSpeed.Ghost)
			{
				GetComponent<OscillatingMovementBehavior>().enabled = false;
			}
		}
		else if (startSqueeze && !finishSqueeze && !startPull && !startStuff)
		{
			// For example, color "white", a Static poro and a player named "blitz" give
			// "white_sleep_pre_squeeze". Any other player adds "_nautilus". startSqueeze is
			// cleared here, so this clip plays once.
			animator.Play(color + (speedType == Enums.PoroSpeed.Static ? "_sleep" : string.Empty)
				+ "_pre_squeeze" + (player.name.Contains("blitz") ? string.Empty : "_nautilus")
				+ (isGraffiti ? "_graffiti" : string.Empty));
			myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
			startSqueeze = false;
		}
		else if (finishSqueeze && !startPull && !startStuff)
		{
			if (!squeezeWasEnabled)
			{
				// When this squeeze clip finishes, OnSqueezeAnimationComplete runs the reward: the
				// poof, coins, and a trap or powerup.
				animator.AnimationCompleted += OnSqueezeAnimationComplete;
				animator.Play(color + (speedType == Enums.PoroSpeed.Static ? "_sleep" : string.Empty) 
					+ "_squeeze" + (player.name.Contains("blitz") ? string.Empty : "_nautilus")
					+ (isGraffiti ? "_graffiti" : string.Empty));
				animator.PlayFrom(animator.ClipTimeSeconds);
				myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
				squeezeWasEnabled = true;
			}
		}
		else if (startPull && !startStuff)
		{
			if (!pullWasEnabled)
			{
				animator.Play(color + (speedType == Enums.PoroSpeed.Static ? "_sleep" : string.Empty) 
					+ "_pull" + (player.name.Contains("blitz") ? string.Empty : "_nautilus")
					+ (isGraffiti ? "_graffiti" : string.Empty));
				animator.CurrentClip.fps = 30f;
				animator.PlayFrom(animator.ClipTimeSeconds);
				myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
				pullWasEnabled = true;
			}
		}
		else if (startStuff)
		{
			if (!stuffWasEnabled)
			{
				if (!hasDoneSqueezeStuff)
				{
					// Runs the squeeze reward directly if stuffing starts before it ran. The null
					// clip passes the clip-name check, and the null animator skips the
					// unsubscribe.
					OnSqueezeAnimationComplete(null, null);
				}

				animator.AnimationCompleted += OnStuffAnimationComplete;
				if (GetComponent<TrapPoroBehavior>().enabled)
				{
					GetComponent<TrapPoroBehavior>().enabled = false;
				}

				// Suffix: a player named "blitz" gets none, a player named "thresh" gets
				// "_thresh", and anyone else gets "_nautilus".
				animator.Play(color + (speedType == Enums.PoroSpeed.Static ? "_sleep" : string.Empty) 
					+ "_stuff" + (player.name.Contains("blitz") ? string.Empty : (player.name.Contains("thresh") ? "_thresh" : "_nautilus")) 
					+ (isGraffiti ? "_graffiti" : string.Empty));
				animator.CurrentClip.fps = 20f;
				animator.PlayFrom(animator.ClipTimeSeconds);
				// The poro is mirrored (negative x scale) for Thresh and faces normally for every
				// other champion.
				if (ChampionManager.instance.player.name.Contains("thresh"))
				{
					myTransform.localScale = new Vector3(-Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
				}
				else
				{
					myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
				}
				stuffWasEnabled = true;
			}
		}
		if (!SoftPauseScript.softPaused)
		{
			// When the game speed is zero or below, run clips freeze. Static poros and squeeze,
			// pull and stuff clips keep animating. None of this runs while soft paused.
			if (SpeedManager.instance.currentSpeed <= 0f)
			{
				string clipName = animator.CurrentClip.name;
				if (speedType != Enums.PoroSpeed.Static && !clipName.Contains("squeeze") && !clipName.Contains("pull") && !clipName.Contains("stuff"))
				{
					animator.Pause();
				}
				else
				{
					animator.Resume();
				}
			}
			else
			{
				animator.Resume();
			}
		}
	}

	void OnSqueezeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Null when called directly from the stuff branch in SoftUpdate rather than raised as an
		// animator event.
		if (animator != null)
		{
			animator.AnimationCompleted -= OnSqueezeAnimationComplete;
		}
		// The reward runs for a null clip or a main squeeze clip. A clip such as
		// "white_pre_squeeze" contains "pre" and is ignored.
		if (clip == null || (clip.name.Contains("squeeze") && !clip.name.Contains("pre")))
		{
			// Must run before CreateCoins, because it sets explosionWasBig, which decides the coin
			// count.
			DetermineExplosionType();
			GameObjectPool go = PrefabManager.instance.ObjectPool("poroGrabPoof");
			GameObject poof = go.Spawn(new Vector3(myTransform.position.x, myTransform.position.y, -12f), Quaternion.identity);
			UnspawnAfterAnimationCompleteBehavior unspawn = poof.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			unspawn.enabled = true;
			FollowTargetScript follow = poof.GetComponent<FollowTargetScript>();
			follow.target = CameraManager.instance.cameraTarget;
			follow.enabled = false;
			follow.enabled = true;
			CreateCoins();
			if (GetComponent<TrapPoroBehavior>().enabled)
			{
				GetComponent<TrapPoroBehavior>().HideTrap();
				CreateTrap();
			}
			else
			{
				// A powerup is offered only when none exists and the lane has no poros left once
				// the grabbed ones are discounted.
				if (!PowerupManager.instance.powerupExists)
				{
					//check for powerups
					int porosInLane = NumPorosInLaneForPowerup(lane.currentLane);
					if (porosInLane <= 0)
					{
						if (PowerupManager.instance.HasMetLifeOrBraumConditions())
						{
							PowerupManager.instance.CreatePowerup(true, myTransform, lane.currentLane);
						}
						else if (PowerupManager.instance.HasMetSnaxOrTeleportConditions())
						{
							PowerupManager.instance.CreatePowerup(false, myTransform, lane.currentLane);
						}
					}
				}
			}

			hasDoneSqueezeStuff = true;
		}
	}

	void OnStuffAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= OnStuffAnimationComplete;
		// The stuff clip is the last step of the grab sequence; the poro is removed when it ends.
		collision.DestroyPoro(false);
	}

	void DetermineExplosionType()
	{
		// Every spawn manager is told about this lane's spawn index through CheckCombo before
		// canFinishCombo is read below.
		SpawnManager spawn = LaneManager.instance.spawns[lane.currentLane];
		int porosInLane = NumPorosInLaneForPowerup(lane.currentLane);

		for (int i = 0; i < LaneManager.instance.spawns.Length; i++)
		{
			SpawnManager spawnI = LaneManager.instance.spawns[i];
			spawnI.CheckCombo(spawn.index);
		}
		// Used when the spawn has no patterns. With this default, a non-Static poro can never get
		// the big explosion.
		Enums.PoroPattern pattern = Enums.PoroPattern.ThreeWithAltSpaces;
		if (spawn.patterns.Count > 0)
		{
			pattern = spawn.patterns[0];
		}
		// Static poros always explode big. Others explode big only when the lane is empty, the
		// first pattern is not ThreeWithAltSpaces, and the spawn can finish the combo.
		if (speedType == Enums.PoroSpeed.Static || (porosInLane == 0 && pattern != Enums.PoroPattern.ThreeWithAltSpaces && spawn.canFinishCombo))
		{
			explosionWasBig = true;
			// A row clear bonus is counted at most once per spawn and never for Static, Mage or
			// Ghost poros.
			if (speedType != Enums.PoroSpeed.Static && speedType != Enums.PoroSpeed.Mage && speedType != Enums.PoroSpeed.Ghost && !spawn.hasAssignedRowClearBonus)
			{
				LaneManager.instance.numRowClearBonuses++;
				spawn.hasAssignedRowClearBonus = true;
				// A Trap poro's increment is undone whenever the total is at or above
				// NUM_ROW_CLEARS_FOR_POWERUP, so Traps alone cannot reach it.
				if (LaneManager.instance.numRowClearBonuses >= Constants.instance.NUM_ROW_CLEARS_FOR_POWERUP && speedType == Enums.PoroSpeed.Trap)
				{
					LaneManager.instance.numRowClearBonuses--;
				}
			}
		}
	}

	public void CreateCoins(float xOffset = 0)
	{
		GameObjectPool go = PrefabManager.instance.ObjectPool("poroGrabCoin");
		// The spawn position has the camera position subtracted, making it camera-relative, and x
		// is shifted by -0.1 plus xOffset.
		GameObject coins = go.Spawn(new Vector3(myTransform.position.x - 0.1f + xOffset, myTransform.position.y, myTransform.position.z) - CameraManager.instance.main.transform.position);
		PoroGrabCoinMagnetManagerBehavior magnet = coins.GetComponent<PoroGrabCoinMagnetManagerBehavior>();
		// A big explosion or a Pirate poro gives 7 coins 0.02 s apart; otherwise 3 coins 0.04 s
		// apart.
		magnet.numCoins = explosionWasBig || speedType == Enums.PoroSpeed.Pirate ? 7 : 3;
		magnet.timeBetweenStaggers = explosionWasBig || speedType == Enums.PoroSpeed.Pirate ? 0.02f : 0.04f;
		magnet.magnetPoint =CameraManager.instance.goldMagnetAnchor;
		magnet.enabled = true;
	}

	void CreateTrap()
	{
		//create the trap at our position
		int currentLane = lane.currentLane;
		GameObjectPool go = PrefabManager.instance.ObjectPool("yordleSnapTrap");
		GameObject trap = go.Spawn(myTransform.position);
		MoveToLaneBehavior moveToLane = trap.GetComponent<MoveToLaneBehavior>();
		moveToLane.currentLane = currentLane;
		moveToLane.enabled = false;
		RunAwayFromPlayerBehavior runAway = trap.GetComponent<RunAwayFromPlayerBehavior>();
		runAway.SetType(Enums.SpecialPoroType.Static, false);
		runAway.enabled = true;
		FollowTargetScript follow = trap.GetComponent<FollowTargetScript>();
		follow.target = CameraManager.instance.cameraTarget;
		follow.enabled = true;
		// The shadow sits 0.0625 below the lane. For a lane at y 1.0, baseY is 0.9375.
		float shadowY = -0.0625f;
		FallToLaneBehavior fall = trap.GetComponent<FallToLaneBehavior>();
		fall.currentLane = currentLane;
		fall.shadowY = shadowY;
		fall.enabled = false;
		fall.enabled = true;
		ShadowBehavior shadow = trap.GetComponent<ShadowBehavior>();
		shadow.followParent = false;
		shadow.followBlitz = false;
		shadow.baseY = LaneManager.instance.lanes[currentLane].transform.position.y + shadowY;
		shadow.enabled = true;
		//do animation
		tk2dSpriteAnimator animator = trap.GetComponent<tk2dSpriteAnimator>();
		animator.Play("snap_trap_open");

		// Adding the trap to the lane contents makes it count in NumPorosInLaneForPowerup for this
		// lane.
		LaneManager.instance.spawns[currentLane].laneContents.Add(trap);
	}

	public void CreateTextEffects(bool fromPowerup, float xOffset = 0)
	{
		Transform grab = player.Find("grab");
		// A gold value of 0 means none has been computed yet, so SetScoreAndGoldValues(false)
		// fills it in first.
		int goldValue = iAmPoro.goldValue;
		if (goldValue == 0)
		{
			iAmPoro.SetScoreAndGoldValues(false);
			goldValue = iAmPoro.goldValue;
		}
		// A glittering poro pays double; for example 5 gold becomes 10.
		goldValue *= !collision.wasGlittering ? 1 : 2;
		//get all the poro's in thresh's mouth
		if (!fromPowerup)
		{
			if (player.name.Contains("thresh"))
			{
				// For Thresh, the total is the sum over every "poro(Clone)" child of grab, each
				// filled in lazily and doubled if glittering. This poro counts only if it is one
				// of those children.
				goldValue = 0;
				for (int i = 0; i < grab.childCount; i++)
				{
					Transform child = grab.GetChild(i);
					if (child.name.Contains("poro(Clone)"))
					{
						int porovalue = child.GetComponent<IAmPoroBehavior>().goldValue;
						if (porovalue == 0)
						{
							child.GetComponent<IAmPoroBehavior>().SetScoreAndGoldValues(false);
							porovalue = child.GetComponent<IAmPoroBehavior>().goldValue;
						}
						porovalue *= !child.GetComponent<PoroCollisionBehavior>().wasGlittering ? 1 : 2;
						goldValue += porovalue;
					}
				}
			}
			else if (player.name.Contains("nautilus"))
			{
				// For Nautilus, only the poros under the upper and lower hit boxes are summed.
				// Other champions keep this poro's own value.
				goldValue = 0;
				Transform ph1 = grab.Find("upper hit box/poro(Clone)");
				if (ph1 != null)
				{
					int porovalue = ph1.GetComponent<IAmPoroBehavior>().goldValue;
					if (porovalue == 0)
					{
						ph1.GetComponent<IAmPoroBehavior>().SetScoreAndGoldValues(false);
						porovalue = ph1.GetComponent<IAmPoroBehavior>().goldValue;
					}
					porovalue *= !ph1.GetComponent<PoroCollisionBehavior>().wasGlittering ? 1 : 2;
					goldValue += porovalue;
				}
				Transform ph2 = grab.Find("lower hit box/poro(Clone)");
				if (ph2 != null)
				{
					int porovalue = ph2.GetComponent<IAmPoroBehavior>().goldValue;
					if (porovalue == 0)
					{
						ph2.GetComponent<IAmPoroBehavior>().SetScoreAndGoldValues(false);
						porovalue = ph2.GetComponent<IAmPoroBehavior>().goldValue;
					}
					porovalue *= !ph2.GetComponent<PoroCollisionBehavior>().wasGlittering ? 1 : 2;
					goldValue += porovalue;
				}
			}
		}
		//spawn the text effect
		Transform textEffect = PrefabManager.instance.ObjectPool("plusGoldNGUI").Spawn(Vector3.zero).transform;
		if (textEffectPanel == null)
		{
			GameObject textEffectPanelObject = GameObject.Find("Text Effect Panel");
			if (textEffectPanelObject != null)
			{
				textEffectPanel = textEffectPanelObject.transform;
			}
		}
		textEffect.parent = textEffectPanel;
		// x is made camera-relative before pixel conversion; y uses the world position raised by
		// 0.15.
		textEffect.localPosition = new Vector3(
			PixelPerfect.ToPixels(myTransform.position.x + xOffset - cameraTransform.position.x, mainCamera), 
			PixelPerfect.ToPixels(myTransform.position.y + 0.15f, mainCamera), 
			0f);
		BonusTextEffectBehavior bonusText = textEffect.GetComponent<BonusTextEffectBehavior>();
		bonusText.enabled = false; //call start to get our data set
		bonusText.enabled = true;
		UILabel text = textEffect.Find("text").GetComponent<UILabel>();
		// The label is "+", then the formatted amount, then the localized "gold" string.
		text.text = string.Format("+{0}{1}", NumberFormatTool.FormattedNumber(goldValue), Localization.Get("gold"));

		//reset explosion type
		explosionWasBig = false;
	}

	public void CreatePowerupExplosion()
	{
		GameObjectPool go = PrefabManager.instance.ObjectPool("poroPowerupExplosion");
		GameObject explosion = go.Spawn(myTransform.position);
		FollowTargetScript follow = explosion.GetComponent<FollowTargetScript>();
		follow.target = CameraManager.instance.cameraTarget;
		follow.enabled = false; //call start to set up our target
		follow.enabled = true;

		DestroyAfterDelayBehavior destroy = explosion.GetComponent<DestroyAfterDelayBehavior>();
		// The spawned explosion is destroyed 2 seconds after spawning.
		destroy.delay = 2f;
		destroy.enabled = true;

		//set up our flash
		SetInvisibleAfterDelayBehavior flash = explosion.transform.FindChild("flash").GetComponent<SetInvisibleAfterDelayBehavior>();
		flash.enabled = false; //reset our data
		flash.enabled = true;

		//set up our ring
		SetInvisibleAfterAnimationCompleteBehavior ring = explosion.transform.FindChild("ring").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();
		ring.enabled = false; //reset our data
		ring.enabled = true;

		//set up our emissions
		for (int i = 0; i < explosion.transform.childCount; i++)
		{
			Transform child = explosion.transform.GetChild(i);
			if (child.name.Contains("coin"))
			{
				EnableEmissionAfterDelayBehavior emit = child.GetComponent<EnableEmissionAfterDelayBehavior>();
				if (emit != null)
				{
					// Coin emitters whose name contains "2" emit 6 particles after 0.1 s and stop
					// after 2 s. The rest emit 4 immediately and stop after 0.1 s.
					emit.delay = !child.name.Contains("2") ? 0f : 0.1f;
					emit.particleCount = !child.name.Contains("2") ? 4 : 6;
					emit.disableDelay = !child.name.Contains("2") ? 0.1f : 2f;
					emit.enabled = false; //reset our data
					emit.enabled = true;
				}
			}
		}
	}

	void OnBumpAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= OnBumpAnimationComplete;
		//return to bump run
		if (clip.name.Contains("bump_jump"))
		{
			animator.Play(string.Format("{0}_bump_run{1}", color, isGraffiti ? "_graffiti" : string.Empty));
			animator.CurrentClip.fps = 15f;
			animator.PlayFrom(animator.ClipTimeSeconds);
		}
	}

	int NumPorosInLaneForPowerup(int currentLane)
	{
		// Counts the poros still in the lane minus those already grabbed. For example, 4 in the
		// lane while Thresh holds 2 under grab returns 2.
		Transform grab = player.FindChildRecursive("grab");
		int porosInLane = LaneManager.instance.spawns[currentLane].laneContents.Count;
		if (ChampionManager.instance.player.name.Contains("nautilus"))
		{
			//subtract the one we're in right now
			if (myTransform.parent != null)
			{
				// For Nautilus, only this poro is discounted, and only if it sits directly under
				// one of the two hit boxes.
				if (myTransform.parent.name == "upper hit box" || myTransform.parent.name == "lower hit box")
				{
					porosInLane--;
				}
			}
		}
		else
		{
			for (int i = 0; i < grab.childCount; i++)
			{
				if (grab.GetChild(i).name.Contains("poro(Clone)"))
				{
					porosInLane--;
				}
			}
		}
		return porosInLane;
	}
}
