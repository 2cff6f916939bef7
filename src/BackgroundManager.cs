/*
 * Keeps four background chunks that loop side by side, paints their area art at startup and moves
 * through the area cycle on each transition. Awake builds and links the chunks, picks the starting
 * area from the saved starting info, and gathers pipe transforms for nearest-pipe lookups.
 * TransitionToNextBackground repaints the rightmost chunk and sets isTransitioning. Later
 * UpdateBackgroundChunk calls, keyed by chunk name, repaint the other chunks until the count runs
 * past the chunk count. Enabling the component starts a soft-update timer that turns lane spawning
 * on once timeToSpawnPoros has passed, then disables the component again.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour 
{
	private static BackgroundManager mInstance;
	public static BackgroundManager instance { get { return mInstance; } }

	//Stores info about the background
	public GameObject backgroundChunkPrefab;
	public Enums.BackgroundAreas currentBackground;
	public bool isTransitioning;
	public SetBackgroundChunkBehavior[] backgroundChunks;
	public BackgroundInfo summonersInfo;
	public BackgroundInfo piltoverInfo;
	public BackgroundInfo gladeInfo;
	public BackgroundInfo freljordInfo;
	public BackgroundInfo bandleCityInfo;
	public BackgroundInfo bilgewaterInfo;
	public BackgroundInfo zaunInfo;
	public BackgroundInfo voidInfo;
	public BackgroundInfo twistedInfo;
	public BackgroundInfo noxusInfo;
	public BackgroundInfo shurimaInfo;
	public tk2dSpriteCollectionData debugCollection;
	public tk2dSpriteCollectionData backgroundCollection;
	public tk2dSpriteCollectionData backgroundGladeCollection;
	public tk2dSpriteAnimation backgroundAnims;
	public float timeToSpawnPoros;

	//Private variables
	Enums.BackgroundAreas[] backgrounds;
	/// <summary>
	/// Counts chunk repaints since the last transition; it sets the repaint offset and decides when
	/// isTransitioning ends.
	/// </summary>
	int numBackgroundsUpdated;
	private float currentSpawnTime;
	private Transform[] zaunPipes;

    public SetBackgroundChunkBehavior parallaxSourceChunk;
    
	private void Awake()
	{
		mInstance = this;
        backgrounds = (Enums.BackgroundAreas[])System.Enum.GetValues(typeof(Enums.BackgroundAreas));

        backgroundChunks = new SetBackgroundChunkBehavior[4];
        
		//Instantiate the chunks and store them in an array
		for (int backgroundIndex = 1; backgroundIndex <= 4; backgroundIndex++)
		{
			GameObject backgroundChunk = Instantiate(backgroundChunkPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			backgroundChunk.transform.parent = transform;
			// Chunks 1 to 4 sit at local x -3, 0, 3 and 6, three units apart, slightly behind at z
			// 0.1.
			backgroundChunk.transform.localPosition = new Vector3(((backgroundIndex - 1) * 3) - 3, 0, 0.1f);
			// UpdateBackgroundChunk parses this "chunk N" name back into an array index, so the
			// two formats must stay in step.
			backgroundChunk.name = string.Format("chunk {0}", backgroundIndex.ToString());
			backgroundChunks[backgroundIndex - 1] = backgroundChunk.GetComponent<SetBackgroundChunkBehavior>();
		}

		//Link the chunks for background looping and parallaxing
		backgroundChunks[0].gameObject.GetComponent<BackgroundLoopBehavior>().backgroundToLink = backgroundChunks[3].transform;
		// Each chunk links to the chunk before it, and chunk 1 links to chunk 4, closing the loop
		// into a ring.
		backgroundChunks[1].gameObject.GetComponent<BackgroundLoopBehavior>().backgroundToLink = backgroundChunks[0].transform;
		backgroundChunks[2].gameObject.GetComponent<BackgroundLoopBehavior>().backgroundToLink = backgroundChunks[1].transform;
		backgroundChunks[3].gameObject.GetComponent<BackgroundLoopBehavior>().backgroundToLink = backgroundChunks[2].transform;

		//If first iteration, start with first flow state
		if (ScreenManager.instance.previousLevelIndex <= 0)
		{
			// On a first run the area already set on currentBackground is painted, then saved as
			// the starting area for later runs.
			SetInitialBackground(true);
			StartingGameInfoManager.startingBackground = currentBackground;
		}
		else
		{
			// The saved area must be restored before SetInitialBackground, because that method
			// paints whatever currentBackground holds.
			currentBackground = StartingGameInfoManager.startingBackground;
			SetInitialBackground(true);
		}

		//Get the references to the Zaun Pipes
		zaunPipes = new Transform[backgroundChunks.Length * 4];

		int cpipeIndex = 0;
		for (int i = 0; i < backgroundChunks.Length; i++)
		{
			// The pipes are stored left1, left2, right1, right2 for each chunk, so chunk i owns
			// indices 4i to 4i+3 of the 16 slots.
			zaunPipes[cpipeIndex] = backgroundChunks[i].transform.Find("background/left/zaunPipe1");
			cpipeIndex += 1;

			zaunPipes[cpipeIndex] = backgroundChunks[i].transform.Find("background/left/zaunPipe2");
			cpipeIndex += 1;

			zaunPipes[cpipeIndex] = backgroundChunks[i].transform.Find("background/right/zaunPipe1");
			cpipeIndex += 1;

			zaunPipes[cpipeIndex] = backgroundChunks[i].transform.Find("background/right/zaunPipe2");
			cpipeIndex += 1;
		}
	}

	
	//This should be called at the beginning of the game to init the background
	void SetInitialBackground(bool setAreas = true)
	{
		//This should happen only during the first iteration
		if (setAreas == true)
		{
			for (int chunkIndex = 0; chunkIndex < backgroundChunks.Length; chunkIndex++)
			{
				// At startup each chunk gets the same area as both its from and to area, with
				// offset 1.
				backgroundChunks[chunkIndex].SetBackground(currentBackground, currentBackground, 1, true, true);
			}
		}

		SetIceEnabled(false);

		// Glade is the one area that takes Piltover's mid colour as the camera clear colour; every
		// other area uses the chunk's own.
		Camera.main.backgroundColor = currentBackground != Enums.BackgroundAreas.Glade
										? backgroundChunks[0].midColor
										: piltoverInfo.midColor;

        //Init the speed at the beginning
        SpeedManager.instance.InitSpeed();
	}

	//Set all the necessary values to begin next transition
	public void TransitionToNextBackground(bool spawnPoros = true)
	{
		Enums.BackgroundAreas previousBackground = currentBackground;
		// This steps to the next enum value. The check below wraps to SummonersRift once the value
		// passes the highest value that GetValues returned.
		currentBackground = (currentBackground + 1);

		//Reset the cycle
		if (((int)currentBackground) > ((int)backgrounds[backgrounds.Length - 1]))
		{
			currentBackground = Enums.BackgroundAreas.SummonersRift;

			if (GameManager.instance.isInfiniteMode)
			{
				InfiniteModeDistanceManager.instance.currentLap += 1;
			}
		}

		//Always assume that the last background chunk is always the one we want to update
		//					  - we won't know ahead of time though...
		int lastChunkIndex = 0;
		// The chunk with the largest world x is taken as the one about to scroll into view.
		for (int i = 1; i < backgroundChunks.Length; i++)
		{
			if (backgroundChunks[i].transform.position.x > backgroundChunks[lastChunkIndex].transform.position.x)
			{
				lastChunkIndex = i;
			}
		}

		// Only this chunk gets the previous-to-new pair, with offset 4; the other chunks are
		// repainted later through UpdateBackgroundChunk.
		backgroundChunks[lastChunkIndex].SetBackground(previousBackground, currentBackground, 4, true);
		backgroundChunks[lastChunkIndex].SetUnderConstructionSign(true);
		backgroundChunks[lastChunkIndex].SetUnderConstructionSign(false);
		isTransitioning = true;
		// Resetting the count makes the next UpdateBackgroundChunk call use offset 3.
		numBackgroundsUpdated = 0;
        
		Camera.main.backgroundColor = currentBackground != Enums.BackgroundAreas.Glade
										? backgroundChunks[lastChunkIndex].midColor
										: piltoverInfo.midColor;

        if (!GameManager.instance.isInfiniteMode)
		{
			if (spawnPoros == true)
			{
				// Enabling the component runs OnEnable, which resets the spawn timer and
				// subscribes SoftUpdate. This happens only outside infinite mode.
				this.enabled = true;
			}
		}
        
		//Store the starting stuff again
		StartingGameInfoManager.startingNextBoss = BossManager.instance.nextBoss;
		// Infinite mode always saves SummonersRift as the starting area.
		StartingGameInfoManager.startingBackground = !GameManager.instance.isInfiniteMode ? currentBackground : Enums.BackgroundAreas.SummonersRift;
		StartingGameInfoManager.startingSummonBoss = false;

		// Outside infinite mode, speed is not re-initialised while the current boss is
		// BaronNashor.
		if (GameManager.instance.isInfiniteMode || BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
		{
			SpeedManager.instance.InitSpeed();
		}
		
		BPRSoundManager.instance.InitializeDictionaries();
    }
    
	//Update whatever chunk has the name dictated with a certain delay
	public void UpdateBackgroundChunk(string name)
	{
		//Grab the chunk number. We're assuming there are 4 chunks
		int chunkIndex = int.Parse(name.Replace("chunk ", string.Empty)) - 1;

		//On the first event, we want to update the index by 3
		//Afterwards, we just want to change the one by 1
		int offsetToUpdate = Mathf.Clamp(3 - numBackgroundsUpdated, 1, 4);

        backgroundChunks[chunkIndex].SetBackground(currentBackground, currentBackground, offsetToUpdate, true);

		//If there still were chunks left, we want to change the isTransitioning
		numBackgroundsUpdated++;
		// The flag stays true through the fourth call (count 4) and turns false on the fifth
		// (count 5 is more than 4 chunks).
		isTransitioning = numBackgroundsUpdated <= backgroundChunks.Length;

	    if (!isTransitioning)
	    {
	        // The parallax source is cleared only once the transition has ended.
	        parallaxSourceChunk = null;
	    }
	}

	private void OnEnable()
	{
		currentSpawnTime = 0;
		// SoftUpdate is subscribed only while the component is enabled, since OnDisable removes
		// it, so the timer ticks only while enabled.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		// Time.deltaTime is added on each soft update, so the timer does not count while soft
		// updates are not dispatched.
		currentSpawnTime += Time.deltaTime;

		if (currentSpawnTime >= timeToSpawnPoros)
		{
			SpawnNewPoros();
			// Spawning is one-shot. Disabling the component unsubscribes SoftUpdate until
			// something enables it again.
			this.enabled = false;
		}
	}

	public void SpawnNewPoros()
	{
		// Without a LaneManager instance, the call does nothing.
		if (LaneManager.instance != null)
		{
			//This turns off the spawning boss state
			if (GameManager.instance.isInfiniteMode)
			{
				GameManager.instance.isSummoningBoss = false;
			}

			LaneManager.instance.enabled = true;
		}
	}
    
    #region ICE

    //Toggle the ice stuff
    public void SetIceEnabled(bool enabled)
    {
        for (int i = 0; i < backgroundChunks.Length; i++)
            backgroundChunks[i].SetIceEnabled(enabled);
    }

    #endregion
    
	//Find the closest Zaun Pipe
	public Transform closestZaunPipe(Transform origin, float bufferDistance = 0)
	{
		// Only pipes strictly right of origin plus bufferDistance qualify, and the smallest such x
		// wins. With origin at 1, buffer 0.5 and pipes at 0, 2 and 4, the pipe at 2 is returned.
		int pipeIndex = -1;
		for (int i = 0; i < zaunPipes.Length; i++)
		{
			if (zaunPipes[i].position.x > origin.position.x + bufferDistance)
			{
				if (pipeIndex < 0 || zaunPipes[i].position.x < zaunPipes[pipeIndex].position.x)
				{
					pipeIndex = i;
				}
			}
		}

		return zaunPipes[pipeIndex];
	}

    /// <summary>
    /// Areas not listed here, such as SummonersRift, Zaun and Noxus, fall to "dark".
    /// </summary>
    public string NautilusMudColor()
    {
        switch (currentBackground)
        {
            case Enums.BackgroundAreas.Piltover:
            case Enums.BackgroundAreas.Glade:
            case Enums.BackgroundAreas.Freljord:
            case Enums.BackgroundAreas.Shurima:
                return "light";
            case Enums.BackgroundAreas.Void:
                return "purple";
            case Enums.BackgroundAreas.Bilgewater:
                return "blue";
            default:
                return "dark";
        }
    }

    public BackgroundInfo InfoForArea(Enums.BackgroundAreas area)
    {
        var areaEnum = (Enums.BackgroundAreas)area;
	    switch (areaEnum)
	    {
		    case Enums.BackgroundAreas.SummonersRift:
			    return summonersInfo;
		    case Enums.BackgroundAreas.Freljord:
			    return freljordInfo;
		    case Enums.BackgroundAreas.Piltover:
			    return piltoverInfo;
		    case Enums.BackgroundAreas.Glade:
			    return gladeInfo;
		    case Enums.BackgroundAreas.Zaun:
			    return zaunInfo;
		    case Enums.BackgroundAreas.Noxus:
			    return noxusInfo;
            case Enums.BackgroundAreas.BandleCity:
                return bandleCityInfo;
		    case Enums.BackgroundAreas.Bilgewater:
			    return bilgewaterInfo;
		    case Enums.BackgroundAreas.TwistedTreeline:
			    return twistedInfo;
		    case Enums.BackgroundAreas.Void:
			    return voidInfo;
		    case Enums.BackgroundAreas.Shurima:
			    return shurimaInfo;
		    // Values without a case fall back to the Summoners Rift info.
		    default:
			    return summonersInfo;
	    }
    }
}
