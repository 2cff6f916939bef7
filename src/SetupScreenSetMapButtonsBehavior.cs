using UnityEngine;

/// <summary>
/// The map window: holds the map buttons (SetupScreenSetUpMapButtonBehavior), keeps the chosen
/// area as the next run's start and highlights its button.
/// </summary>
public class SetupScreenSetMapButtonsBehavior : MonoBehaviour
{
	private static SetupScreenSetMapButtonsBehavior mInstance;
	public static SetupScreenSetMapButtonsBehavior instance { get { return mInstance; } }

	private SetupScreenSetUpMapButtonBehavior[] buttons;

	private void Awake()
	{
		mInstance = this;
		buttons = GetComponentsInChildren<SetupScreenSetUpMapButtonBehavior>(true);
	}

	/// <summary>
	/// Runs after the buttons' OnEnable has found their frames: the area the next run starts in is
	/// highlighted.
	/// </summary>
	private void Start()
	{
		SetArea(true, StartingGameInfoManager.startingBackground);
	}

	/// <summary>
	/// Selecting an area starts the next run there, against the boss met there (one past its value);
	/// only its button stays highlighted. Deselecting clears every highlight.
	/// </summary>
	public void SetArea(bool selected, Enums.BackgroundAreas area)
	{
		if (selected)
		{
			StartingGameInfoManager.startingBackground = area;
			StartingGameInfoManager.startingNextBoss = (Enums.BossType)((int)area + 1);
		}

		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetFrameHighlighted(selected && buttons[i].name == area.ToString());
		}
	}
}
