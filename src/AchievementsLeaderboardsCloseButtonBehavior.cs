/*
 * Plays the menu click sound when the button is pressed down and closes whatever secondary popup
 * is open on click.
 */
using UnityEngine;

public class AchievementsLeaderboardsCloseButtonBehavior : MonoBehaviour
{
	private void OnPress( bool down )
	{
		if( down )
		{
			BPRSoundManager.instance.PlaySound( Constants.instance.MENU_BUTTON_CLICK_SOUND, 1 );
		}
	}
	
	private void OnClick()
	{
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}
}
