using UnityEngine;

public class SecretOpenUrl : MonoBehaviour {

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
        // Opens a fixed address in the system browser. Unlike FollowOpenUrl, it does not go
        // through Localization.
        Application.OpenURL("http://www.publisher.example/baomi.html");
    }
}
