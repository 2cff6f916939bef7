/*
 * Leaderboards button on the title screen. It stays visually locked at half alpha until the game
 * has been beaten at least once, or a debug setting unlocks it. While locked, a click shows an
 * explanatory message. When unlocked, a click opens the leaderboards, routing through the nickname
 * screen first if no nickname has been set up. Init runs on Awake and again after each level load,
 * so the lock is re-evaluated whenever the title screen is entered.
 */
using UnityEngine;

public class LeaderboardsButtonBehavior : MonoBehaviour {
	private UIButton button;

	private UILabel confirmMessageText;

	private bool locked;


	public bool DEBUG_UNLOCKED = false;
	void Awake() {
		Init();
	}
	
	private void OnLevelWasLoaded (int index) {
		Init();
	}
	
	public void Init() {
		// Outside the title screen nothing is set, so button, confirmMessageText and locked keep
		// whatever values they held before.
		if (ScreenManager.instance.currentLevelIndex == Constants.instance.TITLE_SCREEN_INDEX) {
			button = GetComponent<UIButton>();
			
			confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.FindChild("text").GetComponent<UILabel>();

			// Only a debug build unlocks the button before the game has been beaten.
			locked = (StatisticsManager.numTimesGameBeaten < 1);
			
			// Debug mode can only turn DEBUG_UNLOCKED on; nothing here turns it back off.
			if (SeltenorSetting.isDebugMode) {
				DEBUG_UNLOCKED = true;
			}
			Debug.Log($"leader_DEBUG_UNLOCKED:{DEBUG_UNLOCKED}");
			if (DEBUG_UNLOCKED) {
				locked = false;
			}
			if (!locked) {
				// The chained assignment gives all four state colours the same opaque white.
				button.defaultColor = button.hover = button.pressed = button.disabledColor = Color.white;
				button.normalSprite = "button-titlescreen-yellow-defult";
				button.hoverSprite = "button-titlescreen-yellow-selected";
				button.pressedSprite = "button-titlescreen-yellow-depressed";
				button.disabledSprite = "button-titlescreen-yellow-depressed";
			} else {
				button.defaultColor = button.hover = button.pressed = button.disabledColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				button.normalSprite = button.hoverSprite = button.pressedSprite = button.disabledSprite = "button-titlescreen-yellow-disabled";
			}
			
			// Copies the chosen normal sprite onto the UISprite so the button shows the new look
			// straight away.
			GetComponent<UISprite>().spriteName = button.normalSprite;
			
			button.UpdateColor(true);
		}
	}
	
	private void OnPress (bool down) {
		if (down) {
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	private void OnClick () {
		if (locked) {
			confirmMessageText.text = Localization.Get("unlock infinite mode");
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
		} else {
			// If there is no nickname, or the server-side name has not been initialised, the
			// nickname screen opens first. Its next target is set to Leader so that flow can
			// continue to the leaderboards.
			if (string.IsNullOrEmpty(UserData.nickname)
				|| !UserData.bServerNameInit) {
				NickNameUI.openNextType = NickNameUI.NickOpenNextType.Leader;
				PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.NickNameScreen;
			} else {
			    PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.LeaderboardsScreen;
			}
		}
	}
}
