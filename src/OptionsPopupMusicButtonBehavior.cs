/*
 * Options popup music toggle: Awake shows the current setting on the child "symbol" sprite, and
 * each click flips OptionsManager.musicEnabled and swaps the sprite to match.
 */
using UnityEngine;

public class OptionsPopupMusicButtonBehavior : MonoBehaviour {

	private UISprite symbol;

	void Awake()
	{
		symbol = transform.FindChild("symbol").GetComponent<UISprite>();
		symbol.spriteName = "symbol-music-" + (OptionsManager.musicEnabled?"on":"off");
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
		OptionsManager.musicEnabled = !OptionsManager.musicEnabled;
		symbol.spriteName = "symbol-music-" + (OptionsManager.musicEnabled?"on":"off");
	}
}
