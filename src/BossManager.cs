/*
 * Tracks which boss is active and routes boss-specific work to it by switching on currentBoss.
 * That work covers the scene lookup of the spawned boss object, its attack manager and animation
 * controller, its gold reward, the grab hand-off and shutting down its movement. SummonBoss sets
 * currentBoss from nextBoss and advances nextBoss by one enum value, and DefeatBoss clears it back
 * to None, so between fights the boss-based getters return null, zero, false or empty. The
 * starting boss is carried across scene reloads through StartingGameInfoManager. Boss music is a
 * two-stage sequence timed on the soft-update handler, and the score helpers compute streak
 * bonuses and first-defeat bonuses, the latter saved per boss and champion.
 */
using UnityEngine;
using System;

public class BossManager : MonoBehaviour
{

    /// <summary>
    /// Backing field for instance, set in Awake, so instance is null until this component has
    /// awoken.
    /// </summary>
    private static BossManager mInstance = null;

    [HideInInspector]
    public Enums.BossType currentBoss;
    /// <summary>
    /// Boss the next SummonBoss will spawn; each summon advances it by one enum value, so the
    /// BossType declaration order is the fight order.
    /// </summary>
    public Enums.BossType nextBoss;
    
    /// <summary>
    /// StartBossMusic state: baseMusicTime is the requested delay, introMusicTime is when the
    /// opening clip must start, and currentMusicTime is the soft-update time accumulated since
    /// StartBossMusic.
    /// </summary>
    private float baseMusicTime;
    private float introMusicTime;
    private float currentMusicTime;
    
    /// <summary>
    /// False from StartBossMusic until PlayBossMusic starts the main theme.
    /// </summary>
    public bool hasStartedPlayingMusic;
    

    /// <summary>
    /// Reset to zero in Awake and on every level load; CheckForConsecutiveKills adds one per
    /// victory.
    /// </summary>
    public int numBossesDefeatedThisGame;
    
    public static BossManager instance
    {
        get { return mInstance; }
    }


    /// <summary>
    /// Searches the scene by name on every access, so GrabPoroForMovement and EndBossAttacks, which
    /// read it repeatedly, run a search each time; GameObject.Find only returns active objects, and
    /// the result is null for None or when the boss is not spawned.
    /// </summary>
    public GameObject currentBossObject
    {
        get
        {
            switch (currentBoss)
            {
                case Enums.BossType.Singed:
                    return GameObject.Find ("singed(Clone)");
                    
                case Enums.BossType.Lissandra:
                    return GameObject.Find ("lissandra(Clone)");

                case Enums.BossType.Jinx:
                    return GameObject.Find ("jinx(Clone)");

                case Enums.BossType.Lulu:
                    return GameObject.Find ("lulu(Clone)");

                case Enums.BossType.Twitch:
                    return GameObject.Find ("twitch(Clone)");
                
                case Enums.BossType.Katarina:
                    return GameObject.Find ("katarina(Clone)");
                    
                case Enums.BossType.Veigar:
                    return GameObject.Find ("veigar(Clone)");
                
                case Enums.BossType.Gangplank:
                    return GameObject.Find ("gangplank(Clone)");
                    
                case Enums.BossType.Annie:
                    return GameObject.Find ("annie(Clone)");
                    
                case Enums.BossType.VelKoz:
                    return GameObject.Find ("velkoz(Clone)");
                    
                case Enums.BossType.BaronNashor:
                    return GameObject.Find ("baronNasher(Clone)");
                    
                default: return null;
            }
        }
    }

