/*
 * Results-screen shop button that plays a sound on press-down and, on click, flags the setup
 * screen's item callout and switches to that screen.
 */
using UnityEngine;

public class ResultsScreenShopButtonBehavior : MonoBehaviour 
{
	private void OnPress(bool down)
    {
        if (down)
        {
            BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
        }
    }
	private void OnClick() 
	{
        SetupScreenWindowManager.shouldShowItemCallout = true;
        ScreenManager.instance.ChangeScreen(Constants.instance.SETUP_SCREEN_INDEX, true, true);
	}
}
