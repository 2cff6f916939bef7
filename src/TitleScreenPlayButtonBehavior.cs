/*
 * Title screen play button: a click turns infinite mode off and switches to the setup screen, and
 * a press plays the click sound.
 */
using UnityEngine;

public class TitleScreenPlayButtonBehavior : MonoBehaviour {

	private void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	private void OnClick()
	{
		StartingGameInfoManager.isInfiniteMode = false;
		ScreenManager.instance.ChangeScreen(Constants.instance.SETUP_SCREEN_INDEX, true, true);
	}
}
