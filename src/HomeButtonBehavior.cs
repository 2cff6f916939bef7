/*
 * Sends the player to the title screen. When clicked on the game screen with the pause popup open,
 * it first shows a lose-progress warning and waits for its answer. The warning popup is looked up
 * once, by object name, in Awake.
 */
using UnityEngine;

public class HomeButtonBehavior : MonoBehaviour
{
	private ProgressWarningPopupButtonsBehavior warningPopup;

	private void Awake()
	{
		GameObject temp = GameObject.Find( "Progress Warning Panel" );
		if( temp != null )
		{
			warningPopup = temp.GetComponent<ProgressWarningPopupButtonsBehavior>();
		}
	}

	private void OnPress( bool down )
	{
		if( down )
		{
			BPRSoundManager.instance.PlaySound( Constants.instance.MENU_BUTTON_CLICK_SOUND, 1 );
		}
	}
	
	private void OnClick()
	{
		if( ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX && PopupManager.instance.currentPopup == Enums.PopupType.Pause )
		{
			// Handlers are attached for each prompt, and each callback detaches both, so answering
			// clears them before the next click.
			warningPopup.OnYesButton += OnYesButton;
			warningPopup.OnNoButton += OnNoButton;

			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.LoseProgressWarning;
		}
		else
		{
			ScreenManager.instance.ChangeScreen( Constants.instance.TITLE_SCREEN_INDEX, true, true );
		}
	}

	private void OnYesButton()
	{
		warningPopup.OnYesButton -= OnYesButton;
		warningPopup.OnNoButton -= OnNoButton;

		ScreenManager.instance.ChangeScreen( Constants.instance.TITLE_SCREEN_INDEX, true, true );
	}

	private void OnNoButton()
	{
		warningPopup.OnYesButton -= OnYesButton;
		warningPopup.OnNoButton -= OnNoButton;

		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}
}
