/*
 * Owns the lane transforms and their spawners, picks the per-area LevelInfo and per-boss BossInfo
 * from the current background or boss, and counts rows cleared. Awake and OnLevelWasLoaded record
 * whether the game screen starts straight into a boss summon and set hasLoadedLevel. OnEnable then
 * acts as a one-shot trigger that either seeds the lanes or summons the boss, and it disables
 * itself, so other code re-runs it by enabling the component. Helpers map a transform's y position
 * to the nearest lane and project where a running poro will be.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * manages the lanes (and thus the spawning of game elements)
 * */
public class LaneManager : MonoBehaviour 
{
    private static LaneManager mInstance;
    public static LaneManager instance { get { return mInstance; } }

	public bool isIntro;
	public bool summonBoss;
    private int _numRowsCleared;

	/// <summary>
	/// Indexed so that 1..NUM_LANES are the playable lanes used by spawning. Index 0 and any entry
	/// past NUM_LANES are reached only with includeInvalidLanes, and NumObjectsOnScreen counts
	/// every spawner from index 0.
	/// </summary>
	public GameObject[] lanes;
	public SpawnManager[] spawns;

	public List<Enums.PoroPattern> patterns;
	public List<LaneTypeList> defaultTypes;

    // info for each background
    public LevelInfo summonersRiftInfo;
    public LevelInfo piltoverInfo;
    public LevelInfo gladeInfo;
    public LevelInfo freljordInfo;
    public LevelInfo bandleCityInfo;
    public LevelInfo bilgewaterInfo;
    public LevelInfo zaunInfo;
    public LevelInfo voidInfo;
    public LevelInfo twistedTreelineInfo;
    public LevelInfo noxusInfo;
    public LevelInfo shurimaInfo;
    public int postSpawn;
    public int numRowClearBonuses;

    // info for each boss
    public BossInfo singedInfo;
    public BossInfo jinxInfo;
    public BossInfo luluInfo;
    public BossInfo lissandraInfo;
    public BossInfo veigarInfo;
    public BossInfo gangplankInfo;
    public BossInfo twitchInfo;
    public BossInfo velkozInfo;
    public BossInfo annieInfo;
    public BossInfo katarinaInfo;
    public BossInfo baronNashorInfo;

    // for summoning
    private bool hasLoadedLevel;
    /// <summary>
    /// Copied from summonBoss only during level setup. OnEnable sets GameManager.isSummoningBoss
    /// only while this is true, and nothing here clears it before the next load.
    /// </summary>
    private bool shouldSetGameManagerSummoning;
	