    /// <summary>
    /// Builds the localization key from the lowercased enum name plus the suffix, e.g. Singed gives
    /// "singedtitlecard name"; None returns an empty string without a lookup.
    /// </summary>
    public string localizedBossName
    {
        get
        {
            string s = currentBoss.ToString ().ToLower ();
            
            if (s != string.Empty && s != "none")
            {
                return Localization.Get(s + "titlecard name");
            }
            else
            {
                return string.Empty;
            }
        }
    }
    /// <summary>
    /// Gold for the current boss comes from Constants; no active boss gives 0.
    /// </summary>
    public int bossGold
    {
        get
        {
            switch (currentBoss)
            {
                case Enums.BossType.Singed: return Constants.instance.SINGED_GOLD;
                case Enums.BossType.Jinx: return Constants.instance.JINX_GOLD;
                case Enums.BossType.Lulu: return Constants.instance.LULU_GOLD;
                case Enums.BossType.Lissandra: return Constants.instance.LISSANDRA_GOLD;
                case Enums.BossType.Veigar: return Constants.instance.VEIGAR_GOLD;
                case Enums.BossType.Gangplank: return Constants.instance.GANGPLANK_GOLD;
                case Enums.BossType.Twitch: return Constants.instance.TWITCH_GOLD;
                case Enums.BossType.VelKoz: return Constants.instance.VELKOZ_GOLD;
                case Enums.BossType.Annie: return Constants.instance.ANNIE_GOLD;
                case Enums.BossType.Katarina: return Constants.instance.KATARINA_GOLD;
                case Enums.BossType.BaronNashor: return Constants.instance.NASHOR_GOLD;
                default: return 0;
            }
        }
    }

    /// <summary>
    /// Both this and bossIsBeingHit defer to currentManager and fall back to 0 or false when no
    /// boss is active or its manager instance is null.
    /// </summary>
    public int bossHealth
    {
        get
        {
            if (currentManager != null)
            {
                return currentManager.currentHealth;
            }
            else
            {
                return 0;
            }
        }
    }

