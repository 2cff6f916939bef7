/*
 * Plays the sequence that follows a boss defeat. When enabled, it snapshots the boss reward data
 * and counts a delay through soft-pause callbacks. When the delay runs out it shows the "slain"
 * banner and disables itself. MakeCoinPlumes, called with the boss position, credits the gold,
 * schedules eighteen coin plumes and starts the victory music. The first plume schedules the gold
 * tally text, and the last plume's magnet finish tweens both texts out, starts the background
 * transition, unspawns and tears down the pools, and starts the Nashor chase except after Baron
 * Nashor. Invoke calls name methods as strings, so renaming those methods silently breaks the
 * schedule.
 */
using System;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
public class BossDefeatEffectManager : MonoBehaviour
{
	// Instance variables
	private static BossDefeatEffectManager _mInstance;
	
	/// <summary>
	/// Seconds of timescale-independent time that SoftUpdate counts before the slain banner
	/// appears.
	/// </summary>
	public float timeToDelayYouHaveSlainText = 0.5f;
	
	public List<Vector3> explosionPositions;
	public List<GameObject> explosions;
	public List<Color> colors;
	
	/// <summary>
	/// Set true by Init and false by OnEnable.
	/// </summary>
	public bool hasStartedNewLevel;
	
	private float currentTime = 0.0f;
	
	private float timeBetweenExplosions;
	private int currentExplosionCount;

	/// <summary>
	/// Counts plumes spawned since the last MakeCoinPlumes call; the value 1 schedules the gold
	/// text and the value 18 hooks the end of the sequence.
	/// </summary>
	private int currentCoinPlume = 0;
	
	/// <summary>
	/// Stored relative to the camera, because MakeCoinPlumes subtracts the camera position.
	/// </summary>
	private Vector3 bossPosition;
	
	private Transform cameraTransform;
	
	private GameObject youHaveSlain;
	private GameObject goldText;

    /// <summary>
    /// Reward data snapshotted in OnEnable; bossGold, streakBonus and breakthroughBonus are summed
    /// both for the credited gold and for the tally.
    /// </summary>
    Enums.BossType boss;
    string bossName;
    int bossGold;
    int streakBonus;
    int breakthroughBonus;
    
	// Singleton
	public static BossDefeatEffectManager instance
	{
		get { return _mInstance; }
	}
	
