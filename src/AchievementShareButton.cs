/*
 * Plays the menu click sound on press. On click it runs a coroutine that captures the screen,
 * writes localized achievement text into slot 4 of two shared text arrays and then starts an
 * achievement share.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AchievementShareButton : MonoBehaviour {
    /// <summary>
    /// Stays true while showShare runs, so clicking again mid-capture starts no second share.
    /// </summary>
    bool sharEd = false;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void onEnable()
    {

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
        if (!sharEd)
        {
            StartCoroutine(showShare());
        }
    }

    System.Collections.IEnumerator showShare()
    {
        sharEd = true;
        // The capture coroutine must finish before the texts are set and sharing begins.
        yield return StartCoroutine(ShareSdkCall.screenCapture());
        ShareSdkCall.shareContents[4] = Localization.Get("share achievement");
        SharePopup.shareTxt[4] = Localization.Get("share achievement pop content");
        ShareSdkCall.shareToOther(ShareSdkCall.EnumShareType.Achievement, ShareSdkCall.PlatformType.None);
        sharEd = false;
    }
}
