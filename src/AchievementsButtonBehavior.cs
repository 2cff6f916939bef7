/*
 * Menu button that plays the click sound on press and, when clicked, opens the achievements screen
 * as the secondary popup.
 */
using UnityEngine;

public class AchievementsButtonBehavior : MonoBehaviour {
	void OnPress (bool down) {
		if (down) {
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	void OnClick () {
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.AchievmentsScreen;
	}
}
