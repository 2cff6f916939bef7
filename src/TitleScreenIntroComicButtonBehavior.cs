/*
 * Button that replays the intro comic with Blitz. Init enables it only once the comic has been
 * seen, and is re-run after level loads and after a data reset.
 */
using UnityEngine;

public class TitleScreenIntroComicButtonBehavior : MonoBehaviour {
	
	void Awake() {
		Init();
	}
	
	private void OnLevelWasLoaded (int index) {
		Init();
	}
	
	public void Init() {
		// A disabled UIButton ignores clicks, so OnClick runs only after the comic has been seen.
		GetComponent<UIButton>().isEnabled = SaveDataManager.instance.hasSeenIntroComic;
	}
	
	void OnPress (bool down) {
		if (down) {
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}
	
	void OnClick () {
		IntroComicBehavior.championToShow = Enums.BasePlayableChampions.Blitz;
		ScreenManager.instance.ChangeScreen(Constants.instance.INTRO_COMIC_SCREEN_INDEX, true, true);
	}
}
