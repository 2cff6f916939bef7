/*
 * Holds inspector references to the game's popups and exposes them through a singleton set in
 * Awake. getAllPopups and getAllSecondaryPopups build a new array on each call from the main and
 * secondary groups, so any unassigned field appears as a null entry.
 */
using UnityEngine;

public class PopupCollection : MonoBehaviour
{

    private static PopupCollection mInstance;

    //main popups
    public GameObject pausePopup;
    public GameObject gameOverPopup;
    public GameObject optionsPopup;
    public GameObject victoryPopup;
    public GameObject upgradeSelectionPopup;
    public GameObject outroComicPopup;
    public GameObject resumeCountdownPopup;
    public GameObject selectChampionPopup;
    public GameObject selectItemPopup;
    public GameObject debugPanelPopup;

    //secondary popups
    public GameObject progressWarningSecondaryPopup;
    public GameObject confirmDialoguePopup;
    public GameObject confirmMessagePopup;
    public GameObject achievementsScreenPopup;
    public GameObject leaderboardsScreenPopup;
    public GameObject resultsScreenCalloutPopup;
    public GameObject selectLanguagePopup;
    public GameObject secretPopup;
    public GameObject nickNamePopup;
    public GameObject sharePopup;
    public GameObject legalPanelPopup;

    //getters
    public static PopupCollection instance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
    }

    public GameObject[] getAllPopups()
    {    
        // The ten main popups in declaration order; a newly added popup field has to be added here
        // by hand to be included.
        GameObject[] allPopups = new GameObject[] { pausePopup, gameOverPopup, optionsPopup, victoryPopup, upgradeSelectionPopup, outroComicPopup, resumeCountdownPopup, selectChampionPopup, selectItemPopup, debugPanelPopup };
        return allPopups;
    }

    public GameObject[] getAllSecondaryPopups()
    {
        // Order differs from field order: nickNamePopup and sharePopup come before secretPopup,
        // which matters to any caller that indexes this array.
        GameObject[] allPopups = new GameObject[] { progressWarningSecondaryPopup, confirmDialoguePopup, confirmMessagePopup, achievementsScreenPopup, leaderboardsScreenPopup, resultsScreenCalloutPopup, selectLanguagePopup, nickNamePopup, sharePopup, secretPopup, legalPanelPopup };
        return allPopups;
    }
}