    public bool bossIsBeingHit
    {
        get
        {
            if (currentManager != null)
            {
                return currentManager.isBeingHit;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Maps currentBoss to that boss's singleton attack manager, or null for None; EndBossAttacks
    /// and ControlsManager.PlayerCanGrab null-check the result.
    /// </summary>
    public BossAttackManager currentManager
    {
        get
        {
            switch (currentBoss)
            {
                case Enums.BossType.Singed:
                    return SingedBossManager.instance;
                    
                case Enums.BossType.Jinx:
                    return JinxBossManager.instance;
                    
                case Enums.BossType.Lissandra:
                    return LissandraBossManager.instance;
                    
                case Enums.BossType.Lulu:
                    return LuluBossManager.instance;
                    
                case Enums.BossType.Twitch:
                    return TwitchBossManager.instance;
                    
                case Enums.BossType.Katarina:
                    return KatarinaBossManager.instance;
                    
                case Enums.BossType.Veigar:
                    return VeigarBossManager.instance;
                    
                case Enums.BossType.Gangplank:
                    return GangplankBossManager.instance;
                    
                case Enums.BossType.Annie:
                    return AnnieBossManager.instance;
                    
                case Enums.BossType.VelKoz:
                    return VelKozBossManager.instance;
                    
                case Enums.BossType.BaronNashor:
                    return BaronNasherBossManager.instance;
                
                default: return null;
            }
        }
    }
    
    /// <summary>
    /// Per-boss animation controller singleton; a boss without a case here, and None, fall to the
    /// default and return null.
    /// </summary>
    public BossAnimationController currentAnimationController
    {
    	get
    	{
	        switch (currentBoss)
	        {
	            case Enums.BossType.Singed:
	                return SingedAnimationController.instance;

	            case Enums.BossType.Lissandra:
	                return LissandraAnimationController.instance;

	            case Enums.BossType.Jinx:
	                return JinxAnimationController.instance;

	            case Enums.BossType.Lulu:
	                return LuluAnimationController.instance;

	            case Enums.BossType.Twitch:
	                return TwitchAnimationController.instance;
	                
	            case Enums.BossType.Katarina:
	                return KatarinaAnimationController.instance;
	                
	            case Enums.BossType.Veigar:
	                return VeigarAnimationController.instance;
	                
	            case Enums.BossType.Gangplank:
	                return GangplankAnimationController.instance;
	            
	            case Enums.BossType.Annie:
	                return AnnieAnimationController.instance;
	                
	            case Enums.BossType.VelKoz:
	                return VelKozAnimationController.instance;
	            
	            default: return null;
	        }
    	}
    }

    /// <summary>
    /// Registers the singleton and clears the current boss. On a fresh launch (previous level index
    /// 0 or below), the Inspector's nextBoss is stored in StartingGameInfoManager so
    /// OnLevelWasLoaded can restore it after later loads instead of keeping the advanced value.
    /// </summary>
    void Awake ()
    {
        mInstance = this;
        
        currentBoss = Enums.BossType.None;

        if (ScreenManager.instance.previousLevelIndex <=0)
        { 
            StartingGameInfoManager.startingNextBoss = nextBoss;
        }
        
        numBossesDefeatedThisGame = 0;
    }//end Awake

    /// <summary>
    /// After a load that follows another level, this rewinds nextBoss to the stored starting boss
    /// and resets the victory count, so a new game starts from the same first boss.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (ScreenManager.instance.previousLevelIndex > 0)
        { 
           nextBoss = StartingGameInfoManager.startingNextBoss;
        }
        
        numBossesDefeatedThisGame = 0;
    }

    /// <summary>
    /// Order matters: currentBoss is taken before nextBoss advances, so SpawnBoss receives the boss
    /// being summoned, and speed is reinitialized before the spawn.
    /// </summary>
    public void SummonBoss (SpawnManager spawn)
    {
        currentBoss = nextBoss;
        nextBoss += 1;

        StartingGameInfoManager.startingSummonBoss = true;

        SpeedManager.instance.InitSpeed ();

        spawn.SpawnBoss (currentBoss);

        StartingGameInfoManager.startingSummonBoss = true;
    }


    /// <summary>
    /// Call this only after everything that reads currentBoss for this fight, because every
    /// boss-based getter returns its empty value afterwards.
    /// </summary>
    public void DefeatBoss ()
    {
        currentBoss = Enums.BossType.None;
        StartingGameInfoManager.startingSummonBoss = false;
    }

    /// <summary>
    /// Must run before DefeatBoss, since the statistic name is built from currentBoss; e.g. Singed
    /// beaten as Thresh increments "numSingedVictoriesAsThresh".
    /// </summary>
    public void CheckForConsecutiveKills ()
    {
        numBossesDefeatedThisGame++;
        // Urf's victories are not counted: the map reads them for the other champions only.
        if (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Urf)
            StatisticsManager.IncrementStatistic(string.Format("num{0}VictoriesAs{1}", currentBoss, ChampionManager.instance.currentBaseChampion));
    }
    
    /// <summary>
    /// Forwards the grab to the boss's move-towards-player behaviour; it does nothing when the boss
    /// object is not found, and the BaronNashor case calls nothing.
    /// </summary>
    public void GrabPoroForMovement()
    {
        if (currentBossObject != null)
        {
	        switch (currentBoss)
	        {
	            case Enums.BossType.Singed:
	                currentBossObject.GetComponent<SingedMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	            
	            case Enums.BossType.Lissandra:
	                currentBossObject.GetComponent<LissandraMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	            
	            case Enums.BossType.Jinx:
	                currentBossObject.GetComponent<JinxMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	            
                case Enums.BossType.Lulu:
                    currentBossObject.GetComponent<LuluMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	                
	            case Enums.BossType.Twitch:
	                currentBossObject.GetComponent<TwitchMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	                
	            case Enums.BossType.Katarina:
	                currentBossObject.GetComponent<KatarinaMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	                
	            case Enums.BossType.Veigar:
	                currentBossObject.GetComponent<VeigarMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	                
	            case Enums.BossType.Gangplank:
	                currentBossObject.GetComponent<GangplankMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	                
	            case Enums.BossType.Annie:
	                currentBossObject.GetComponent<AnnieMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	                
	            case Enums.BossType.VelKoz:
	                currentBossObject.GetComponent<VelKozMoveTowardsPlayerBehavior>().GrabPoro();
	                break;
	                
	            case Enums.BossType.BaronNashor:
	                break;
	        }
        }
    
    }

    /// <summary>
    /// Stops attacks through the attack manager when one exists, then disables the boss's chase
    /// behaviour and switches it to its running animation; the flag arguments some controllers take
    /// are defined in those classes.
    /// </summary>
    public void EndBossAttacks ()
    {
        if (currentManager != null)
        { 
            currentManager.StopAttacks();
        }
        
        switch (currentBoss)
        {
            case Enums.BossType.Singed:
                currentBossObject.GetComponent<SingedMoveTowardsPlayerBehavior>().enabled = false;
                SingedAnimationController.instance.PlayRunningAnimation();
                break;

            case Enums.BossType.Jinx:
                currentBossObject.GetComponent<JinxMoveTowardsPlayerBehavior>().enabled = false;
                JinxAnimationController.instance.PlayRunningAnimation(false);
                break;

            case Enums.BossType.Lulu:
                currentBossObject.GetComponent<LuluMoveTowardsPlayerBehavior>().enabled = false;
                LuluAnimationController.instance.PlayRunningAnimation();
                break;

            case Enums.BossType.Lissandra:
                currentBossObject.GetComponent<LissandraMoveTowardsPlayerBehavior>().enabled = false;
                LissandraAnimationController.instance.PlayRunningAnimation();
                break;

            case Enums.BossType.Veigar:
                currentBossObject.GetComponent<VeigarMoveTowardsPlayerBehavior>().enabled = false;
                VeigarAnimationController.instance.PlayRunningAnimation();
                break;

            case Enums.BossType.Gangplank:
                currentBossObject.GetComponent<GangplankMoveTowardsPlayerBehavior>().enabled = false;
                GangplankAnimationController.instance.PlayRunningAnimation(false);
                break;

            case Enums.BossType.Twitch:
                currentBossObject.GetComponent<TwitchMoveTowardsPlayerBehavior>().enabled = false;
                TwitchAnimationController.instance.PlayRunningAnimation();
                break;
                
            case Enums.BossType.VelKoz:
                currentBossObject.GetComponent<VelKozMoveTowardsPlayerBehavior>().enabled = false;
                VelKozAnimationController.instance.PlayRunningAnimation();
                break;
                
            case Enums.BossType.Annie:
                currentBossObject.GetComponent<AnnieMoveTowardsPlayerBehavior>().enabled = false;
                AnnieAnimationController.instance.PlayRunningAnimation(true, false);
                break;
                
            case Enums.BossType.Katarina:
                currentBossObject.GetComponent<KatarinaMoveTowardsPlayerBehavior>().enabled = false;
                KatarinaAnimationController.instance.PlayRunningAnimation();
                break;
                
            case Enums.BossType.BaronNashor:
                break;
        }
    }

    public void StartBossMusic (float timeBeforeFlash)
    {
        // Soft-update time, in seconds, by which the opening clip should have finished playing.
        baseMusicTime = timeBeforeFlash;

        // Load the music if not already loaded.
        if (!BPRSoundManager.instance.musicList.ContainsKey (Constants.instance.BOSS_OPENING_MUSIC))
        {
            // Loads the opening clip on first use and keeps it in musicList, so later calls reuse
            // it.
            BPRSoundManager.instance.musicList.Add (Constants.instance.BOSS_OPENING_MUSIC, BPRSoundManager.instance.LoadClipForName (true, Constants.instance.BOSS_OPENING_MUSIC, false));
        }

        AudioClip clip = BPRSoundManager.instance.musicList[Constants.instance.BOSS_OPENING_MUSIC];
        float clipLength = clip.length;

        // Starts the opening early by its own length so that it ends at baseMusicTime; e.g. 6 with
        // a 4-second clip gives 2. A clip longer than baseMusicTime gives a negative value, so the
        // first MusicUpdate starts it at once.
        introMusicTime = baseMusicTime - clipLength;

        // Reset start time.
        currentMusicTime = 0;

        hasStartedPlayingMusic = false;

        // The countdown runs on the soft-update handler, so it advances only when that handler
        // fires.
        SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, MusicUpdate);
    }//end StartBossMusic
    
    /// <summary>
    /// Adds frame time on each soft update. Once introMusicTime is reached, it fades out the
    /// warning rumble, starts the opening clip with PlayBossMusic passed to PlayMusic as its
    /// callback, and unregisters itself so it fires only once.
    /// </summary>
    void MusicUpdate (GameObject e)
    {
        currentMusicTime += Time.deltaTime;

        if(currentMusicTime >= introMusicTime)
        {
            BPRSoundManager.instance.StopSound (Constants.instance.WARNING_RUMBLE_SOUND, 0.375f);
            BPRSoundManager.instance.PlayMusic(Constants.instance.BOSS_OPENING_MUSIC, BPRSoundManager.instance.ProperMusicVolume(), 0, false, PlayBossMusic);
            
            SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, MusicUpdate);
        }
    }


