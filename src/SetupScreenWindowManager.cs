using UnityEngine;

/// <summary>
/// Switches the setup screen between the map window and the champion and item windows, and starts
/// the run from the map. Every arrival starts on the champion and item windows; coming from the
/// results screen's shop button it also shows the item callout.
/// </summary>
public class SetupScreenWindowManager : MonoBehaviour
{
	/// <summary>
	/// Which window the screen shows; any button may set it, and the next soft update follows.
	/// </summary>
	public static bool showMap;
	/// <summary>
	/// Set before changing to the setup screen; read (and cleared) on arrival.
	/// </summary>
	public static bool shouldShowItemCallout;

	private GameObject mapWindow;
	private GameObject characterWindows;
	private GameObject itemCallout;

	private bool isShowingMap;

	private void Awake()
	{
		mapWindow = transform.Find("map window").gameObject;
		characterWindows = transform.Find("character windows").gameObject;
		itemCallout = characterWindows.transform.Find("item callout").gameObject;

		UIEventListener.Get(characterWindows.transform.Find("map button").gameObject).onClick += OnMapButtonClick;
		UIEventListener.Get(mapWindow.transform.Find("back button").gameObject).onClick += OnBackButtonClick;
		UIEventListener.Get(mapWindow.transform.Find("start button").gameObject).onClick += OnStartButtonClick;
	}

	private void OnEnable()
	{
		showMap = false;
		itemCallout.SetActive(shouldShowItemCallout);
		shouldShowItemCallout = false;
		ShowWindows();

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (showMap != isShowingMap)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_SWIPE_SOUND);
			ShowWindows();
		}
	}

	/// <summary>
	/// Only one of the two windows is active, so GameObject.Find("wrapper") and Find("items")
	/// succeed only while the champion and item windows show.
	/// </summary>
	private void ShowWindows()
	{
		isShowingMap = showMap;
		mapWindow.SetActive(showMap);
		characterWindows.SetActive(!showMap);
	}

	private void OnMapButtonClick(GameObject button)
	{
		showMap = true;
	}

	private void OnBackButtonClick(GameObject button)
	{
		showMap = false;
	}

	/// <summary>
	/// The run starts with the champion, upgrades and area chosen here (StartingGameInfoManager).
	/// </summary>
	private void OnStartButtonClick(GameObject button)
	{
		ScreenManager.instance.ChangeScreen(Constants.instance.GAME_SCREEN_INDEX, true, true);
	}
}
