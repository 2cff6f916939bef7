using UnityEngine;

/// <summary>
/// Singleton for run setup, boss summoning, endless mode and pausing on focus loss; the instance is
/// set in Init, not Awake.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager mInstance;
    public static GameManager instance { get { return mInstance; } }

    public bool isInfiniteMode;
    public bool wasSoftPaused;

    public float currentTimeScale;
    public float gameTimeScale;
    
    private bool _isSummoningBoss;
	/// <summary>
	/// Setting false frees the forced lane and, only on a true-to-false change, queues the boss
	/// fight start event; setting false twice queues it once.
	/// </summary>
	public bool isSummoningBoss 
	{
		get { return _isSummoningBoss; }
		set { 
				bool wasSummoningBoss = this._isSummoningBoss;
				this._isSummoningBoss = value;
				
				// only values we want this script to fire events for
                if (!this._isSummoningBoss)
				{
					this.shouldSummonBoss = false;
					// release the lock on the lanes which is kept up from the beginning of the Boss Summon.
					ControlsManager.forcedLane = 0;
					
					// for the boss end
					if (wasSummoningBoss)
					{
                        EventManager.instance.QueueEvent(new BossFightStartedEvent(BossManager.instance.currentBoss));
					}
				}

                else 
				{
					// Set ControlsManager.forcedLane to Lane 3 when the boss summoning starts, except for Twitch.
					if (BossManager.instance.currentBoss != Enums.BossType.Twitch)
			    	{	
			        	// Every boss except Twitch locks the player to lane 3 for the whole
			        	// summon.
			        	ControlsManager.forcedLane = 3;
			    	}
				}
		}
	}
	
    public bool shouldSummonBoss;

    public GameObject baronNashor;

    private int lastNumLanes;
    public int bossTriggerLane;

    private void Awake()
    {
        Time.timeScale = this.gameTimeScale;
        SoftPauseScript.softPaused = false;

        // A negative or zero previous level index means the game was entered directly, so the
        // inspector value seeds the shared endless mode flag.
        if (ScreenManager.instance.previousLevelIndex <= 0)
        {
            StartingGameInfoManager.isInfiniteMode = this.isInfiniteMode;
        }

        if (ScreenManager.instance.previousLevelIndex < 0)
        {
            this.Init();
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        this.baronNashor = null;

        // After a scene change, endless mode comes from the shared starting info instead of the
        // inspector.
        if (ScreenManager.instance.previousLevelIndex > 0)
        {
            this.isInfiniteMode = StartingGameInfoManager.isInfiniteMode;
        }

        // if the game screen was loaded, re-initialize everything
        if (level == Constants.instance.GAME_SCREEN_INDEX)
        {	
            this.Init();
        }
		
		// if the game was restarted from a mid-game reset, re-init the speedmanager (also handles *explicit* restarts)
		if (ScreenManager.instance.previousLevelIndex > 0)
		{
			// A positive previous level index means a restart from within the game, which needs
			// the speed reset.
			SpeedManager.instance.InitSpeed();
		}
    }

    // initializes all values, including respawning the
    // local instances of our prefabs
    private void Init()
    {
        GameManager.mInstance = this;

        this.InitBackgrounds();

        this.InitTitleCards();

        this.InitNashor();

        EventManager.instance.QueueEvent(new GameStartedEvent());

        // tell the intro sequence to initialize, UNLESS we're already past the intro (i.e., we used the debug keys)
        if (!LaneManager.instance.summonBoss)
        {
            IntroSequenceBehavior.instance.enabled = true;
        } 
        else
        {
            LaneManager.instance.enabled = true;
        }

        AchievementsManager.newAchievementThisGame = false;

        bossTriggerLane = 3;
    }

    // adds all of the background prefabs to the game screen
    private void InitBackgrounds()
    {
        GameObject backgrounds = PrefabManager.instance.ObjectPool("gameScreenBackground").Spawn(Vector3.zero);
        backgrounds.name = "backgrounds";
    }

    // adds baron nashor to the game screen
    private void InitNashor()
    {
        baronNashor = PrefabManager.instance.ObjectPool("baronNasher").Spawn(Vector3.zero);

        // Placed 4 units behind the player on x, so the player transform must exist before Init
        // runs.
        baronNashor.transform.position = new Vector3(ChampionManager.instance.playerTransform.position.x - 4.0f,-0.075f, 3f);
    }

    // create the NGUI prefabs that we'll use in-game
    private void InitTitleCards()
    {
        // boss title card
        string bossTitleCardPrefabName = OptionsManager.IsLanguageChinese ? "bossTitleCardNGUI-zh_CN" : "bossTitleCardNGUI";
        Transform bossTitleCard = PrefabManager.instance.ObjectPool(bossTitleCardPrefabName).Spawn(Vector3.zero).transform;
        bossTitleCard.name = "bossTitleCard";

        // These names must match scene objects exactly; Find returns null otherwise.
        bossTitleCard.parent = GameObject.Find("Boss Title Card Panel").transform;
        bossTitleCard.localScale = Vector3.one;
        bossTitleCard.localPosition = Vector3.zero;


        // level title card
        Transform bossLevelCard = PrefabManager.instance.ObjectPool("levelTitleCard").Spawn(Vector3.zero).transform;
        bossLevelCard.name = "levelTitleCard";

        bossLevelCard.parent = GameObject.Find("level title card unit").transform;
        bossLevelCard.localScale = Vector3.one;
        bossLevelCard.localPosition = Vector3.zero;
    }

    /// <summary>
    /// In endless mode no boss is summoned; the background moves on instead. A second call while a
    /// summon is pending does nothing.
    /// </summary>
    public void SummonBoss(int triggerLane)
    {
        if (!isInfiniteMode)
        {
			if (!this.isSummoningBoss && !this.shouldSummonBoss)
            {
				// Twitch sets shouldSummonBoss without isSummoningBoss, so the lane lock and the
				// music fade are skipped.
				if (BossManager.instance.nextBoss != Enums.BossType.Twitch)
				{
                	this.isSummoningBoss = true;
                    // The music fades over 1.75 seconds.
                    BPRSoundManager.instance.StopAllMusic(0.25f * 7f);
				}
				
                LaneManager.instance.summonBoss = true;
                LaneManager.instance.enabled = true;
                this.shouldSummonBoss = true;
                bossTriggerLane = triggerLane;
            }
        }
        else
        {
            // tell the background manager to load the next background
            BackgroundManager.instance.TransitionToNextBackground(true);
        }
    }

    /// <summary>
    /// Losing focus and being paused both pause, report progress and save, so on some platforms
    /// this may run twice in a row.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            this.PauseGame();

            AchievementsManager.ReportProgressToSocialGaming();

            SaveDataManager.instance.Save();
        }
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            this.PauseGame();

            AchievementsManager.ReportProgressToSocialGaming();

            SaveDataManager.instance.Save();
        }
    }

    private void PauseGame()
    {
        // Pause is not opened over end screens or an already open pause popup.
        if (PopupManager.instance.currentPopup != Enums.PopupType.Pause && PopupManager.instance.currentPopup != Enums.PopupType.GameOver &&
            PopupManager.instance.currentPopup != Enums.PopupType.Victory && PopupManager.instance.currentPopup != Enums.PopupType.OutroComic)
        {
            PauseButtonBehavior.PauseButtonPressed(true);
        }
    }
}
