/*
 * Plays the menu click sound when pressed, and on click clears the current secondary popup by
 * setting it to None.
 */
using UnityEngine;


public class ConfirmMessageSecondaryPopupOKButtonBehavior : MonoBehaviour
{
	private void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}
	
	private void OnClick()
	{
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}
}
