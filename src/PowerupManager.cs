/*
 * Spawns pickups from object pools and collects them again. CreatePowerup chooses between the
 * extra-life and standBehindBraum pickups, or between poroSnax and the generic powerup, by
 * comparing spawn counters with their limits. It then sets up the pooled object's fall, shadow and
 * animation. AutoCollectPowerups runs on every soft update through the handler registered in
 * OnEnable, finds a pickup by its clone name and collects it. The Has...Conditions methods only
 * report whether a spawn is due; the caller decides when to call CreatePowerup.
 */
using UnityEngine;

public class PowerupManager : MonoBehaviour
{
	// only one instance of PowerupManager
	static PowerupManager mInstance;
	/// <summary>
	/// Holds whichever instance ran Awake last; null until one has.
	/// </summary>
	public static PowerupManager instance { get {return mInstance; } }

	// percolate
	public int numLivesToSpawnBeforeBraum;
	public int numLivesSpawned;
	public int numSnaxToSpawnBeforeTeleport;
	public int numSnaxSpawned;
	
	public bool shouldSpawnLife
	{
		get
		{
			// Searched by tag on every read, so the result follows the scene at call time.
			GameObject[] standBehindBraums = GameObject.FindGameObjectsWithTag("standBehindBraum");

			// In Freljord and Shurima the counter is ignored: an extra life is chosen only while a
			// standBehindBraum-tagged object exists or the boss is BaronNashor, otherwise the
			// standBehindBraum pickup.
			if (BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Freljord || BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Shurima)
			{
				return (standBehindBraums.Length == 0 && BossManager.instance.currentBoss != Enums.BossType.BaronNashor) ? false : true;
			}

			// Elsewhere any one condition is enough: the counter still within its limit, a tagged
			// object present, or BaronNashor.
			return (numLivesSpawned <= numLivesToSpawnBeforeBraum || standBehindBraums.Length > 0 || BossManager.instance.currentBoss == Enums.BossType.BaronNashor) ? true : false;
		}
	}
	/// <summary>
	/// Same counting rule as lives: a limit of N gives N snax spawns, then one generic powerup.
	/// </summary>
	public bool shouldSpawnSnax { get { return (numSnaxSpawned <= numSnaxToSpawnBeforeTeleport) ? true : false; } }
	public bool powerupExists { get { return (CurrentPowerup() != null) ? true : false; } }

