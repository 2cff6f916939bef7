/*
 * Options popup button that plays the click sound on press and closes the current popup on click.
 */
using UnityEngine;

public class OptionsPopupHomeButtonBehavior : MonoBehaviour {

	private void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	private void OnClick()
	{
		PopupManager.instance.currentPopup = Enums.PopupType.None;
	}
}
