using UnityEngine;

/// <summary>
/// Holds which main popup and which secondary popup are open. Setting either shows the matching
/// object of the scene's PopupCollection and hides the other popups of that slot; None hides them
/// all. Sits on "_ScreenAndPopupManager" beside the ShowPopupsBehavior.
/// </summary>
public class PopupManager : MonoBehaviour
{
    private static PopupManager mInstance;
    public static PopupManager instance { get { return mInstance; } }

    private Enums.PopupType mCurrentPopup;
    private Enums.SecondaryPopupType mCurrentSecondaryPopup;
    private ShowPopupsBehavior showPopups;

    void Awake()
    {
        mInstance = this;
        showPopups = GetComponent<ShowPopupsBehavior>();
    }

    public Enums.PopupType currentPopup
    {
        get { return mCurrentPopup; }
        set
        {
            mCurrentPopup = value;
            Show(PopupCollection.instance.getAllPopups(), PopupFor(value));
        }
    }

    public Enums.SecondaryPopupType currentSecondaryPopup
    {
        get { return mCurrentSecondaryPopup; }
        set
        {
            mCurrentSecondaryPopup = value;
            Show(PopupCollection.instance.getAllSecondaryPopups(), SecondaryPopupFor(value));
        }
    }

    /// <summary>
    /// Home is what the pause button asks for while the game is already paused: the resume
    /// countdown.
    /// </summary>
    private GameObject PopupFor(Enums.PopupType popup)
    {
        PopupCollection popups = PopupCollection.instance;
        switch (popup)
        {
            case Enums.PopupType.Pause: return popups.pausePopup;
            case Enums.PopupType.Home: return popups.resumeCountdownPopup;
            case Enums.PopupType.GameOver: return popups.gameOverPopup;
            case Enums.PopupType.Victory: return popups.victoryPopup;
            case Enums.PopupType.Options: return popups.optionsPopup;
            case Enums.PopupType.OutroComic: return popups.outroComicPopup;
            case Enums.PopupType.DebugPanel: return popups.debugPanelPopup;
            default: return null;
        }
    }

    private GameObject SecondaryPopupFor(Enums.SecondaryPopupType popup)
    {
        PopupCollection popups = PopupCollection.instance;
        switch (popup)
        {
            case Enums.SecondaryPopupType.LoseProgressWarning: return popups.progressWarningSecondaryPopup;
            case Enums.SecondaryPopupType.ConfirmDialogue: return popups.confirmDialoguePopup;
            case Enums.SecondaryPopupType.ConfirmMessage: return popups.confirmMessagePopup;
            case Enums.SecondaryPopupType.AchievmentsScreen: return popups.achievementsScreenPopup;
            case Enums.SecondaryPopupType.LeaderboardsScreen: return popups.leaderboardsScreenPopup;
            case Enums.SecondaryPopupType.ResultsScreenCallout: return popups.resultsScreenCalloutPopup;
            case Enums.SecondaryPopupType.SelectLanguage: return popups.selectLanguagePopup;
            case Enums.SecondaryPopupType.SecretPopup: return popups.secretPopup;
            case Enums.SecondaryPopupType.NickNameScreen: return popups.nickNamePopup;
            case Enums.SecondaryPopupType.ShareSdkPopup: return popups.sharePopup;
            case Enums.SecondaryPopupType.LegalPanel: return popups.legalPanelPopup;
            default: return null;
        }
    }

    /// <summary>
    /// Unassigned popups (null) are skipped. The others of the slot are hidden before the chosen
    /// one is shown.
    /// </summary>
    private void Show(GameObject[] popups, GameObject shown)
    {
        for (int i = 0; i < popups.Length; i++)
        {
            if (popups[i] != null && popups[i] != shown && popups[i].activeSelf)
            {
                showPopups.mySetActiveRecursively(popups[i], false);
            }
        }

        if (shown != null)
        {
            showPopups.mySetActiveRecursively(shown, true);
        }
    }
}
