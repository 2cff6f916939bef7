/*
 * Plays the menu click sound on press down and reloads the game screen on click.
 */
using UnityEngine;

public class RestartButtonBehavior : MonoBehaviour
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
		ScreenManager.instance.ChangeScreen( Constants.instance.GAME_SCREEN_INDEX, true, true );
	}
}
