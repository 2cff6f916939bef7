using UnityEngine;

public class PauseButtonBehavior : MonoBehaviour
{
    private static bool overridePopups = false;
    private static bool didClick = false;

    private void OnPress(bool down)
    {
        if (down)
        {
            BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
        }
    }

    private void OnClick()
    {
        didClick = true;
        PauseButtonPressed();
    }

    public static void PauseButtonPressed(bool o = false)
    {
        overridePopups = o;
        SoftPauseScript.instance.EndOfFrameEvent += PressPauseButton;
    }

    private static void PressPauseButton(GameObject e)
    {
		#if !DISABLE_CONTROLS
        if (!ScreenManager.instance.isChangingScreens && ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX
            && (overridePopups || PopupManager.instance.currentPopup == Enums.PopupType.None || PopupManager.instance.currentPopup == Enums.PopupType.Pause))
        {
            if (Time.timeScale != 0f)
            {
                GameManager.instance.currentTimeScale = Time.timeScale;
                GameManager.instance.wasSoftPaused = SoftPauseScript.softPaused;
            }
            Time.timeScale = 0f;
            SoftPauseScript.softPaused = true;
            PopupManager.instance.currentPopup = (PopupManager.instance.currentPopup == Enums.PopupType.Pause && !overridePopups ? Enums.PopupType.Home : Enums.PopupType.Pause);

            if (!GameManager.instance.isInfiniteMode && PopupManager.instance.currentPopup == Enums.PopupType.Pause)
            {
                RemoveLeaderboardsButton();
            }
            if (PopupManager.instance.currentPopup == Enums.PopupType.Pause)
            {
                SaveDataManager.instance.Save();
                System.GC.Collect();
            }
            else
            {
				didClick = false;
            }
        }
        else
        {
            Debug.Log("changing screens = " + ScreenManager.instance.isChangingScreens + ", levelIndex = " + ScreenManager.instance.currentLevelIndex + ", current popup = " + PopupManager.instance.currentPopup);
        }
		#endif
    }

    private static void RemoveLeaderboardsButton()
    {
        Transform pauseTransform = PopupCollection.instance.pausePopup.transform;
        pauseTransform.Find("leaderboards button").gameObject.SetActive(false);
        Transform home = pauseTransform.Find("home button");
        home.localPosition = new Vector3(home.localPosition.x, 168f, home.localPosition.z);
        Transform achieve = pauseTransform.Find("achievements button");
        achieve.localPosition = new Vector3(achieve.localPosition.x, 55f, achieve.localPosition.z);
        Transform restart = pauseTransform.Find("restart button");
        restart.localPosition = new Vector3(restart.localPosition.x, -62f, restart.localPosition.z);
        Transform music = pauseTransform.Find("music button");
        music.localPosition = new Vector3(music.localPosition.x, -156f, music.localPosition.z);
        Transform sound = pauseTransform.Find("sound button");
        sound.localPosition = new Vector3(sound.localPosition.x, -156f, sound.localPosition.z);
    }
}
