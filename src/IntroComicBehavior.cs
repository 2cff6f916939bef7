using UnityEngine;

/// <summary>
/// The intro comic screen: shows the pages of the chosen champion's comic on the "panel" child
/// ("comic-intro-{champion}-{page}", from 1), each for timePerPage seconds or until the comic is
/// clicked, then marks the comic seen and goes on to the game (a replay goes back).
/// </summary>
public class IntroComicBehavior : MonoBehaviour
{
	/// <summary>
	/// Set by the title's buttons before changing to this screen.
	/// </summary>
	public static Enums.BasePlayableChampions championToShow;

	public int numPages;
	public float timePerPage;

	private UISprite panel;
	private int currentPage;
	private float currentTime;

	private void Awake()
	{
		panel = transform.Find("panel").GetComponent<UISprite>();
	}

	private void OnEnable()
	{
		currentPage = 0;
		ShowPage();

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;

		if (currentTime >= timePerPage)
		{
			NextPage();
		}
	}

	/// <summary>
	/// A click turns the page at once.
	/// </summary>
	private void OnClick()
	{
		if (enabled)
		{
			NextPage();
		}
	}

	private void ShowPage()
	{
		currentTime = 0f;
		panel.spriteName = string.Format("comic-intro-{0}-{1}", championToShow.ToString().ToLower(), currentPage + 1);
	}

	/// <summary>
	/// After the last page the comic is done: disabling stops the timer and further clicks.
	/// </summary>
	private void NextPage()
	{
		currentPage++;

		if (currentPage < numPages)
		{
			ShowPage();
		}
		else
		{
			enabled = false;

			SaveDataManager.instance.SetBool(Constants.instance.HAS_SEEN_INTRO_COMIC_KEY, true, true);
			// Once the tutorial has been seen the title offers the comic only as a replay, which
			// returns to where it came from.
			ScreenManager.instance.ChangeScreen(TutorialSequenceBehavior.instance.hasSeenTutorial
				? ScreenManager.instance.previousLevelIndex : Constants.instance.GAME_SCREEN_INDEX, true, true);
		}
	}
}
