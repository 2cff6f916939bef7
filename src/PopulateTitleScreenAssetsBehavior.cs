/*
 * Shows either the normal title-screen buttons or the single first-play button, depending on
 * whether the tutorial has been seen. It finds both groups by object name. ResetDataButtonBehavior
 * calls SetButtons again after a data wipe.
 */
using UnityEngine;

public class PopulateTitleScreenAssetsBehavior : MonoBehaviour {
	private GameObject normalButtons;

	private GameObject initialButton;

	private void Awake() {
		// A negative previous index means no earlier level, i.e. the first scene of the session.
		// Later title-screen entries go through OnLevelWasLoaded instead.
		if (ScreenManager.instance.previousLevelIndex < 0) {
			Init();
		}
	}
	
	private void OnLevelWasLoaded (int level) {
		if (level == Constants.instance.TITLE_SCREEN_INDEX) {
			Init();
		}
	}
	
	private void Init() {
		normalButtons = GameObject.Find("normal buttons");
		initialButton = GameObject.Find("initial play button");

		SetButtons();
	}
	
	public void SetButtons() {
		normalButtons.SetActive(TutorialSequenceBehavior.instance.hasSeenTutorial);
		// Reads the state just set, so exactly one of the two groups is active.
		initialButton.SetActive(!normalButtons.activeSelf);
	}
}
