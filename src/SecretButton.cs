using UnityEngine;

public class SecretButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnPress(bool down)
    {
        if(down == true)
        {
            BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1f);
        }
    }
    void OnClick()
    {
        // Only sets the secondary popup type to SecretPopup. Showing the popup is left to
        // PopupManager.
        PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.SecretPopup;
    }
}
