/*
 * Button that wipes all saved progress after a yes/no confirmation. On click it subscribes to the
 * shared confirm dialogue's events and opens it. A yes deletes save data, resets achievements and
 * statistics while keeping the music and sound settings, then refreshes whichever screen's buttons
 * depend on progress. It finally shows a confirmation message. Init re-resolves the popups and the
 * title panel after every level load.
 */
using UnityEngine;

public class ResetDataButtonBehavior : MonoBehaviour {
	private ProgressWarningPopupButtonsBehavior dialogueButtons;

	private UILabel confirmMessageText;

	private PopulateTitleScreenAssetsBehavior populate;

	void Awake() {
		Init();
	}
	
	private void OnLevelWasLoaded (int index) {
		Init();
	}
	
	private void Init() {
		confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.FindChild("text").GetComponent<UILabel>();

		dialogueButtons = PopupCollection.instance.confirmDialoguePopup.GetComponent<ProgressWarningPopupButtonsBehavior>();
		

		// populate is non-null only on the title screen. OnYesButton uses that to decide which
		// screen to refresh.
		if (ScreenManager.instance.currentLevelIndex == Constants.instance.TITLE_SCREEN_INDEX) {
			populate = GameObject.Find("Title Panel").GetComponent<PopulateTitleScreenAssetsBehavior>();
		} else {
			populate = null;
		}
	}

	

	private void OnPress (bool down) {
		if (down) {
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}
	
	private void OnClick () {
		// The dialogue is shared, so handlers are added per click. Both answers remove both
		// handlers, which keeps later dialogue uses from triggering a reset.
		dialogueButtons.OnYesButton += OnYesButton;
		dialogueButtons.OnNoButton += OnNoButton;
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmDialogue;
	}

	private void OnYesButton () {
		dialogueButtons.OnYesButton -= OnYesButton;
		dialogueButtons.OnNoButton -= OnNoButton;
		// Audio settings are captured before DeleteAll so the wipe does not change them. They are
		// passed into LoadSaveData and assigned again afterwards.
		bool music = OptionsManager.musicEnabled;
		bool sounds = OptionsManager.soundsEnabled;
		SaveDataManager.instance.DeleteAll();

		AchievementsManager.ResetAchievements();
		
		SaveDataManager.instance.LoadSaveData(music, sounds);
		StatisticsManager.InitializeStatistics();
		OptionsManager.musicEnabled = music;
		OptionsManager.soundsEnabled = sounds;
		
		if (populate != null) {
			// These buttons read progress in their Init, so they are re-run to show the wiped
			// state: infinite mode locked again, intro comic per the reloaded flag.
			GameObject.Find("infinite mode button").GetComponent<TitleScreenInfiniteModeButtonBehavior>().Init();
			GameObject.Find("intro comic button").GetComponent<TitleScreenIntroComicButtonBehavior>().Init();

			populate.SetButtons();
		} else if (ScreenManager.instance.currentLevelIndex == Constants.instance.SETUP_SCREEN_INDEX) {
			SetupScreenSetUpChampionButtonsBehavior.instance.Init ();
		}
		
		confirmMessageText.text = Localization.Get("resetdata confirmation");
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;

		StartingGameInfoManager.startingSummonBoss = false;
	}

	private void OnNoButton () {
		dialogueButtons.OnYesButton -= OnYesButton;
		dialogueButtons.OnNoButton -= OnNoButton;
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}
}
