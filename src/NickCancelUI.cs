using UnityEngine;

public class NickCancelUI : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    void OnPress(bool down)
    {
        if (down == true)
        {
            BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1f);
        }
    }
    void OnClick()
    {       
        // Cancels by setting the secondary popup type to None. No name is sent.
        PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;               		
    }
}
