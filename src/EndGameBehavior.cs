/*
 * Drives game over. Enabling the component either spends the Guardian Angel revive or starts the
 * ending. The revive can be used once until hasRevived is reset, which happens on level load. The
 * ending saves statistics, resets player effects, clears pools, enables the boss's eat behaviour
 * and registers SoftUpdate. Each soft update culls slow poros that are off the right of the camera
 * and brakes the world speed linearly to zero. It then waits for
 * BaronNashorGameOverEatPlayerBehavior to set hasBeenEaten, runs out timeToWaitAfterBeingEaten,
 * and finally calls SetFinalSaveData and opens the game-over popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndGameBehavior : MonoBehaviour
{
	//Public Variables///////////////////
	public bool gameIsOver;
	public float timeToComeToStop;
    public float timeToWaitAfterBeingEaten; 

	//Private Variables//////////////////
	float slowDownSpeed;
	float timeToSwitchScreens;
	public bool hasRevived;
    public bool hasBeenEaten;
	bool hasPlayedStopAnimation;

	//Static Variables///////////////////
	private static EndGameBehavior mInstance;
	public static EndGameBehavior instance
	{
		get{return mInstance;}
	}

	void Awake()
	{
		mInstance = this;
        gameIsOver = false;
		hasRevived = false;
	}

	void OnLevelWasLoaded(int level)
	{
		hasRevived = false;
	}

	void OnEnable()
    {
		// The game really ends when the Guardian Angel upgrade is not owned, or when it was
		// already used. Otherwise the else branch revives the player and disables this component.
		if(!UpgradeManager.instance.UpgradesContain(Enums.UpgradeNames.GuardianAngel) || hasRevived)
		{
	        BPRSoundManager.instance.StopAllMusic(0.5f);
	        gameIsOver = true;
	        SpeedManager.instance.shouldUpdate = false;
	        // The rate is set so the current speed reaches zero in timeToComeToStop seconds.
	        // Example: speed 6 with a stop time of 2 gives 3 units per second.
	        slowDownSpeed = SpeedManager.instance.currentSpeed / timeToComeToStop;
	        timeToSwitchScreens = timeToWaitAfterBeingEaten;

	        MultiplierManager.instance.ResetMultiplier(false);

	        PrefabManager.instance.ObjectPool("magePoroBeam").UnspawnAll();
	        PrefabManager.instance.ObjectPool("extraLifePickup").UnspawnAll();

	        BossManager.instance.EndBossAttacks();

	        if (BossManager.instance.currentManager != null)
	        {
	            BossManager.instance.currentManager.enabled = false;
	        }

	        SetInitialSaveData();

	        if (LuluAnimationController.instance != null && GameObject.Find("pix(Clone)") != null)
	        {
	            LuluAnimationController.instance.MovePixToLulu();
	        }

	        if (ChampionManager.instance.player.name.Contains("urf") == false)
	        {
	            SlowPlayerBehavior slower = ChampionManager.instance.player.GetComponent<SlowPlayerBehavior>();
	            slower.enabled = false;
	            slower.DissipateEffect();
	            ChampionManager.instance.player.GetComponent<FullSlowPlayerBehavior>().enabled = false;
	        }
	        ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().speedFactor = 1;
	        PlayerAnimationController.instance.PlayPixSlowDownSequence(false);

	        Transform grab = ChampionManager.instance.playerTransform.FindChild("grab");

	        if (grab != null)
	        {
	            GrabExpandBehavior extend = grab.GetComponent<GrabExpandBehavior>();
	            GrabRetractBehavior retract = grab.GetComponent<GrabRetractBehavior>();

	            // An active grab is cut short: the retract component is switched on and straight
	            // off, and the end-grab animation plays.
	            if (extend.enabled || retract.enabled)
	            {
	                extend.enabled = false;
	                retract.enabled = true;
	                retract.enabled = false;
	                PlayerAnimationController.instance.PlayEndGrabAnimation();
	            }

	            Transform poro = grab.FindChild("poro(Clone)");

	            if (poro != null)
	            {
	                poro.GetComponent<PoroCollisionBehavior>().StuffPoro();
	            }
	        }
	        // hasBeenEaten is cleared after the eater is enabled but before any soft update runs,
	        // so only the eater's contact can set it for this ending.
	        GameManager.instance.baronNashor.GetComponent<BaronNashorGameOverEatPlayerBehavior>().enabled = true;
	        hasBeenEaten = false;

	        if (BossManager.instance.currentBoss == Enums.BossType.Annie)
	        {
	            BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_TAKE_THAT_SOUND, 0);
	            BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_YOU_SMELL_LIKE_BURNING_SOUND, 0);
	            BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_BEATEN_BY_A_LITTLE_GIRL_SOUND, 1, null);
	        }

	        if (ChampionManager.instance.player.name.Contains("urf") == false)
	        {
	            ChampionManager.instance.player.GetComponent<DeadlyVenomBehavior>().num = 0;
	        }
	        // The stinger music starts 0.75 seconds into the ending.
	        Invoke("PlayGameOverStinger", 0.75f);

	        ControlArrowManager.instance.enabled = false;
	        ControlArrowManager.instance.FadeArrowsOut(true, true);
	        hasPlayedStopAnimation = false;

	        GameObject braum = GameObject.FindGameObjectWithTag("standBehindBraum");

	        if (braum != null)
	        {
	            braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
	        }

	        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		}
        else
        {
			hasRevived = true;
			gameIsOver = false;
			ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>().enabled = true;
			this.enabled = false;
        }
    }

    void OnDisable()
    {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        for (int i = 0; i < LaneManager.instance.spawns.Length; i++)
        {
            SpawnManager spawn = LaneManager.instance.spawns[i];

            for (int j = 0; j < spawn.laneContents.Count; j++)
            {
                GameObject piece = spawn.laneContents[j];

                if (piece.GetComponent<RunBackToRightSideBehavior>() != null)
                {
                    RunBackToRightSideBehavior backToRight = piece.GetComponent<RunBackToRightSideBehavior>();

                    if (backToRight.enabled == true)
                    {
                        backToRight.enabled = false;
                    }
                }
            
                RunAwayFromPlayerBehavior runAway = piece.GetComponent<RunAwayFromPlayerBehavior>();

                if (runAway != null)
                {
                    // Only poros of the Static or Normal speed type are culled, and only once they
                    // are more than 1.55 units right of the main camera.
                    if (runAway.speedType == Enums.PoroSpeed.Static || runAway.speedType == Enums.PoroSpeed.Normal)
                    {
                        if (piece.transform.position.x >= CameraManager.instance.main.transform.position.x + 1.55f)
                        {
                            spawn.laneContents.Remove(piece);
                            // The pool is looked up by the object's name with "(Clone)" removed.
                            PrefabManager.instance.ObjectPool(piece.name.Replace("(Clone)", string.Empty)).Unspawn(piece);
                        }
                    }
                }
            }
        }

        if (SpeedManager.instance.currentSpeed > 0)
        {
            // Mathf.Max keeps the speed from going below zero on the last braking frame.
            SpeedManager.instance.currentSpeed = Mathf.Max(0, SpeedManager.instance.currentSpeed - slowDownSpeed * Time.deltaTime);
        }

        if (SpeedManager.instance.currentSpeed <= 0)
        {
            if (hasPlayedStopAnimation == false)
            {
                PlayerAnimationController.instance.PlayGameOverAnimation();
                hasPlayedStopAnimation = true;
            }

            // The wait after being eaten counts down only once the world has stopped and the
            // player has been eaten, whichever happens last.
            if (hasBeenEaten)
            {
                timeToSwitchScreens -= Time.deltaTime;

                if (timeToSwitchScreens <= 0)
                {
                    SetFinalSaveData(false);
                    // Soft-pausing stops the soft updates, including this component's own, while
                    // the game-over popup is shown.
                    SoftPauseScript.softPaused = true;
                    PopupManager.instance.currentPopup = Enums.PopupType.GameOver;
                    this.enabled = false;
                }
            }
        }
    }

    void PlayGameOverStinger()
    {
        BPRSoundManager.instance.PlayMusic(Constants.instance.GAME_OVER_STINGER, 0.25f, 0, false, null);
    }

    public void SetInitialSaveData()
    {
        AchievementsManager.SaveAchievements();
        StatisticsManager.SaveStatistics();
        EventManager.instance.QueueEvent(new GameEndedEvent());
    }

	public void SetFinalSaveData(bool isFromEndGame = false)
    {
        // The high score is captured before it can be raised below, so the game-over screen can
        // compare old and new.
        int oldHighScore = PoroManager.instance.highScore;

        UserData.bShowInfiniteShare = false;

        if(GameManager.instance.isInfiniteMode)
        {
            // A run that only ties the high score does not count as a new one.
            if (PoroManager.instance.numPorosCaught > PoroManager.instance.highScore)
            {
                PoroManager.instance.highScore = PoroManager.instance.numPorosCaught;
                SocialGamingManager.instance.ReportScore(PoroManager.instance.highScore, Constants.instance.INFINITE_MODE_LEADERBOARD_INDEX);
                UserData.bShowInfiniteShare = true;

                if(PoroManager.instance.highScore > 0)
                {
                    ProtoParse.rpcModifyPoroNum(0,PoroManager.instance.highScore);
                }
             }

            // The infinite-mode share texts are formatted with the high score whether or not this
            // run beat it.
            ShareSdkCall.shareContents[0] = string.Format(Localization.Get("share infinite"), PoroManager.instance.highScore);
            SharePopup.shareTxt[0] = string.Format(Localization.Get("share infinite pop content"), PoroManager.instance.highScore);
        }
        else
        {
            // Builds the localisation key from the starting background's lowercase name followed
            // by " button".
            string areaName = Localization.Get(string.Format("{0} button", StartingGameInfoManager.startingBackground.ToString().ToLower())); 

            // The per-stage best is indexed by the starting background's enum value.
            if(UserData.curStageBestNum > UserData.numBestEveryStage[(int)StartingGameInfoManager.startingBackground])
            {
                UserData.numBestEveryStage[(int)StartingGameInfoManager.startingBackground] = UserData.curStageBestNum;
                UserData.bShowBestNum = true;
                UserData.savaStageBestNum();
                ShareSdkCall.shareContents[3] = string.Format(Localization.Get("share best stage num"), areaName,UserData.curStageBestNum);
                SharePopup.shareTxt[3] = string.Format(Localization.Get("share best stage num pop content"), areaName, UserData.curStageBestNum);
            }

            Debug.Log("bestNum:" + UserData.curStageBestNum + "---------->areaName:" + areaName);

            if(StatisticsManager.numPorosCaught > 0)
            {
                ProtoParse.rpcModifyPoroNum(StatisticsManager.numPorosCaught,0);
            }
           }

        // The stage best is reset after the comparison, endless runs included, so the next run
        // starts from zero.
        UserData.curStageBestNum = 0;

        SaveDataManager.instance.Save();

        SetGameOverScreenInfoBehavior.instance.oldScore = oldHighScore;
        SetGameOverScreenInfoBehavior.instance.isFromEndGame = isFromEndGame;
        // Enabling the game-over screen behaviour comes after Save and after the old score and
        // origin flag are set.
        SetGameOverScreenInfoBehavior.instance.enabled = true;
    }
}
