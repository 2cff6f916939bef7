/*
 * Title screen button that plays the click sound on press and opens the language selection as the
 * secondary popup on click.
 */
using UnityEngine;

public class TitleScreenSelectLanguageButtonBehavior : MonoBehaviour {

	void onEnable () 
	{
		this.transform.gameObject.SetActive(false);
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
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.SelectLanguage;
	}
}