	void Awake()
	{
		// Init runs here only when previousLevelIndex is negative; otherwise OnLevelWasLoaded runs
		// it when the game screen loads.
		if(ScreenManager.instance.previousLevelIndex < 0)
		{
			Init();
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		if(level == Constants.instance.GAME_SCREEN_INDEX)
		{
			Init();
		}
	}
	
	void Init()
	{
		_mInstance = this;
		
		// Cached camera used by MakeCoinPlumes and MakeCoinPlume, so Init must run before any
		// plumes are made.
		cameraTransform = Camera.main.transform;
		hasStartedNewLevel = true;
	}
	
	void OnEnable()
	{
		// BossManager must already hold the defeated boss when this component is enabled, since
		// every reward value is read at this point.
		boss = BossManager.instance.currentBoss;
		bossName = BossManager.instance.localizedBossName;
		bossGold = BossManager.instance.bossGold;
        streakBonus = BossManager.instance.CalculateStreakBonusForBossesDefeated(BossManager.instance.numBossesDefeatedThisGame);
        int bossVictoryCount = 0;
        switch (boss)
        {
            case Enums.BossType.Singed: bossVictoryCount = StatisticsManager.numSingedVictories;break;
            case Enums.BossType.Jinx: bossVictoryCount = StatisticsManager.numJinxVictories;break;
            case Enums.BossType.Lulu: bossVictoryCount = StatisticsManager.numLuluVictories;break;
            case Enums.BossType.Lissandra: bossVictoryCount = StatisticsManager.numLissandraVictories;break;
            case Enums.BossType.Veigar: bossVictoryCount = StatisticsManager.numVeigarVictories;break;
            case Enums.BossType.Gangplank: bossVictoryCount = StatisticsManager.numGangplankVictories;break;
            case Enums.BossType.Twitch: bossVictoryCount = StatisticsManager.numTwitchVictories;break;
            case Enums.BossType.VelKoz: bossVictoryCount = StatisticsManager.numVelKozVictories;break;
            case Enums.BossType.Annie: bossVictoryCount = StatisticsManager.numAnnieVictories;break;
            case Enums.BossType.Katarina: bossVictoryCount = StatisticsManager.numKatarinaVictories;break;
            case Enums.BossType.BaronNashor: bossVictoryCount = StatisticsManager.numBaronNashorVictories;break;
        }

        // The breakthrough bonus depends on both the boss and the current base champion.
        breakthroughBonus = BossManager.instance.CalculateBreakthroughBonusForBoss(boss, ChampionManager.instance.currentBaseChampion);
		hasStartedNewLevel = false;
		
		// The same handler is registered for soft update and soft pause, so the delay keeps
		// advancing while soft-paused; OnDisable removes both registrations.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		// Dividing by timeScale undoes the scaling, so a deltaTime of 0.01 at a timeScale of 0.5
		// adds 0.02; the guard skips the division when time is stopped.
		if(Time.timeScale != 0.0f)
		{
			currentTime += Time.deltaTime/Time.timeScale;
		}
		
		if(currentTime >= timeToDelayYouHaveSlainText)
		{
			FadeSlainInfoIn();
			
			// Disabling runs OnDisable, which unregisters the handlers, so the banner is spawned
			// only once per enable.
			enabled = false;
		}
	}
	
	void FadeSlainInfoIn()
	{
		youHaveSlain = PrefabManager.instance.ObjectPool("youHaveSlain").Spawn(Vector3.zero, Quaternion.identity);
		// The parent is looked up by object name in the scene, so renaming that panel breaks this
		// line.
		youHaveSlain.transform.parent = GameObject.Find("You Have Slain Panel").transform;
		youHaveSlain.transform.localPosition = new Vector3(0, 130.0f, 0.0f);
		
		TweenScale tweenScale = youHaveSlain.GetComponent<TweenScale>();
		tweenScale.duration = 0.02f;
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();

		// The camera shakes when the scale tween ends.
		Invoke("ShakeCamera", tweenScale.duration);
		
		Transform playerPortraitT = youHaveSlain.transform.Find("champion portrait");
        string playerName = ChampionManager.instance.player.name.ToLower().Replace(" ", string.Empty);
        playerPortraitT.GetComponent<UISprite>().spriteName = string.Format("bossportrait-player-{0}", playerName);
		
		Transform slainPortraitT = youHaveSlain.transform.Find("boss portrait");
		// The enum name is lowercased with spaces stripped, so BaronNashor becomes "baronnashor"
		// and then "baronnasher" for the sprite name.
		string bossName = boss.ToString().ToLower().Replace(" ", string.Empty).Replace("nashor", "nasher");
        slainPortraitT.GetComponent<UISprite>().spriteName = string.Format("bossportrait-boss-{0}", bossName);

		Transform textT = youHaveSlain.transform.Find("text");
        // Uses the localized name stored in the field, not the local sprite-name variable above.
        textT.GetComponent<UILabel>().text = string.Format(Localization.Get("you have slain"), this.bossName);
		
		FadeInOrOutTextBehavior fadeInOrOutText = textT.GetComponent<FadeInOrOutTextBehavior>();
		
		fadeInOrOutText.startAlpha = 0.0f;
        fadeInOrOutText.endAlpha = 1.0f;
        fadeInOrOutText.timeToReachEndAlpha = tweenScale.duration;
        
        fadeInOrOutText.enabled = true;
	}
	
	public void MakeCoinPlumes(Vector3 pos)
	{
		AssignGold();
		
		currentCoinPlume = 0;
		
		// The boss position is kept relative to the camera.
		bossPosition = pos - cameraTransform.position;
		
		// Eighteen plumes are scheduled: seven 0.1 s apart, one at 0.75 s, then nine 0.25 s apart
		// up to 3.25 s. The count must stay equal to the check in MakeCoinPlume.
		Invoke("MakeCoinPlume", 0.00f);
		Invoke("MakeCoinPlume", 0.10f);
		Invoke("MakeCoinPlume", 0.20f);
		Invoke("MakeCoinPlume", 0.30f);
		
		Invoke("MakeCoinPlume", 0.40f);
		Invoke("MakeCoinPlume", 0.50f);
		Invoke("MakeCoinPlume", 0.60f);
		
		Invoke("MakeCoinPlume", 0.75f);
		
		Invoke("MakeCoinPlume", 1.00f);
		Invoke("MakeCoinPlume", 1.25f);
		Invoke("MakeCoinPlume", 1.50f);
		Invoke("MakeCoinPlume", 1.75f);
		
		Invoke("MakeCoinPlume", 2.00f);
		Invoke("MakeCoinPlume", 2.25f);
		Invoke("MakeCoinPlume", 2.50f);
		Invoke("MakeCoinPlume", 2.75f);
		
		Invoke("MakeCoinPlume", 3.00f);
		
		Invoke("MakeCoinPlume", 3.25f);
		
		StartVictoryMusicSequence();
		
		ControlsManager.forcedLane = 5;
		
		(LaneManager.instance.spawns[1].underConstructionSignSpawn as UnderConstructionSignSpawn).RestoreBounds();
	}
	
	public void AssignGold()
	{
        // For example, bossGold 1000, streak 200 and breakthrough 0 add 1200; the running totals
        // for streak and breakthrough bonuses are also updated.
        CurrencyManager.instance.currentGold += bossGold + streakBonus + breakthroughBonus;
		CurrencyManager.instance.streakBonuses += streakBonus;
		CurrencyManager.instance.breakthroughBonuses += breakthroughBonus;
	}
	
	void MakeCoinPlume()
	{
		float offset = 0.0f;
		// Plumes cycle through centre, left and right, shifted 0.125 on x.
		switch(currentCoinPlume % 3)
		{
			case 0:offset = 0.00f;break;
			case 1:offset = -0.125f;break;
			case 2:offset = 0.125f;break;
		}
		
		GameObjectPool pool = PrefabManager.instance.ObjectPool("bossPunchCoins");
		
		// The camera position is added and then subtracted, so the spawn point is bossPosition
		// plus the x offset.
		GameObject plume = pool.Spawn(
										new Vector3(cameraTransform.position.x + bossPosition.x + offset, 
													cameraTransform.position.y + bossPosition.y, 
													cameraTransform.position.z + (bossPosition.z)) - cameraTransform.position
										, Quaternion.identity);
		
		BossPunchCoinMagnetManagerBehavior magnet = plume.GetComponent<BossPunchCoinMagnetManagerBehavior>();
		magnet.magnetPoint = CameraManager.instance.goldMagnetAnchor;
		
		magnet.enabled = true;
		
		currentCoinPlume++;
		
		if(currentCoinPlume == 1)
		{
			Invoke("ShowGoldText", 0.5f);
		}
		
		// Only the eighteenth plume's magnet gets the finish listener that starts the tween-out.
		if(currentCoinPlume == 18)
		{
			// Attach event listener to the last coin plume, for the last coin to hit the magnet
			magnet.OnFinished += TweenOutText;
		}
	}

	public void ShowGoldText()
	{
		goldText = PrefabManager.instance.ObjectPool("bossPlusGoldNGUI").Spawn(Vector3.zero, Quaternion.identity);
		
		Transform goldTextT = goldText.transform;
		goldTextT.parent = GameObject.Find("You Have Slain Panel").transform;
		goldTextT.localPosition = new Vector3(0, -115.0f, 0.0f);
		
        // breakthrough text
        Transform breakthroughTextT = goldTextT.Find("breakthrough text");
        // Bonus lines with a zero value are hidden rather than left empty.
        if(breakthroughBonus == 0)
        {
            breakthroughTextT.gameObject.SetActive(false);
        }
        else
        {
            breakthroughTextT.GetComponent<UILabel>().text = string.Format("{0} [F9D13F]+{1}{2}[-]",
                                                                 Localization.Get("breakthrough bonus"),
                                                                 NumberFormatTool.FormattedNumber(breakthroughBonus),
                                                                 Localization.Get("gold"));

        }

        // streak bonus text
        Transform streakTextT = goldTextT.Find("streak text");
        if(streakBonus == 0)
        {
            streakTextT.gameObject.SetActive(false);
        }
        else
        {
            streakTextT
                .GetComponent<UILabel>().text = string.Format("{0} [F9D13F]+{1}{2}[-]",
                                                              string.Format(Localization.Get("bossstreak bonus"), 
                                                                            BossManager.instance.numBossesDefeatedThisGame.ToString()), 
                                                              NumberFormatTool.FormattedNumber(streakBonus),
                                                              Localization.Get("gold"));

            // The streak line sits at y -65 when it is the only bonus line and at -95 when the
            // breakthrough line is also shown.
            if(breakthroughBonus == 0)
            {
                streakTextT.localPosition = new Vector3(streakTextT.localPosition.x, -65, streakTextT.localPosition.z);
            }
            else
            {
                streakTextT.localPosition = new Vector3(streakTextT.localPosition.x, -95, streakTextT.localPosition.z);
            }
        }
		
		TweenScale tweenScale = goldText.GetComponent<TweenScale>();
		
		// The text slams down from ten times size to 1.4.
		tweenScale.from = new Vector3(10.0f, 10.0f, 1.0f);
		tweenScale.to = new Vector3(1.4f, 1.4f, 1.0f);
		
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		Invoke("ShakeCamera", tweenScale.duration);
		
		Transform textT = goldText.transform.Find("text");
        
        FadeInOrOutTextBehavior fadeInOrOutText = textT.GetComponent<FadeInOrOutTextBehavior>();
        // Disabling and then enabling forces the component's OnEnable to run again, even if it was
        // left enabled from a previous use.
        fadeInOrOutText.enabled = false;
        fadeInOrOutText.enabled = true;
		
		TallyTextBehavior tallyText = textT.GetComponent<TallyTextBehavior>();
		tallyText.startValue = 0;
		// The tally counts up to the same sum that AssignGold credited.
		tallyText.endValue = bossGold + streakBonus + breakthroughBonus;
		tallyText.timeToArriveAtEndValue = 1.5f;
		tallyText.prefix = "+";
		tallyText.suffix = Localization.Get("gold");
		
		tallyText.tallyVolume = 0.25f;
		
		tallyText.enabled = true;

        // seltenorBoss runs when the count reaches its end value.
        tallyText.OnEnd += seltenorBoss;
		
        // The victory run animation is skipped after Baron Nashor.
        if(boss != Enums.BossType.BaronNashor)
        {
    		PlayerAnimationController.instance.PlayVictoryRunAnimation();
        }
	}
	
	void ShakeCamera()
	{
		float magnitude = 0.01f;
		// The same magnitude is passed in two of the shake parameters.
		CameraManager.instance.ShakeCameras(0.0f, false, true, false, 0.0f, magnitude, 0.0f, 0.2f, magnitude, true, false, false);
	}
	
	public void TweenOutText(GameObject e)
	{
		// A null argument skips the unsubscribe; otherwise the listener is removed so a reused
		// pooled magnet does not call it again.
		if(e != null)
		{
			e.GetComponent<BossPunchCoinMagnetManagerBehavior>().OnFinished -= TweenOutText;
		}
		
		float timeBeforeStart = 0.125f;
		
		// The slain banner leaves at 0.125 s and the gold text at 0.625 s.
		Invoke("TweenSlainOut", timeBeforeStart);
		Invoke("TweenGoldOut", timeBeforeStart + 0.5f);
	}
	
	void TweenSlainOut()
	{
		// Requires FadeSlainInfoIn to have spawned the banner first.
		TweenScale tweenScale = youHaveSlain.GetComponent<TweenScale>();
		
		tweenScale.duration = 0.10f;
		tweenScale.PlayReverse();
		
		FadeInOrOutTextBehavior fadeInOrOutText = youHaveSlain.transform.Find("text").GetComponent<FadeInOrOutTextBehavior>();
		
		fadeInOrOutText.startAlpha = 1.0f;
        fadeInOrOutText.endAlpha = 0.0f;
        fadeInOrOutText.timeToReachEndAlpha = tweenScale.duration;
		
        fadeInOrOutText.enabled = true;
	}
    /// <summary>
    /// Waits for the end of the frame before starting the capture, then waits four more frames
    /// before setting the share flags and text. The final boss uses slot 2 and every other boss
    /// uses slot 1.
    /// </summary>
    private IEnumerator savaSharePic()
    {
        yield return new WaitForEndOfFrame();
        StartCoroutine(ShareSdkCall.screenCapture());
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (boss == Enums.BossType.BaronNashor)
        {
            UserData.bShowLastBoss = true;
            ShareSdkCall.shareContents[2] = Localization.Get("share boss last");
            SharePopup.shareTxt[2] = Localization.Get("share boss last pop content");
        }
        else
        {
            UserData.bShowBoss = true;
            ShareSdkCall.shareContents[1] = string.Format(Localization.Get("share boss"), bossName);
            SharePopup.shareTxt[1] = string.Format(Localization.Get("share boss pop content"), bossName);
        }
    }
    
    private void clearCurStagePoroNum() 
    {
        // Keeps the best count for each starting background, saving only when the current stage
        // beats it, and then always resets the stage counter.
        if(UserData.curStageBestNum > UserData.numBestEveryStage[(int)StartingGameInfoManager.startingBackground])
        {
            UserData.numBestEveryStage[(int)StartingGameInfoManager.startingBackground]= UserData.curStageBestNum;
            UserData.savaStageBestNum();
        }
        UserData.curStageBestNum = 0;
    }
    
    private void seltenorBoss(int v) 
    {
        // Runs only when sharing is shown and the game is not in infinite mode.
        if (SeltenorSetting.isShowShare)
        {
            if(!GameManager.instance.isInfiniteMode)
            {
                clearCurStagePoroNum();
                CoroutineUtil.Instance.StartCoroutine(savaSharePic());
            }
        }
    }
	void TweenGoldOut()
	{
		// Slides the gold text from its current position down to y -3200 and begins the move to
		// the next background.
		TweenPosition tweenPosition = goldText.GetComponent<TweenPosition>();
		
		tweenPosition.from = goldText.transform.localPosition;
		tweenPosition.to = new Vector3(tweenPosition.from.x, -3200.0f, tweenPosition.from.z);
		
		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();
		
		// - Begin sequence to move on to the next level -
		BackgroundManager.instance.TransitionToNextBackground(false);
		
		// Unspawning waits until the slide has finished.
		Invoke("UnspawnText", tweenPosition.duration);
	}
	
	void UnspawnText()
	{
		PrefabManager.instance.ObjectPool("youHaveSlain").Unspawn(youHaveSlain);
		youHaveSlain = null;

		PrefabManager.instance.ObjectPool("bossPlusGoldNGUI").Unspawn(goldText);
		goldText = null;
		
		// The Nashor chase starts 0.5 s later except after Baron Nashor itself.
		if(boss != Enums.BossType.BaronNashor)
		{
			Invoke("StartNashorSequence", 0.5f);
            
		}

        // The three pools are destroyed after their objects have been unspawned.
        PrefabManager.instance.ObjectPool("bossPunchCoins").DestroyPool();
        PrefabManager.instance.ObjectPool("bossPlusGoldNGUI").DestroyPool();
        PrefabManager.instance.ObjectPool("youHaveSlain").DestroyPool();
	}
	
	void StartNashorSequence()
	{
		GameManager.instance.baronNashor.GetComponent<BaronNashorChasePlayerIntoNewLevelBehavior>().enabled = true;
	}
	
	public void StartVictoryMusicSequence()
	{
		// The stinger plays at twice the proper music volume; only after a non-final boss does its
		// completion callback resume the game music.
		if(boss != Enums.BossType.BaronNashor)
		{
		    BPRSoundManager.instance.PlayMusic(Constants.instance.BOSS_VICTORY_STINGER, (BPRSoundManager.instance.ProperMusicVolume() * 2.0f), 0.0f, false, PlayGameMusic);
		}
		else
		{
		    BPRSoundManager.instance.PlayMusic(Constants.instance.BOSS_VICTORY_STINGER, (BPRSoundManager.instance.ProperMusicVolume() * 2.0f), 0.0f, false, null);
		}
	}
	
	void PlayGameMusic()
	{
		BPRSoundManager.instance.PlayGameMusic(true, 0.0f, false);
	}
}
