/*
 * Title screen button that replays the tutorial. It is enabled only when TutorialSequenceBehavior
 * reports the tutorial as seen, checked on Awake and again after each level load. A click fills
 * StartingGameInfoManager with fixed tutorial settings (no boss summon, set background and next
 * boss, normal mode, tutorial forced) and then loads the game screen.
 */
using UnityEngine;

public class TitleScreenPlayTutorialButtonBehavior : MonoBehaviour {

	void Awake()
	{
		Init();
	}

	void OnLevelWasLoaded (int index)
	{
		Init();
	}

	public void Init()
	{
		GetComponent<UIButton>().isEnabled = TutorialSequenceBehavior.instance.hasSeenTutorial;
	}

	private void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	private void OnClick()
	{
		StartingGameInfoManager.startingSummonBoss = false;
		StartingGameInfoManager.startingBackground = Enums.BackgroundAreas.SummonersRift;
		StartingGameInfoManager.startingNextBoss = Enums.BossType.Singed;
		StartingGameInfoManager.isInfiniteMode = false;
		StartingGameInfoManager.shouldDisplayTutorialAgain = true;
		StartingGameInfoManager.forceTutorialAgain = true;

		// A Blitz skin keeps the current champion; any other base champion plays the tutorial as
		// Blitzcrank.
		if(ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Blitz)
		{
			ChampionManager.instance.currentChampion = Enums.PlayableChampions.Blitzcrank;
		}

		ScreenManager.instance.ChangeScreen(Constants.instance.GAME_SCREEN_INDEX, true, true);
	}
}