	// lifecycle
	void Awake()
	{
		mInstance = this;

		Init();
	}
	void OnLevelWasLoaded(int level)
	{

	}
	void OnEnable()
	{
		// SoftPauseScript.instance must exist when this object is enabled; OnDisable removes the
		// handler again, so a disabled manager collects nothing.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	void SoftUpdate(GameObject e)
	{
		AutoCollectPowerups();
	}

	// init
	void Init()
	{
		numLivesSpawned = 0;
		numSnaxSpawned = 0;
	}

	// extra life or braum stuff
	public GameObject CurrentPowerup()
	{
		// Names are checked in a fixed order and the first match is returned, so the extra life
		// wins over standBehindBraum, poroSnax and the generic powerup. The names carry the
		// (Clone) suffix Unity gives instantiated copies.
		GameObject currentPowerup = GameObject.Find("extraLifePickup(Clone)");

		if (currentPowerup != null)
		{
			return currentPowerup;
		}

		currentPowerup = GameObject.Find("standBehindBraumPickup(Clone)");

		if (currentPowerup != null)
		{
			return currentPowerup;
		}

		currentPowerup = GameObject.Find("poroSnaxPickup(Clone)");

		if (currentPowerup != null)
		{
			return currentPowerup;
		}

		currentPowerup = GameObject.Find("powerup(Clone)");

		if (currentPowerup != null)
		{
			return currentPowerup;
		}

		return null;
	}
	public bool HasMetLifeOrBraumConditions()
	{
		// Needs enough poros banked and, in story mode, more than three rows still to go. With
		// NumRowsToClear 20, 16 rows cleared passes (19 < 20) but 17 does not.
		return (PoroManager.instance.nextLifePoros >= Constants.instance.POROS_FOR_EXTRA_LIFE && (GameManager.instance.isInfiniteMode || LaneManager.instance.numRowsCleared + 3 < LaneManager.instance.NumRowsToClear())) ? true : false;
	}
	public bool HasMetSnaxOrTeleportConditions()
	{
		// Snax also need no active boss and enough row-clear bonuses, with the same three-row
		// margin.
		return (BossManager.instance.currentBoss == Enums.BossType.None && (GameManager.instance.isInfiniteMode || LaneManager.instance.numRowsCleared + 3 < LaneManager.instance.NumRowsToClear()) && LaneManager.instance.numRowClearBonuses >= Constants.instance.NUM_ROW_CLEARS_FOR_POWERUP) ? true : false;
	}
	public void CreatePowerup(bool extraLife, Transform poroTransform, int currentLane)
	{
		string poolName = "powerup";
		
		if (extraLife)
		{
			// Raised before shouldSpawnLife is read, so the first spawn after a reset already
			// counts as 1.
			PowerupManager.instance.numLivesSpawned++;

			// With numLivesToSpawnBeforeBraum at 2 outside Freljord and Shurima, counts 1 and 2
			// give extra lives and count 3 gives standBehindBraum, after which the counter is set
			// back to 0 below.
			poolName = (shouldSpawnLife) ? "extraLifePickup" : "standBehindBraumPickup";
		}
		else
		{
			PowerupManager.instance.numSnaxSpawned++;

			poolName = (shouldSpawnSnax) ? "poroSnaxPickup" : "powerup";
		}
		
		var pooledPowerup = PrefabManager.instance.ObjectPool(poolName).Spawn(poroTransform.position);

		var powerupAnimator = pooledPowerup.transform.FindChild("sprite").GetComponent<tk2dSpriteAnimator>();
		var moveToLaneBehavior = pooledPowerup.GetComponent<MoveToLaneBehavior>();
		var runAwayFromPlayerBehavior = pooledPowerup.GetComponent<RunAwayFromPlayerBehavior>();
		var followTargetScript = pooledPowerup.GetComponent<FollowTargetScript>();
		var fallToLaneBehavior = pooledPowerup.GetComponent<FallToLaneBehavior>();

		moveToLaneBehavior.currentLane = currentLane;
		// Lane movement stays off; the fall behaviour carries the pickup down to the lane instead.
		moveToLaneBehavior.enabled = false;

		runAwayFromPlayerBehavior.SetType(Enums.SpecialPoroType.Static, false);
		runAwayFromPlayerBehavior.enabled = true;

		followTargetScript.target = CameraManager.instance.cameraTarget;
		followTargetScript.enabled = true;

		float shadowY = -0.081459f;

		fallToLaneBehavior.currentLane = currentLane;
		fallToLaneBehavior.shadowY = shadowY;
		// Switching the behaviour off and on makes Unity run OnDisable and OnEnable again, so it
		// restarts with the new lane and shadowY; the OnFinished handler is attached before it is
		// enabled.
		fallToLaneBehavior.enabled = false;
		fallToLaneBehavior.OnFinished += StartPowerupAnimation;
		fallToLaneBehavior.enabled = true;

		var shadowBehavior = pooledPowerup.GetComponent<ShadowBehavior>();
		shadowBehavior.followParent = false;
		shadowBehavior.followBlitz = false;
		// The shadow sits at the lane's height plus the same offset given to the fall, so it
		// matches where the pickup lands.
		shadowBehavior.baseY = LaneManager.instance.lanes[currentLane].transform.position.y + shadowY;
		shadowBehavior.enabled = true;

		// The sprite stays on its first frame until StartPowerupAnimation runs when the fall ends.
		powerupAnimator.StopAndResetFrame();

		var adjustZPositionBasedOnYPosition = pooledPowerup.GetComponent<AdjustZPositionBasedOnYPosition>();
		// Only some pickup prefabs carry this component, so it is null-checked.
		if (adjustZPositionBasedOnYPosition != null) adjustZPositionBasedOnYPosition.enabled = false;
		
		// sounds
		BPRSoundManager.instance.PlaySound(Constants.instance.PORO_POWERUP_SPAWN_SOUND, 0.5f);

		// set all values back to default
		if (extraLife)
		{
			// reset braum lives counter
			if (!shouldSpawnLife) PowerupManager.instance.numLivesSpawned = 0;

			// The cost is subtracted rather than cleared, so surplus carries over: 13 banked with
			// a cost of 10 leaves 3.
			PoroManager.instance.nextLifePoros -= Constants.instance.POROS_FOR_EXTRA_LIFE;
		}
		else
		{
			// reset snax counter
			if (!shouldSpawnSnax) PowerupManager.instance.numSnaxSpawned = 0;

			// Row-clear bonuses are zeroed outright, unlike poros.
			LaneManager.instance.numRowClearBonuses = 0;
		}
	}
	/// <summary>
	/// Removes its own handler first, so a pooled pickup that is reused later does not run this
	/// twice.
	/// </summary>
	void StartPowerupAnimation(GameObject pooledPowerup)
	{
		var fallToLaneBehavior = pooledPowerup.GetComponent<FallToLaneBehavior>();
		fallToLaneBehavior.OnFinished -= StartPowerupAnimation;

		var powerupAnimator = pooledPowerup.transform.FindChild("sprite").GetComponent<tk2dSpriteAnimator>();
		powerupAnimator.PlayFrom(0);
	}
	/// <summary>
	/// Uses the same order as CurrentPowerup, but the else chain collects at most one pickup per
	/// soft update. The extra life and standBehindBraum are passed true; the other two are passed
	/// false.
	/// </summary>
	void AutoCollectPowerups()
	{
		Transform creationTransform = null;
		
		GameObject extraLife = GameObject.Find("extraLifePickup(Clone)");
		if (extraLife != null)
		{
			creationTransform = extraLife.transform;
			extraLife.GetComponent<ExtraLifePickupCollisionBehavior>().DestroySelf(true);
		}
		else
		{
			GameObject standBehindBraum = GameObject.Find("standBehindBraumPickup(Clone)");
			if (standBehindBraum != null)
			{
				creationTransform = standBehindBraum.transform;
				standBehindBraum.GetComponent<StandBehindBraumPickupCollisionBehavior>().DestroySelf(true);
			}
			else
			{
				GameObject poroSnax = GameObject.Find("poroSnaxPickup(Clone)");
				if (poroSnax != null)
				{
					creationTransform = poroSnax.transform;
					poroSnax.GetComponent<PoroSnaxPickupCollisionBehavior>().DestroySelf(false);
				}
				else
				{
					GameObject powerup = GameObject.Find("powerup(Clone)");
					if (powerup != null)
					{
						creationTransform = powerup.transform;
						powerup.GetComponent<PowerupCollisionBehavior>().DestroySelf(false);
					}
				}
			}
		}
		if (creationTransform != null)
		{
			var pooledPowerupCollect = PrefabManager.instance.ObjectPool("powerupCollect").Spawn(creationTransform.position);
			var unspawnAfterAnimationCompleteBehavior = pooledPowerupCollect.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			var followTargetScript = pooledPowerupCollect.GetComponent<FollowTargetScript>();

			// Both behaviours are switched off and on to restart them on the reused pooled object.
			// The effect follows the main camera, not the CameraManager target used at creation.
			unspawnAfterAnimationCompleteBehavior.enabled = false;
			unspawnAfterAnimationCompleteBehavior.enabled = true;

			followTargetScript.enabled = false;
			followTargetScript.target = Camera.main.transform;
			followTargetScript.enabled = true;
		}
	}
}
