using UnityEngine;

public class NickOkButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnPress(bool down)
    {
        if (down == true)
        {
            BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1f);
        }
    }
    /// <summary>
    /// Empty. The name is sent by NickNameUI's click listener on okButton.
    /// </summary>
    void OnClick()
    {
    }
}
