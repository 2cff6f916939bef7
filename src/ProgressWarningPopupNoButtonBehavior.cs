/*
 * Plays the click sound on press unless overrideSound is set. On click it forwards to
 * NoButtonClicked on the parent's button relay.
 */
using UnityEngine;

public class ProgressWarningPopupNoButtonBehavior : MonoBehaviour
{
	
	public bool overrideSound;
	
	private ProgressWarningPopupButtonsBehavior buttons;
	
	private void Awake()
	{
		buttons = transform.parent.GetComponent<ProgressWarningPopupButtonsBehavior>();
	}
	
	private void OnPress(bool down)
	{
		if(down && !overrideSound)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
		}
	}
	
	private void OnClick()
	{
		buttons.NoButtonClicked();
	}
}
