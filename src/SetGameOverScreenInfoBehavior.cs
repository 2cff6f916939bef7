/*
 * Fills the game-over results panel. On enable it loads each tally with start and end values from
 * the currency and poro managers, applies shared timing and volume, and enables the tallies. It
 * also adjusts the leaderboards, achievements, main menu and play-again buttons for the mode and
 * the outcome. When the poros tally ends, a coroutine may capture a screenshot and open a share
 * popup, and may then open the one-time shop callout. The component disables itself at the end of
 * OnEnable, so its setup runs again only when something re-enables the component.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;
public class SetGameOverScreenInfoBehavior : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the instance that woke most recently is the one exposed.
    /// </summary>
    static SetGameOverScreenInfoBehavior mInstance;
    public static SetGameOverScreenInfoBehavior instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Compared with PoroManager's high score in OnEnable; a higher high score marks the
    /// leaderboards button as new. This class never assigns it.
    /// </summary>
    [HideInInspector]
    public int oldScore;
    private TallyTextBehavior goldCollectedTally;
    private TallyTextBehavior breakthroughBonusTally;
    private TallyTextBehavior bossStreakTally;
    private TallyTextBehavior currentGoldTally;
    private TallyTextBehavior totalGoldTally;
    private TallyTextBehavior porosTally;
    private Transform achievementsButtonTransform;
    private GameObject leaderboardsButtonObject;
    private UIButton achievementsButton;
    private UIButton leaderboardsButton;
    private UISprite achievementsSprite;
    private UISprite leaderboardsSprite;
    private GameObject achievementsAlert;
    private GameObject leaderboardsAlert;
    private Transform mainMenuButton;
    private UISprite mainMenuButtonSprite;
    private GameObject playAgainButton;
    /// <summary>
    /// When true, OnEnable hides play again, moves the main menu button to local y -11 and sets its
    /// height to 132.
    /// </summary>
    [HideInInspector]
    public bool isFromEndGame;

    /// <summary>
    /// Copied into all six tallies in OnEnable, as are the tick limits below.
    /// </summary>
    public float timeToArriveAtEndValue;
    public int minTicksPerFrame;
    public int maxTicksPerFrame;

	private void Awake()
	{
        mInstance = this;

        // Every child is found by a fixed path, so renaming any of these objects in the hierarchy
        // makes Awake fail with a null reference.
        Transform resultsPanel = transform.Find("results panel");

        Transform scoreArea = resultsPanel.Find("score area");
        goldCollectedTally = scoreArea.Find("gold collected/number").GetComponent<TallyTextBehavior>();
        breakthroughBonusTally = scoreArea.Find("breakthrough bonuses/number").GetComponent<TallyTextBehavior>();
        bossStreakTally = scoreArea.Find("boss streak bonuses/number").GetComponent<TallyTextBehavior>();
        currentGoldTally = scoreArea.Find("current gold/label").GetComponent<TallyTextBehavior>();

        totalGoldTally = resultsPanel.Find("top bar/total gold/label").GetComponent<TallyTextBehavior>();
        porosTally = resultsPanel.Find("poros saved area/poros").GetComponent<TallyTextBehavior>();

        achievementsButtonTransform = resultsPanel.Find("buttons/achievements button");
        leaderboardsButtonObject = resultsPanel.Find("buttons/leaderboards button").gameObject;
        achievementsButton = achievementsButtonTransform.GetComponent<UIButton>();
        leaderboardsButton = leaderboardsButtonObject.GetComponent<UIButton>();
        achievementsSprite = achievementsButtonTransform.GetComponent<UISprite>();
		leaderboardsSprite = leaderboardsButtonObject.GetComponent<UISprite>();
        achievementsAlert = achievementsButtonTransform.Find("shop alert").gameObject;
        leaderboardsAlert = leaderboardsButtonObject.transform.Find("shop alert").gameObject;
        mainMenuButton = resultsPanel.Find("buttons/main menu button");
        mainMenuButtonSprite = mainMenuButton.GetComponent<UISprite>();
        playAgainButton = resultsPanel.Find("buttons/play again button").gameObject;

        // Subscribed once in Awake, not in OnEnable, and never removed, so the share check follows
        // each end of the poros tally.
        porosTally.OnEnd += showSharePop;
	}

    private void showSharePop(int num)
    {
        StartCoroutine(waitForTexture());
    }

    /// <summary>
    /// Requests the shop callout only while hasShownResultsScreenCallout is unset, and only when
    /// total gold covers the cheapest upgrade; it then sets the flag so the callout is not
    /// requested again.
    /// </summary>
    private void showShop()
    {
        if (!UpgradeManager.instance.hasShownResultsScreenCallout && CurrencyManager.instance.totalGold >= UpgradeManager.instance.CheapestUpgradePrice())
        {
            UpgradeManager.instance.hasShownResultsScreenCallout = true;
            PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ResultsScreenCallout;
        }
    }

    private void showShare(ShareSdkCall.EnumShareType _shareType)
    { 
        PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ShareSdkPopup;
        if (SharePopup.instance)
            SharePopup.instance.setData(_shareType);

        // Clearing all four share flags means each earned share is offered only once.
        UserData.bShowInfiniteShare = false;
        UserData.bShowBoss = false;
        UserData.bShowLastBoss = false;
        UserData.bShowBestNum = false;
    }

    /// <summary>
    /// Chooses at most one share. Infinite mode needs its flag or test sharing, and takes a
    /// screenshot first. Otherwise the priority is last boss, then boss, then best stage number,
    /// and only the best-number share takes a screenshot. Each yield waits for the capture
    /// coroutine to finish before the popup is shown.
    /// </summary>
    private IEnumerator waitForTexture()
    {
        // Cleared so that a texture from an earlier results screen is not left in ShareSdkCall
        // when no picture is taken this time.
        ShareSdkCall.mTexture = null;

        if (SeltenorSetting.isShowShare)
        {
            if (GameManager.instance.isInfiniteMode)
            {
                if (UserData.bShowInfiniteShare || SeltenorSetting.isTestShare)
                {
                    yield return CoroutineUtil.Instance.StartCoroutine(ShareSdkCall.takePicture(ShareSdkCall.EnumShareType.InfinitMode));
                    showShare(ShareSdkCall.EnumShareType.InfinitMode);
                }
            }
            else if (UserData.bShowLastBoss)
            {               

                showShare(ShareSdkCall.EnumShareType.LastBoss);
            }
            else if (UserData.bShowBoss)
            {
                showShare(ShareSdkCall.EnumShareType.BossComplete);
            }
            else if (UserData.bShowBestNum)
            {
                yield return CoroutineUtil.Instance.StartCoroutine(ShareSdkCall.takePicture(ShareSdkCall.EnumShareType.BestStageNum));
                showShare(ShareSdkCall.EnumShareType.BestStageNum);
            }

            // The shop callout check runs after any share choice, and only when sharing is shown
            // at all.
            showShop();
        }
    }

    private void OnEnable()
    {
        // Stops lingering sound effects from the run before the tallies start.
        BPRSoundManager.instance.StopAllSFX();

        goldCollectedTally.startValue = 0;
        // Gold collected excludes both bonuses so the three lines add up to currentGold; 500 gold
        // with 100 breakthrough and 50 streak shows +350, +100 and +50.
        goldCollectedTally.endValue = CurrencyManager.instance.currentGold - CurrencyManager.instance.breakthroughBonuses - CurrencyManager.instance.streakBonuses;
        breakthroughBonusTally.startValue = 0;
        breakthroughBonusTally.endValue = CurrencyManager.instance.breakthroughBonuses;
        bossStreakTally.startValue = 0;
        bossStreakTally.endValue = CurrencyManager.instance.streakBonuses;
        goldCollectedTally.prefix = breakthroughBonusTally.prefix = bossStreakTally.prefix = "+";
        goldCollectedTally.suffix = breakthroughBonusTally.suffix = bossStreakTally.suffix = Localization.Get("gold");

        currentGoldTally.startValue = 0;
        currentGoldTally.endValue = CurrencyManager.instance.currentGold;

        // Total gold counts up from its value before this run to the new total; a total of 2000
        // with 500 earned this run counts from 1500 to 2000.
        totalGoldTally.startValue = CurrencyManager.instance.totalGold - CurrencyManager.instance.currentGold;
        totalGoldTally.endValue = CurrencyManager.instance.totalGold;

        porosTally.startValue = 0;
        porosTally.endValue = PoroManager.instance.numPorosCaught;

        currentGoldTally.timeToArriveAtEndValue = totalGoldTally.timeToArriveAtEndValue = porosTally.timeToArriveAtEndValue = goldCollectedTally.timeToArriveAtEndValue =
            breakthroughBonusTally.timeToArriveAtEndValue = bossStreakTally.timeToArriveAtEndValue = timeToArriveAtEndValue;
        currentGoldTally.minTicksPerFrame = totalGoldTally.minTicksPerFrame = porosTally.minTicksPerFrame = goldCollectedTally.minTicksPerFrame =
            breakthroughBonusTally.minTicksPerFrame = bossStreakTally.minTicksPerFrame = minTicksPerFrame;
        currentGoldTally.maxTicksPerFrame = totalGoldTally.maxTicksPerFrame = porosTally.maxTicksPerFrame = goldCollectedTally.maxTicksPerFrame =
            breakthroughBonusTally.maxTicksPerFrame = bossStreakTally.maxTicksPerFrame = maxTicksPerFrame;

        // Only the current gold tally plays tally sound; the other five are silent.
        currentGoldTally.tallyVolume = 0.2f;
        totalGoldTally.tallyVolume = porosTally.tallyVolume = goldCollectedTally.tallyVolume = breakthroughBonusTally.tallyVolume = bossStreakTally.tallyVolume = 0;

		// All settings are assigned before the tallies are enabled.
		currentGoldTally.enabled = totalGoldTally.enabled = porosTally.enabled
			= goldCollectedTally.enabled = breakthroughBonusTally.enabled = bossStreakTally.enabled = true;

		bool doesNotHaveLeaderboards = false;
        // Outside infinite mode, the leaderboards button is hidden and the achievements button is
        // moved to local y 255.
        if (!GameManager.instance.isInfiniteMode || doesNotHaveLeaderboards)
        {
            achievementsButtonTransform.localPosition = new Vector3(
                achievementsButtonTransform.localPosition.x,
                255,
                achievementsButtonTransform.localPosition.z
            );

            leaderboardsButtonObject.SetActive(false);
		}
		else if (PoroManager.instance.highScore > oldScore)
        {
            // In infinite mode, a new high score switches the leaderboards button to new-state
            // sprites for every state and shows its alert badge.
            leaderboardsSprite.spriteName = leaderboardsButton.normalSprite = "results-achievements-button-new-default";
            leaderboardsButton.hoverSprite = "results-achievements-button-new-selected";
            leaderboardsButton.pressedSprite = leaderboardsButton.disabledSprite = "results-achievements-button-new-depressed";
            leaderboardsAlert.SetActive(true);
        }

        if (AchievementsManager.newAchievementThisGame)
        {
            // A new achievement this game does the same to the achievements button.
            achievementsSprite.spriteName = achievementsButton.normalSprite = "results-achievements-button-new-default";
            achievementsButton.hoverSprite = "results-achievements-button-new-selected";
            achievementsButton.pressedSprite = achievementsButton.disabledSprite = "results-achievements-button-new-depressed";
            achievementsAlert.SetActive(true);
        }

        // Replays the tutorial for a struggling first-time player: under 10 caught as Blitz on
        // Summoner's Rift, not infinite mode, and no Singed victories yet.
        StartingGameInfoManager.shouldDisplayTutorialAgain = PoroManager.instance.numPorosCaught < 10
            && ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Blitz
            && !GameManager.instance.isInfiniteMode && BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.SummonersRift
            && StatisticsManager.numSingedVictories < 1;

        if (ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Urf)
        {
            // Urf is shown by enabling a renderer found by path under poro panel.
            transform.Find("poro panel/urf").GetComponent<MeshRenderer>().enabled = true;
        }

        if (isFromEndGame)
        {
            playAgainButton.SetActive(false);
            mainMenuButton.localPosition = new Vector3(
                mainMenuButton.localPosition.x,
                -11.0f,
                mainMenuButton.localPosition.z
            );

            mainMenuButtonSprite.height = 132;
        }

        enabled = false;
    }
}
