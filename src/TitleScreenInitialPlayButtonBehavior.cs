/*
 * First-play button shown before the tutorial is seen. It plays the click sound on press and on
 * click starts story mode through the intro comic.
 */
using UnityEngine;

public class TitleScreenInitialPlayButtonBehavior : MonoBehaviour {
	void OnPress (bool down) {
		if (down) {
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	void OnClick () {
		// Story mode starts in SummonersRift with Singed next and infinite mode off. The comic
		// shows Blitz.
		StartingGameInfoManager.startingSummonBoss = false;
		StartingGameInfoManager.startingBackground = Enums.BackgroundAreas.SummonersRift;
		StartingGameInfoManager.startingNextBoss = Enums.BossType.Singed;
		StartingGameInfoManager.isInfiniteMode = false;
		
		IntroComicBehavior.championToShow = Enums.BasePlayableChampions.Blitz;
		
		ScreenManager.instance.ChangeScreen(Constants.instance.INTRO_COMIC_SCREEN_INDEX, true, true);
	}
}