    public void PlayBossMusic ()
    {
        // Starts the main boss theme and marks the music as started; it is reached through the
        // callback that MusicUpdate hands to PlayMusic.
        BPRSoundManager.instance.PlayMusic(Constants.instance.BOSS_THEME_MUSIC, 0, 0, false, null);
        hasStartedPlayingMusic = true;
    }//end PlayBossMusic

    #region Score Calculation Methods

    // This method calculates the streak bonus and is done per boss.
    public int CalculateStreakBonusForBossesDefeated (int num)
    {
        // Bonus by bosses beaten this game: 2 gives 1000. From 3 up, each boss from the third on
        // adds 2500, so 5 gives 7500. 11 gives 22500 plus an extra 2500, which is 25000. 0 or 1
        // give 0.
        if (num == 2)
        {
            return 1000;
        }

        int bonus = 0;

        for (int i = 3; i <= num; i++)
        {
            bonus += 2500;
        }
        
        if (num == 11)
        {
            bonus += 2500;
        }

        return bonus;
    }

    /// <summary>
    /// Pays only the first time a boss falls to a given base champion, because the defeat is saved
    /// before returning and a second call for the same pair returns 0. BaronNashor pays a flat
    /// 15000; other bosses pay 3000 plus 1000 per enum step above 1, e.g. an enum value of 4 gives
    /// 6000.
    /// </summary>
    public int CalculateBreakthroughBonusForBoss (Enums.BossType boss, Enums.BasePlayableChampions champion)
    {
        if (HasPreviouslyDefeated (boss, champion))
        {
            return 0;
        }
        
        SetDefeatBossWithChampion (boss, champion);
        
        if (boss == Enums.BossType.BaronNashor)
        {
            return 15000;
        }

        return 3000 + 1000 * ((int)boss - 1);
    }