    // Call Awake to initialize this script
    private void Awake()
    {
        mInstance = this;

        // set the lane summoning if we're not on the start screen
        if (ScreenManager.instance.previousLevelIndex < 0)
        {
			// Stored so that OnLevelWasLoaded can restore the same starting choice each time the
			// game screen is loaded again.
			StartingGameInfoManager.startingSummonBoss = this.summonBoss;
			
            if (this.summonBoss)
            {
                BPRSoundManager.instance.StopAllMusic();
            }
            this.shouldSetGameManagerSummoning = this.summonBoss;
            // Without this flag, OnEnable does nothing but disable itself.
            this.hasLoadedLevel = true;
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        if (level == Constants.instance.GAME_SCREEN_INDEX)
        {
			this.summonBoss = StartingGameInfoManager.startingSummonBoss;
			
            if (this.summonBoss)
            {
                BPRSoundManager.instance.StopAllMusic();
            }
            this.shouldSetGameManagerSummoning = this.summonBoss;
            this.hasLoadedLevel = true;
        }
    }

    /*
     * enable this script
     * */
    private void OnEnable()
    {
		if (this.hasLoadedLevel)
		{
            LevelInfo info = GetLevelInfo();

            // initialize the booleans
            info.hasSpawnedSpecialSpawn = new bool[info.specialSpawns.Length];
            for (int i = 0; i < info.hasSpawnedSpecialSpawn.Length; i++)
            {
                info.hasSpawnedSpecialSpawn[i] = false;
            }


            if (this.summonBoss)
            {
                // Before summoning, each playable lane gets an initial spawn once for every
                // UnderConstructionSign entry whose end row is -1. A level with no such entry
                // starts the boss with its lanes untouched.
                for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
                {
                    for (int j = 0; j < info.specialSpawns.Length; j++)
                    {
                        if (info.specialSpawns[j] == Enums.SpecialSpawnableObjects.UnderConstructionSign && info.specialSpawnEndRows[j] == -1)
                        {
                            spawns[i].InitialSpawn(this.isIntro);
                        }
                    }
                }

                // The boss is summoned from lane 3's spawner, the lane GameManager forces for most
                // bosses while summoning.
                BossManager.instance.SummonBoss(spawns[3]);


                // set game manager summoning
                if (this.shouldSetGameManagerSummoning)
                {
                    GameManager.instance.isSummoningBoss = true;
                }
                // Cleared so the next enable takes the normal branch, unless summonBoss is set
                // again, as GameManager.SummonBoss does.
                this.summonBoss = false;
            }

            else
            {
                // Story mode always restarts the lanes. Infinite mode keeps its lanes and row
                // count once any row is cleared, so re-enabling mid-run does not wipe progress.
                // Setting numRowsCleared to 0 also runs its setter's sign check.
                if (!GameManager.instance.isInfiniteMode || this.numRowsCleared <= 0)
                {
                    this.numRowsCleared = 0;
                    this.numRowClearBonuses = 0;

                    for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
                    {
                        spawns[i].InitialSpawn(this.isIntro);
                    }
                }

                this.isIntro = false;
            }
		}

        // Runs on every enable, including when no level has been loaded yet, so each enable is a
        // single pass.
        this.enabled = false;
    }

    // returns the index of the closests lane to the object.
    // by default, includes lanes 1, 2, and 3
    public int ClosestLaneIndexToObject(Transform obj, float offset = 0f, bool includeInvalidLanes = false)
    {
        // The valid range is 1..NUM_LANES, or 0..lanes.Length-1 with includeInvalidLanes. Lanes
        // are expected to go down in y as the index rises, since the first index is treated as the
        // top and the last as the bottom.
        int startingIndex = includeInvalidLanes ? 0 : 1;
        int endingIndex = includeInvalidLanes ? lanes.Length - 1 : Constants.instance.NUM_LANES;

        // if the object is above the first lane or past the last lane, then
        // return that lane
        if (obj.position.y + offset >= lanes[startingIndex].transform.position.y)
        {
            return startingIndex;
        }
        if (obj.position.y + offset <= lanes[endingIndex].transform.position.y)
        {
            return endingIndex;
        }

        // The loop stops one short of endingIndex because it also reads lanes[i + 1], and it looks
        // for the neighbouring pair whose y values bracket the position. For example, lanes 1..3
        // at y 2, 1 and 0 and an object at y 0.4 give the pair 2 and 3, at distances 0.6 and 0.4,
        // so lane 3 is returned.
        int bottomIndex = -1;
        int topIndex = -1;
        // check for each lane
        for (int i = startingIndex; i < endingIndex; i++)
        {
            Transform lane = lanes[i].transform;
            // if the lane position matches directly, return that lane
            if (obj.position.y + offset == lane.position.y)
            {
                return i;
            }

            // if the lane position is below me and
            // the next lane up is above me, then we found our closest lane
            if (obj.position.y + offset < lane.position.y &&
                obj.position.y + offset > lanes[i + 1].transform.position.y)
            {
                bottomIndex = i;
                topIndex = i + 1;
                break;
            }
        }

        // return the index of the lane closer to obj
        if (bottomIndex >= 0 && topIndex >= 1)
        {
            float bottomDist = Mathf.Abs(obj.position.y + offset - lanes[bottomIndex].transform.position.y);
            float topDist = Mathf.Abs(obj.position.y + offset - lanes[topIndex].transform.position.y);
            if (bottomDist < topDist)
            {
                return bottomIndex;
            }

            return topIndex;
        }

        // Reached only when no y matched exactly and no pair brackets the position, for example if
        // the lanes are not ordered by height.
        Debug.LogError("obj is not near any lane??? obj = \"" + obj + "\"", obj);
        return -1;
    }

    // returns the closest lane to the passed in object.
    // by default, includeInvalidLanes is false, so it won't return lanes outside (0;3]
    public Transform ClosestLaneToObject(Transform obj, float offset = 0f, bool includeInvalidLanes = false)
    {
        // Passes the -1 failure on as null, so callers must check the result.
        int laneIndex = ClosestLaneIndexToObject(obj, offset, includeInvalidLanes);
        if (laneIndex >= 0)
        {
            return this.lanes[laneIndex].transform;
        }
        return null;
    }

    // get the corresponding set of info in our infoList
    public LevelInfo GetLevelInfo()
    {
        // Each background maps to its own serialized LevelInfo; any value not listed falls through
        // to null.
        switch (BackgroundManager.instance.currentBackground)
        {
			case Enums.BackgroundAreas.SummonersRift:
                return summonersRiftInfo;
            case Enums.BackgroundAreas.Piltover:
                return piltoverInfo;
            case Enums.BackgroundAreas.Glade:
                return gladeInfo;
            case Enums.BackgroundAreas.Freljord:
                return freljordInfo;
            case Enums.BackgroundAreas.BandleCity:
                return bandleCityInfo;
            case Enums.BackgroundAreas.Bilgewater:
                return bilgewaterInfo;
            case Enums.BackgroundAreas.Zaun:
                return zaunInfo;
            case Enums.BackgroundAreas.Void:
                return voidInfo;
			case Enums.BackgroundAreas.TwistedTreeline:
				return twistedTreelineInfo;
			case Enums.BackgroundAreas.Noxus:
				return noxusInfo;
			case Enums.BackgroundAreas.Shurima:
				return shurimaInfo;
        }

        return null;
    }

    public BossInfo GetBossInfo()
    {
        switch (BossManager.instance.currentBoss)
        {
            case Enums.BossType.Singed:
                return singedInfo;
            case Enums.BossType.Jinx:
                return jinxInfo;
            case Enums.BossType.Lulu:
                return luluInfo;
            case Enums.BossType.Lissandra:
                return lissandraInfo;
            case Enums.BossType.Veigar:
                return veigarInfo;
            case Enums.BossType.Gangplank:
                return gangplankInfo;
			case Enums.BossType.Twitch:
                return twitchInfo;
			case Enums.BossType.VelKoz:
                return velkozInfo;
            case Enums.BossType.Annie:
                return annieInfo;
            case Enums.BossType.Katarina:
                return katarinaInfo;
            case Enums.BossType.BaronNashor:
                return baronNashorInfo;
        }

        return null;
    }

    public int numRowsCleared
    {
        get { return _numRowsCleared; }
        set
        {
            this._numRowsCleared = value;

            //check for end of under construction sign "cone"
            if (!GameManager.instance.isInfiniteMode)
            {
                LevelInfo currInfo = GetLevelInfo();
                if (currInfo.specialSpawns.Length > 0)
                {
                    for (int i = 0; i < currInfo.specialSpawns.Length; i++)
                    {
                        if (currInfo.specialSpawnLanes[i] >= 0)
                        {
                            // Only an exact match with an end row fires, so the sign's behavior is
                            // turned off when the count lands on that row. It acts on the first
                            // object in that lane's contents, so the lane must not be empty at
                            // that moment.
                            if (this._numRowsCleared == currInfo.specialSpawnEndRows[i])
							{
                                if (currInfo.specialSpawns[i] == Enums.SpecialSpawnableObjects.UnderConstructionSign)
								{
                                    spawns[currInfo.specialSpawnLanes[i]].laneContents[0].GetComponent<UnderConstructionSignBehavior>().enabled = false;
								}
							}
                        }
                    }
                }
            }
        }
    }

    // returns the number of rows that need to be cleared for
    // our current level
    public int NumRowsToClear()
    {
        if (BackgroundManager.instance != null)
        {
            // Infinite mode needs a third of the area's rows, using integer division, so 50 rows
            // become 16. Without a BackgroundManager, the Summoner's Rift count is used.
            return (GetLevelInfo().rowsToClear) / (GameManager.instance.isInfiniteMode ? 3 : 1);
        }

        return summonersRiftInfo.rowsToClear;
    }

    // returns the total number of objects that are in the lanes
    public int NumObjectsOnScreen()
    {
        int total = 0;
        for (int i = 0; i < spawns.Length; i++)
        {
            total += spawns[i].laneContents.Count;
        }

        return total;
    }

    // calculates an approximate x position of l_poro, projecting a time of l_time.
    public float ApproximateFutureXPosition(GameObject l_poro, float l_time)
    {
        Transform cameraTransform = Camera.main.transform;
        RunAwayFromPlayerBehavior currRun = l_poro.GetComponent<RunAwayFromPlayerBehavior>();

        // Positions are taken relative to the camera, and the teleport point sits 0.66 behind the
        // x of the first object in the poro's lane. The poro first moves at its run speed minus
        // the world speed. If that carries it past the point, the remaining time is spent at
        // RunBackToRightSideBehavior's speed, starting from the point. Example: dist 5, speed
        // difference -2, time 3 and point 1 project to -1, which is past the point, so 2 seconds
        // reach it and 1 second at run-back speed 3 gives 4.
        float dist = l_poro.transform.position.x - cameraTransform.position.x;
        float relativeTeleportDist = l_poro.transform.position.x - spawns[l_poro.GetComponent<MoveToLaneBehavior>().currentLane].laneContents[0].transform.position.x;

        const float teleportTicksBack = 0.66f;
        float speedDiff = currRun.speed - SpeedManager.instance.currentSpeed;
        float distTravelled = speedDiff * l_time;
        float approxDist = dist + distTravelled;
        float relativeTeleportPoint = -teleportTicksBack + relativeTeleportDist;

        if (approxDist <= relativeTeleportPoint)
        {
            float relDistToTeleportPoint = relativeTeleportPoint - dist;
            float timeToTeleportPoint = relDistToTeleportPoint / speedDiff;
            float remainingTime = l_time - timeToTeleportPoint;

            RunBackToRightSideBehavior runBack = l_poro.GetComponent<RunBackToRightSideBehavior>();
            float runBackSpeed = runBack.speed;
            distTravelled = runBackSpeed * remainingTime;

            approxDist = relativeTeleportPoint + distTravelled;
        }

        return approxDist;
    }
}
