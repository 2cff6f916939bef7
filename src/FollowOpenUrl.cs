/*
 * Plays the menu click sound on press, and on click opens a localized URL chosen by the parent
 * object's name.
 */
using UnityEngine;

public class FollowOpenUrl : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
    Transform myTransform;
    void Awake()
    {
        myTransform = transform;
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
        // The parent's name selects the link, so the key becomes "follow url " plus that name.
        string linkName = myTransform.parent.name;
        Debug.Log(linkName);
        string url = Localization.Get("follow url " + linkName);
        Debug.Log(url);
        Application.OpenURL(url);
    }
}
