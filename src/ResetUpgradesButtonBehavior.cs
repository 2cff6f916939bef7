/*
 * Plays the menu click sound on press-down; releasing the click triggers no further action.
 */
using UnityEngine;

public class ResetUpgradesButtonBehavior : MonoBehaviour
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
    }
}