    /// <summary>
    /// The inner check means repeat calls write nothing.
    /// </summary>
    private void SetDefeatBossWithChampion (Enums.BossType boss, Enums.BasePlayableChampions champion)
    {
        if (!HasPreviouslyDefeated (boss, champion))
        {
            SaveDataManager.instance.SetBool (GetDefeatBossWithChampionKey (boss, champion), true, false, false);
        }
    }

    private bool HasPreviouslyDefeated (Enums.BossType boss, Enums.BasePlayableChampions champion)
    {
        // Pairs never recorded read as false.
        return SaveDataManager.instance.GetBool (GetDefeatBossWithChampionKey (boss, champion), false, false);
    }

    /// <summary>
    /// Convert.ChangeType turns each enum into its member name, so the key reads like
    /// "breakthrough_bonus_defeat-Singed-Thresh"; renaming an enum member leaves its saved flag
    /// under the old key.
    /// </summary>
    private string GetDefeatBossWithChampionKey (Enums.BossType boss, Enums.BasePlayableChampions champion)
    {
        string key = "breakthrough_bonus_defeat";
        string b = (string)Convert.ChangeType (boss, typeof(string));
        string c = (string)Convert.ChangeType (champion, typeof(string));

        return string.Format ("{0}-{1}-{2}", key, b, c);
    }
        
    #endregion

}
