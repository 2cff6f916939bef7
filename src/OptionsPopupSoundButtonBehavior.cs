/*
 * Options popup sound toggle: Awake shows the current setting on the child "symbol" sprite, and
 * each click flips OptionsManager.soundsEnabled, updates the sprite, then plays the click sound.
 */
using UnityEngine;

public class OptionsPopupSoundButtonBehavior : MonoBehaviour
{

    private UISprite symbol;

    void Awake()
    {
        symbol = transform.FindChild("symbol").GetComponent<UISprite>();
        symbol.spriteName = "symbol-sound-" + (OptionsManager.soundsEnabled ? "on" : "off");
    }

    private void OnClick()
    {
        OptionsManager.soundsEnabled = !OptionsManager.soundsEnabled;
        symbol.spriteName = "symbol-sound-" + (OptionsManager.soundsEnabled ? "on" : "off");
        BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
    }
}
