/*
 * Runs the spawn cycle for one lane. SpawnNewRow works only while the lane is empty and no powerup
 * or wave is active. It updates the shared row count and may summon a boss, change the
 * infinite-mode background or start a boss event instead; otherwise it reads the type at
 * cycleLocation, configures the matching SpawnBehavior and enables it. DetermineLaneTypes takes
 * currentTypes and start indices from the level, the boss or shurimaInfo, and CheckForNewLane uses
 * up a local copy of LaneManager's patterns one entry per full pass. InitialSpawn must run first,
 * since it fills patterns and currentTypes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SpawnManager : MonoBehaviour
{
	// what lane do we manage?
	public int index;
	// this should NEVER exceed 1~3, but do to special cases, this might now be a variable size
	public List<GameObject> laneContents;

	// percolate
	public float armReturnTimeAdjustment;

	// paterns
	public List<Enums.PoroPattern> patterns;
	/// <summary>
	/// Pattern of the last row spawned here; CheckCombo and NumSpacesBetween read it.
	/// </summary>
	private Enums.PoroPattern currentPattern;
	/// <summary>
	/// Consecutive catches in this lane, zeroed whenever a new row spawns or another lane is
	/// caught.
	/// </summary>
	private int numCaughtInARow;
	public bool canFinishCombo;
	/// <summary>
	/// Read and then cleared by the next SpawnNewRow, where it caps the row count and may skip one
	/// non-poro entry.
	/// </summary>
	public bool justFinishedPowerup;

    /// <summary>
    /// Each spawner field holds this lane's component of that type, or null when the GameObject
    /// lacks it; SpawnBoss treats a boss with a null spawner as already defeated.
    /// </summary>
    public SpawnBehavior poroSpawn;
    private SpawnBehavior obstacleSpawn;
    private SpawnBehavior jinxSpawn;
    private SpawnBehavior lissandraSpawn;
    private SpawnBehavior luluSpawn;
    private SpawnBehavior annieSpawn;
    private SpawnBehavior baronNasherSpawn;
    private SpawnBehavior gangplankSpawn;
    private SpawnBehavior veigarSpawn;
    private SpawnBehavior singedSpawn;
    private SpawnBehavior twitchSpawn;
    private SpawnBehavior katarinaSpawn;
    private SpawnBehavior velkozSpawn;
	private SpawnBehavior minionInPoroSuitSpawn;
	public SpawnBehavior underConstructionSignSpawn;
    private SpawnBehavior twitchManholeSpawn;

    // which location in the pattern array are we at?
    public int cycleLocation;

	// how long do we wait to start the cycle?
    public float initialTimeToWait;

	// is this a fresh cycle or not?
	bool comingFromInitial;
	
	// is the powerup nearby?
	// 	or
	// is the wave nearby?
	ActivatePowerupBehavior powerup;
	/// <summary>
	/// Filled from the player's powerup wave child when the game screen loads; while either
	/// component is enabled, SpawnNewRow does nothing.
	/// </summary>
	MoveWaveAlongScreenBehavior wave;

	// array/list of spawnable types
	public LaneTypeList currentTypes;

    // current poro speed we are spawning
	public Enums.PoroSpeed currentSpeed;

	// infinite mode stuff
	Enums.BackgroundAreas lastBackground;

	// core gameplay values
    private float TIME_CHUNK_TO_WAIT = 1.1f;
	/// <summary>
	/// In story mode DetermineLaneTypes sets levelInfo when there is no boss and bossInfo during a
	/// boss, nulling the other; infinite mode sets levelInfo to shurimaInfo.
	/// </summary>
	LevelInfo levelInfo;
	BossInfo bossInfo;
	/// <summary>
	/// Cleared at the start of every row that gets past SpawnNewRow's early checks.
	/// </summary>
	public bool hasAssignedRowClearBonus;
	
    /// <summary>
    /// The lane number is the GameObject name after "Lane ", so "Lane 3" gives index 3; Substring
    /// throws if the name is shorter than that prefix.
    /// </summary>
    void Awake()
    {
		// Lane Index re-init (when you give birth)
		index = NumberFormatTool.ParseInt(name.Substring("Lane ".Length));

		// open this lane
		laneContents = new List<GameObject>();

        poroSpawn = GetComponent<PoroSpawn>();
        obstacleSpawn = GetComponent<ObstacleSpawn>();
        jinxSpawn = GetComponent<JinxSpawn>();
        lissandraSpawn = GetComponent<LissandraSpawn>();
        annieSpawn = GetComponent<AnnieSpawn>();
        luluSpawn = GetComponent<LuluSpawn>();
        baronNasherSpawn = GetComponent<BaronNasherSpawn>();
        gangplankSpawn = GetComponent<GangplankSpawn>();
        veigarSpawn = GetComponent<VeigarSpawn>();
        singedSpawn = GetComponent<SingedSpawn>();
        twitchSpawn = GetComponent<TwitchSpawn>();
		katarinaSpawn = GetComponent<KatarinaSpawn>();
        velkozSpawn = GetComponent<VelKozSpawn>();
		minionInPoroSuitSpawn = GetComponent<MinionInPoroSuitSpawn>();
		underConstructionSignSpawn = GetComponent<UnderConstructionSignSpawn>();
        twitchManholeSpawn = GetComponent<TwitchManholeSpawn>();
    }
	void OnLevelWasLoaded(int level)
	{
		// Only the game screen has the player wave to look up; other scenes keep the previous
		// references.
		if (level == Constants.instance.GAME_SCREEN_INDEX)
		{
			Transform frontmostWave = ChampionManager.instance.playerTransform.FindChild("powerup wave");
			if (frontmostWave != null)
			{
				powerup = frontmostWave.GetComponent<ActivatePowerupBehavior>();
				wave = frontmostWave.GetComponent<MoveWaveAlongScreenBehavior>();
			}
		}
	}

	// spawn new row to start
	public void InitialSpawn(bool isIntro = false)
	{
		// Patterns must exist before the row spawn reads patterns[0], and comingFromInitial makes
		// that first row use the lane's start delay.
		InitializePatterns();

        SetInitialInfo(isIntro);
		comingFromInitial = true;
		armReturnTimeAdjustment = 0f;
		lastBackground = BackgroundManager.instance.currentBackground;

		SpawnNewRow(false, false, isIntro);
	}
	private void SetInitialInfo(bool isIntro = false)
	{
		// Lane types are read first, so levelInfo or bossInfo is current before its startIndices
		// are used.
		DetermineLaneTypes();

		// Lanes start staggered in steps of 1.1 s: lane 4 at 0, lane 2 at 1.1, lane 3 at 2.2, lane
		// 5 at 3.3 and lane 1 at 4.4. An index outside 1 to 5 keeps its old wait and
		// cycleLocation.
		switch (index)
		{
			case 1:
				initialTimeToWait = 4f * TIME_CHUNK_TO_WAIT;
				cycleLocation = (BossManager.instance.currentBoss == Enums.BossType.None) ? levelInfo.startIndices[0] : bossInfo.startIndices[0];
				break;
			case 2:
				initialTimeToWait = 1f * TIME_CHUNK_TO_WAIT;
				cycleLocation = (BossManager.instance.currentBoss == Enums.BossType.None) ? levelInfo.startIndices[1] : bossInfo.startIndices[1];
				break;
			case 3:
				initialTimeToWait = 2f * TIME_CHUNK_TO_WAIT;
				cycleLocation = (BossManager.instance.currentBoss == Enums.BossType.None) ? levelInfo.startIndices[2] : bossInfo.startIndices[2];
				break;
			case 4:
				initialTimeToWait = 0f * TIME_CHUNK_TO_WAIT;
				cycleLocation = (BossManager.instance.currentBoss == Enums.BossType.None) ? levelInfo.startIndices[3] : bossInfo.startIndices[3];
				break;
			case 5:
				initialTimeToWait = 3f * TIME_CHUNK_TO_WAIT;
				cycleLocation = (BossManager.instance.currentBoss == Enums.BossType.None) ? levelInfo.startIndices[4] : bossInfo.startIndices[4];
				break;
		}
		
		// Infinite mode keeps its running row count across backgrounds; story mode restarts it.
		if (!GameManager.instance.isInfiniteMode) LaneManager.instance.numRowsCleared = 0;
	}
	private void InitializePatterns()
	{
		// instantiate patterns
		patterns = new List<Enums.PoroPattern>();
		// Copied so that RemoveAt in CheckForNewLane leaves LaneManager's own list unchanged.
		for (int i = 0; i < LaneManager.instance.patterns.Count; i++)
		{
			patterns.Add(LaneManager.instance.patterns[i]);
		}
	}

	// spawn new row
	public void SpawnNewRow(bool stagger = false, bool incrementRowsCleared = false, bool isIntro = false)
    {
		// stop everything if the powerup is around (harvest/collect/pickup)
		if (powerup != null && powerup.enabled) return;

		// stop everything if the pushwave is around
		if (wave != null && wave.enabled) return;

		// only spawn if you are empty!!!
		if (laneContents.Count > 0) return;
	   
		// reset
		hasAssignedRowClearBonus = false;
		
		// increment rows cleared
		if (incrementRowsCleared && BossManager.instance.currentBoss == Enums.BossType.None)
		{
			// After a powerup the count is capped one short of the target: with NumRowsToClear 20
			// and 19 cleared it stays 19, so this row cannot summon the boss.
			if (justFinishedPowerup)
			{
				// compensate for the forced append when you finish the powerup
				LaneManager.instance.numRowsCleared = Mathf.Min(LaneManager.instance.numRowsCleared+1, LaneManager.instance.NumRowsToClear()-1);
			}
			else
			{
				LaneManager.instance.numRowsCleared++;
			}
		}

		// see if we should summon a boss
		if (!GameManager.instance.isInfiniteMode)
		{
			// The shared count is zeroed before SummonBoss, so lanes that check afterwards see 0.
			if (LaneManager.instance.numRowsCleared >= LaneManager.instance.NumRowsToClear())
			{
				LaneManager.instance.numRowsCleared = 0;
				GameManager.instance.SummonBoss(index);

				// Don't override the special power-up array if flow of game was interrupted
				if (!GameManager.instance.isSummoningBoss && GameManager.instance.shouldSummonBoss)
				{
					// When SummonBoss leaves shouldSummonBoss set without isSummoningBoss, this
					// lane spawns nothing on this call; otherwise it goes on to spawn a normal
					// row.
					return;
				}
			}
		}
		else
		{
			// The background changes every NumRowsToClear rows since the last change: with 20 and
			// a base of 40, the change comes at 60, and 60 becomes the new base.
			if (LaneManager.instance.numRowsCleared >= LaneManager.instance.NumRowsToClear() + InfiniteModeDistanceManager.instance.numRowsClearedAtBackgroundChange)
			{
				InfiniteModeDistanceManager.instance.numRowsClearedAtBackgroundChange = LaneManager.instance.numRowsCleared;
				BackgroundManager.instance.TransitionToNextBackground(true);
			}
		}
		
		// spawn manhole if needs be
		if (BossManager.instance.currentBoss == Enums.BossType.Twitch && BossManager.instance.currentBossObject != null)
		{
			var twitchSpawnManholeAndAttackBehavior = BossManager.instance.currentBossObject.GetComponent<TwitchSpawnManholeAndAttackBehavior>();
			
			// During Twitch, each row attempt is counted until numPoroRowsToSpawn is reached; that
			// call starts the manhole in this lane instead of a row.
			if (twitchSpawnManholeAndAttackBehavior != null && twitchSpawnManholeAndAttackBehavior.enabled && !twitchSpawnManholeAndAttackBehavior.hasStarted)
			{
				twitchSpawnManholeAndAttackBehavior.numPoroRowsSpawned++;
				
				if (twitchSpawnManholeAndAttackBehavior.numPoroRowsSpawned >= twitchSpawnManholeAndAttackBehavior.numPoroRowsToSpawn)
				{
					twitchSpawnManholeAndAttackBehavior.StartProcess(index);
					
					return;
				}
			}
		}
		// spawn lifeform rays if needs be
		else if (BossManager.instance.currentBoss == Enums.BossType.VelKoz && BossManager.instance.currentBossObject != null)
		{
			var velKozLifeformDisintegrationRayBehavior = BossManager.instance.currentBossObject.GetComponent<VelKozLifeformDisintegrationRayBehavior>();
			
			// Unlike Twitch there is no count: the first row attempt while the ray has not started
			// begins it in this lane and spawns no row.
			if (velKozLifeformDisintegrationRayBehavior != null && velKozLifeformDisintegrationRayBehavior.enabled && !velKozLifeformDisintegrationRayBehavior.hasStarted)
			{
				velKozLifeformDisintegrationRayBehavior.StartProcess(index);
				
				return;
			}
		}

		// spawn special objects
		SpawnBehavior sbSpecialSpawn = null;
		// Special spawns exist only in story mode. Each entry fires once, in its own lane or in
		// any lane when its lane is negative, once rows cleared reach its start row. The first
		// match ends the call.
		if (levelInfo != null && !GameManager.instance.isInfiniteMode && levelInfo.specialSpawns.Length > 0)
		{
			for (int i = 0; i < levelInfo.specialSpawns.Length; i++)
			{
				if (!levelInfo.hasSpawnedSpecialSpawn[i])
				{
					if (levelInfo.specialSpawnLanes[i] == index || levelInfo.specialSpawnLanes[i] < 0)
					{
						if (LaneManager.instance.numRowsCleared >= levelInfo.specialSpawnStartRows[i])
						{
							switch (levelInfo.specialSpawns[i])
							{
							case Enums.SpecialSpawnableObjects.UnderConstructionSign:
								sbSpecialSpawn = underConstructionSignSpawn;
								break;
							case Enums.SpecialSpawnableObjects.TwitchManhole:
								sbSpecialSpawn = twitchManholeSpawn;
								break;
							}

							if (sbSpecialSpawn != null)
							{
								sbSpecialSpawn.currentLane = index;
								sbSpecialSpawn.timeToDelay = 0.0f;
								sbSpecialSpawn.pattern = Enums.PoroPattern.One;
								sbSpecialSpawn.enabled = true;
								levelInfo.hasSpawnedSpecialSpawn[i] = true;
								// Clearing comingFromInitial makes the next regular row use the
								// normal spawn delay.
								comingFromInitial = false;

								return;
							}
						}
					}
				}
			}
		}

		// spawn regular poros/obstacles
		SpawnBehavior sb = null;
		float delay = 0;
		Enums.PoroSpeed speedToSet = Enums.PoroSpeed.None;
		// The front pattern is used for the whole pass through currentTypes; an empty pattern list
		// makes this indexer throw.
		Enums.PoroPattern poroPattern = patterns[0];
		
        // calculate appropriate delay
		if (comingFromInitial)
		{
			// The first row after InitialSpawn waits the lane's start delay, or nothing in the
			// intro. Later rows wait TIME_BETWEEN_NEW_PORO_SPAWNS, plus the start delay again when
			// stagger is set.
			delay = (!isIntro) ? initialTimeToWait : 0f;
			comingFromInitial = false;
		}
		else
		{
			delay = Constants.instance.TIME_BETWEEN_NEW_PORO_SPAWNS + ((!stagger) ? 0f : initialTimeToWait);
        }
		
		// cycle to a new index
		if (justFinishedPowerup && !currentTypes[cycleLocation].ToString().EndsWith("Poro"))
		{
			cycleLocation++;
			CheckForNewLane();
		}

		// reset flag
		justFinishedPowerup = false;
		
        // set new speed based on current type
        switch (currentTypes[cycleLocation])
		{
            case Enums.SpawnableObjects.WhitePoro:
            case Enums.SpawnableObjects.WhiteGraffitiPoro:
            case Enums.SpawnableObjects.WhiteMinionPoro:
				speedToSet = Enums.PoroSpeed.Fast;
                break;
			
            case Enums.SpawnableObjects.TanPoro:
            case Enums.SpawnableObjects.TanGraffitiPoro:
            case Enums.SpawnableObjects.TanMinionPoro:
                speedToSet = Enums.PoroSpeed.Medium;
                break;
			
            case Enums.SpawnableObjects.BrownPoro:
            case Enums.SpawnableObjects.BrownGraffitiPoro:
            case Enums.SpawnableObjects.BrownMinionPoro:
				speedToSet = Enums.PoroSpeed.Slow;
                break;

            case Enums.SpawnableObjects.ArmorPoro:
                speedToSet = Enums.PoroSpeed.Armor;
                break;

            case Enums.SpawnableObjects.MagePoro:
                speedToSet = Enums.PoroSpeed.Mage;
                break;

            case Enums.SpawnableObjects.FirePoro:
                speedToSet = Enums.PoroSpeed.Fire;
                break;

            case Enums.SpawnableObjects.GhostPoro:
                speedToSet = Enums.PoroSpeed.Ghost;
                break;

            case Enums.SpawnableObjects.PiratePoro:
                speedToSet = Enums.PoroSpeed.Pirate;
                break;

            case Enums.SpawnableObjects.WarMagePoro:
                speedToSet = Enums.PoroSpeed.WarMage;
                break;

            case Enums.SpawnableObjects.TrapPoro:
                speedToSet = Enums.PoroSpeed.Trap;
                break;

            case Enums.SpawnableObjects.FatPoro:
                speedToSet = Enums.PoroSpeed.Fat;
                break;

            case Enums.SpawnableObjects.PoisonPoro:
                speedToSet = Enums.PoroSpeed.Poison;
                break;

			case Enums.SpawnableObjects.MinionInAPoroSuit:
				speedToSet = Enums.PoroSpeed.MinionInPoroSuit;
				break;

            case Enums.SpawnableObjects.MudObstacle:
            case Enums.SpawnableObjects.BoulderObstacle:
            case Enums.SpawnableObjects.YordleSnapTrapObstacle:
            case Enums.SpawnableObjects.TreeStumpObstacle:
            case Enums.SpawnableObjects.IcePillarObstacle:
				speedToSet = Enums.PoroSpeed.Static;
                break;
        }

		// determine what Spawn type and type to spawn
		sb = null;
		switch (speedToSet)
		{
			case Enums.PoroSpeed.Static:
			case Enums.PoroSpeed.MinionInPoroSuit:
				break;

			default:
				sb = poroSpawn;
				break;
		}
		if (sb == null)
		{
			// Static means an obstacle; the only other speed that reaches here is
			// MinionInPoroSuit.
			sb = (speedToSet == Enums.PoroSpeed.Static) ? (SpawnBehavior)obstacleSpawn : (SpawnBehavior)minionInPoroSuitSpawn;
		}

		// actually spawn now!
		sb.currentLane = index;
		sb.timeToDelay = delay;
		sb.speed = speedToSet;

		// Mage, WarMage, Ghost, Pirate, Fat and minion-suit rows are always a single spawn; other
		// speeds use the current pattern.
		sb.pattern = (speedToSet != Enums.PoroSpeed.Mage &&
					  speedToSet != Enums.PoroSpeed.WarMage &&
					  speedToSet != Enums.PoroSpeed.Ghost &&
					  speedToSet != Enums.PoroSpeed.Pirate &&
					  speedToSet != Enums.PoroSpeed.Fat &&
					  speedToSet != Enums.PoroSpeed.MinionInPoroSuit) ? poroPattern : Enums.PoroPattern.One;

		// Enum casts keep the underlying number, so poroType takes the currentTypes entry's
		// numeric value.
		if (sb == poroSpawn)
		{
			(sb as PoroSpawn).poroType = (Enums.SpecialPoroType)currentTypes[cycleLocation];
			
			List<bool> shouldHaveMinions = new List<bool>();
			if (currentTypes[cycleLocation].ToString().Contains("Minion"))
			{
				shouldHaveMinions.Add(false);
				shouldHaveMinions.Add(false);
				shouldHaveMinions.Add(false);
				// Only the last poro of the pattern is flagged: Three sets slot 2, Two slot 1, One
				// slot 0. Non-minion types get an empty list.
				shouldHaveMinions[MaxPorosPerPattern(sb.pattern)-1] = true;
				
			}
			(sb as PoroSpawn).shouldHaveMinions = shouldHaveMinions;
			
			List<bool> shouldHaveTraps = new List<bool>();
			// Same scheme for types whose name contains Trap.
			if (currentTypes[cycleLocation].ToString().Contains("Trap"))
			{
				shouldHaveTraps.Add(false);
				shouldHaveTraps.Add(false);
				shouldHaveTraps.Add(false);
				shouldHaveTraps[MaxPorosPerPattern(sb.pattern)-1] = true;
			}
			(sb as PoroSpawn).shouldHaveTraps = shouldHaveTraps;

			(sb as PoroSpawn).isIntro = isIntro;
		}
		else if (sb == minionInPoroSuitSpawn)
		{
			(sb as MinionInPoroSuitSpawn).isIntro = isIntro;
		}
		else if (sb == obstacleSpawn)
		{
			(sb as ObstacleSpawn).obstacleType = (Enums.ObstacleType)((int)currentTypes[cycleLocation] - 19);
		}

		// exec.
		sb.enabled = true;

		// increment the cyclic index
		cycleLocation++;

		// check for new lane
		CheckForNewLane();

		// reset combo stuff
		numCaughtInARow = 0;

		// save spawn data
        currentSpeed = speedToSet;
		// Stored after cycleLocation has moved on, but it still describes the row just spawned.
		currentPattern = sb.pattern;
    }
	/// <summary>
	/// At the end of currentTypes the cycle restarts at 0 and the front pattern is dropped,
	/// refilling from LaneManager when none are left. With patterns Two and Three, the first pass
	/// uses Two, the second Three, then the list is copied again.
	/// </summary>
	private void CheckForNewLane()
	{
        // wrap the counter around once we have passed the number of items spawned in an entire cycle
		if (cycleLocation >= currentTypes.Length)
		{
			cycleLocation = 0;

			// remove old pattern
			patterns.RemoveAt(0);

			if (patterns.Count <= 0)
			{
				InitializePatterns();
			}

			// percolate
			armReturnTimeAdjustment = 0f;

			// update any info for endless mode
			if (BossManager.instance.currentBoss == Enums.BossType.None && GameManager.instance.isInfiniteMode)
			{
				// In infinite mode without a boss, a background change seen at a wrap reloads lane
				// types and the start index, which replaces the 0 set above.
				if (BackgroundManager.instance.currentBackground != lastBackground)
				{
					SetInitialInfo(false);
				}
				lastBackground = BackgroundManager.instance.currentBackground;
			}
		}
	}

	// check to see if you can spawn and combo (CATCH)
	public void CheckCombo(int laneCaught)
	{
		if (laneCaught == index)
		{
			numCaughtInARow++;
		}
		else
		{
			numCaughtInARow = 0;
		}

		// Five is used only when no patterns remain. Otherwise a combo needs as many catches in a
		// row as the last row's pattern holds, for example two for TwoWithSpace.
		int maxPorosPerCombo = 5;
		if (patterns.Count > 0)
		{
			maxPorosPerCombo = MaxPorosPerPattern(currentPattern);
		}

		canFinishCombo = (numCaughtInARow >= maxPorosPerCombo) ? true : false;
	}

	// spawn boss
	public void SpawnBoss(Enums.BossType boss)
    {
		// Boss spawners start with no delay. A boss with no case here, or whose component is
		// missing, is defeated at once: timeToSpawnPoros is set to 3.5 and the background moves
		// on.
		SpawnBehavior sb = null;

		switch (boss)
		{
			case Enums.BossType.Jinx:
				sb = jinxSpawn;
				break;

			case Enums.BossType.Lissandra:
				sb = lissandraSpawn;
				break;

			case Enums.BossType.Lulu:
				sb = luluSpawn;
				break;

			case Enums.BossType.Annie:
				sb = annieSpawn;
				break;

			case Enums.BossType.BaronNashor:
				sb = baronNasherSpawn;
				break;

			case Enums.BossType.Gangplank:
				sb = gangplankSpawn;
				break;

			case Enums.BossType.Veigar:
                sb = veigarSpawn;
				break;

			case Enums.BossType.Singed:
				sb = singedSpawn;
				break;

            case Enums.BossType.Twitch:
                sb = twitchSpawn;
                break;

			case Enums.BossType.Katarina:
				sb = katarinaSpawn;
				break;
				 
			case Enums.BossType.VelKoz:
				sb = velkozSpawn;
				break;
		}
		
		// spawn!
		if (sb != null)
		{
			// set the lane we are on now
			sb.currentLane = index;
			sb.timeToDelay = 0;

			// do it
			sb.enabled = true;
		}
		else
		{
			// no boss spawned

			BackgroundManager.instance.timeToSpawnPoros = 3.5f;
			BackgroundManager.instance.TransitionToNextBackground(true);
			BossManager.instance.DefeatBoss();
		}
    }

	// helper.
	public static int MaxPorosPerPattern(Enums.PoroPattern pattern)
	{
		// Matches the number of filled slots in SpacesForPattern; any pattern not listed, such as
		// One, gives 1.
		switch (pattern)
		{
			case Enums.PoroPattern.Two:
			case Enums.PoroPattern.TwoWithSpace:
			case Enums.PoroPattern.TwoWithThreeSpaces:
				return 2;
				
			case Enums.PoroPattern.Three:
			case Enums.PoroPattern.ThreeWithAltSpaces:
				return 3;
				
			default:
				return 1;
		}
	}

	// get proper lane array
	public void DetermineLaneTypes()
	{
		// Story mode applies only when neither GameManager nor StartingGameInfoManager reports
		// infinite mode.
		if (!GameManager.instance.isInfiniteMode && !StartingGameInfoManager.isInfiniteMode)
		{
			if (BossManager.instance.currentBoss == Enums.BossType.None)
			{
				levelInfo = LaneManager.instance.GetLevelInfo();
				bossInfo = null;
				if (levelInfo != null)
				{
					currentTypes = levelInfo.laneTypes;
				}
				else
				{
					// With no info the error is logged and Debug.Break pauses the editor;
					// currentTypes keeps its previous value.
					Debug.LogError("???");
					Debug.Break();
				}
			}
			else
			{
				levelInfo = null;
				bossInfo = LaneManager.instance.GetBossInfo();
				if (bossInfo != null)
				{
					currentTypes = bossInfo.laneTypes;
				}
				else
				{
					Debug.LogError("???");
					Debug.Break();
				}
			}
		}
		else
		{
			// Infinite mode always uses shurimaInfo, whatever the background or boss.
			levelInfo = LaneManager.instance.shurimaInfo;
			currentTypes = levelInfo.laneTypes;
		}
	}

	/// <summary>
	/// Returns how many pattern slots separate two row members, where indices are positions in
	/// laneContents and the n-th filled slot belongs to member n-1. In ThreeWithAltSpaces, members
	/// 0 and 2 sit in slots 0 and 4, giving 4; from 2 to 0 gives -4.
	/// </summary>
	public int NumSpacesBetween(int myIndex, int destinationIndex)
	{
		if (myIndex == destinationIndex) { return 0; }

		if (currentPattern == Enums.PoroPattern.One) { return 0; }

		bool[] patternSpaces = SpacesForPattern(laneContents[myIndex].GetComponent<IAmPoroBehavior>().poroType, currentPattern);
		int myPatternIndex = -1;
		int destinationPatternIndex = -1;
		int currentIndex = 0;
		for (int i=0; i<patternSpaces.Length; ++i)
		{
			if (patternSpaces[i])
			{
				currentIndex++;

				if (currentIndex == myIndex+1)
				{
					myPatternIndex = i;
				}
				if (currentIndex == destinationIndex+1)
				{
					destinationPatternIndex = i;
				}
			}
		}

		return destinationPatternIndex-myPatternIndex;
	}
	/// <summary>
	/// poroType is not used; an unknown pattern gets a single slot.
	/// </summary>
	public bool[] SpacesForPattern(Enums.SpecialPoroType poroType, Enums.PoroPattern pattern)
	{
		switch (pattern)
		{
			case Enums.PoroPattern.One:
				return new bool[] {true};

			case Enums.PoroPattern.Two:
				return new bool[] {true, true};

			case Enums.PoroPattern.TwoWithSpace:
				return new bool[] {true, false, true};

			case Enums.PoroPattern.Three:
				return new bool[] {true, true, true};

			case Enums.PoroPattern.TwoWithThreeSpaces:
				return new bool[] {true, false, false, false, true};

			case Enums.PoroPattern.ThreeWithAltSpaces:
				return new bool[] {true, false, true, false, true};
		}

		return new bool[] {true};
	}
}
