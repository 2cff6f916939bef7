/*
 * Plays the click sound on press, and on click opens the options screen as the main popup.
 */
using UnityEngine;

public class TitleScreenOptionsButtonBehavior : MonoBehaviour {
	void OnPress (bool down) {
		if (down) {
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	void OnClick () {
		PopupManager.instance.currentPopup = Enums.PopupType.Options;
	}
}
