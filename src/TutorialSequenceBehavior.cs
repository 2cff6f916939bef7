using UnityEngine;

/// <summary>
/// The tutorial of a story run; enabled means it is running (no life is lost meanwhile). Sits on
/// the universal managers, since the title screen asks whether it has been seen. Steps: move down
/// to the bottom bound (left thumb, a "tutorialMarker" there), move back to lane 2 (left thumb, a
/// marker there), then grab and bump rows (right thumb). The game's "Tutorial Panel" holds "left
/// thumb" and "right thumb". Once seen, a later run shows only the grab and bump step, while fewer
/// than numGamesToSeeBumpTutorial runs have shown it or when asked again; forceTutorialAgain shows
/// every step.
/// </summary>
public class TutorialSequenceBehavior : MonoBehaviour
{
	private static TutorialSequenceBehavior mInstance;
	public static TutorialSequenceBehavior instance { get { return mInstance; } }

	public float markerOffsetX;
	public float thumbPressTime;
	public int numGrabsToFinish;
	public int numBumpsToFinish;
	public int numGamesToSeeBumpTutorial;

	[HideInInspector]
	public bool hasShownLeft;
	[HideInInspector]
	public bool hasShownLeft2;
	[HideInInspector]
	public bool hasShownRight;
	/// <summary>
	/// Set by the player's BoundedMovement on reaching the bottom bound.
	/// </summary>
	[HideInInspector]
	public bool hasMoved;
	/// <summary>
	/// Set by the player's BoundedMovement on coming back to lane 2.
	/// </summary>
	[HideInInspector]
	public bool hasMovedBack;
	[HideInInspector]
	public int numBumps;
	[HideInInspector]
	public int numGrabs;

	private TutorialLeftThumbBehavior leftThumb;
	private TutorialRightThumbBehavior rightThumb;
	private TutorialMarkerBehavior marker;
	private bool isRightThumbDown;
	private float currentTime;

	public bool hasSeenTutorial
	{
		get { return SaveDataManager.instance.GetBool(Constants.instance.HAS_SEEN_TUTORIAL_KEY, false); }
		set { SaveDataManager.instance.SetBool(Constants.instance.HAS_SEEN_TUTORIAL_KEY, value, true); }
	}

	public int numGamesSeenBumpTutorial
	{
		get { return SaveDataManager.instance.GetInt(Constants.instance.NUM_GAMES_SEEN_BUMP_TUTORIAL_KEY, 0); }
		set { SaveDataManager.instance.SetInt(Constants.instance.NUM_GAMES_SEEN_BUMP_TUTORIAL_KEY, value, true); }
	}

	private void Awake()
	{
		mInstance = this;
	}

	/// <summary>
	/// Whether the run that is starting shows the tutorial.
	/// </summary>
	public bool IsDue()
	{
		return !hasSeenTutorial || StartingGameInfoManager.shouldDisplayTutorialAgain || numGamesSeenBumpTutorial < numGamesToSeeBumpTutorial;
	}

	private void OnEnable()
	{
		Transform panel = GameObject.Find("Tutorial Panel").transform;
		leftThumb = panel.FindChildRecursive("left thumb").GetComponent<TutorialLeftThumbBehavior>();
		rightThumb = panel.FindChildRecursive("right thumb").GetComponent<TutorialRightThumbBehavior>();

		hasMoved = false;
		hasMovedBack = false;
		numBumps = 0;
		numGrabs = 0;
		hasShownRight = false;
		hasShownLeft = hasShownLeft2 = hasSeenTutorial && !StartingGameInfoManager.forceTutorialAgain;

		if (hasShownLeft)
		{
			ShowRightStep();
		}
		else
		{
			leftThumb.gameObject.SetActive(true);
			leftThumb.ScaleThumbDown();
			SpawnMarker(ChampionManager.instance.player.GetComponent<BoundedMovement>().BOTTOM_BOUND);
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// A tutorial cut short by leaving the game screen ends with it; the next run asks again.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		enabled = false;
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (!hasShownLeft)
		{
			if (hasMoved)
			{
				hasShownLeft = true;
				marker.EndSelf();
				SpawnMarker(LaneManager.instance.lanes[2].transform.position.y);
			}
		}
		else if (!hasShownLeft2)
		{
			if (hasMovedBack)
			{
				hasShownLeft2 = true;
				marker.EndSelf();
				leftThumb.DisableSelf();
				leftThumb.gameObject.SetActive(false);
				ShowRightStep();
			}
		}
		else
		{
			// The right thumb keeps pressing and lifting until the step is done.
			currentTime += Time.deltaTime;
			if (currentTime >= thumbPressTime)
			{
				currentTime = 0f;
				isRightThumbDown = !isRightThumbDown;
				if (isRightThumbDown)
				{
					rightThumb.ScaleThumbDown();
				}
				else
				{
					rightThumb.ScaleThumbUp();
				}
			}

			if (numGrabs >= numGrabsToFinish && numBumps >= numBumpsToFinish)
			{
				hasShownRight = true;
				rightThumb.DisableSelf();
				rightThumb.gameObject.SetActive(false);

				hasSeenTutorial = true;
				numGamesSeenBumpTutorial++;
				StartingGameInfoManager.shouldDisplayTutorialAgain = false;
				StartingGameInfoManager.forceTutorialAgain = false;
				enabled = false;
			}
		}
	}

	/// <summary>
	/// The right thumb starts pressed (its OnEnable presses it).
	/// </summary>
	private void ShowRightStep()
	{
		currentTime = 0f;
		isRightThumbDown = true;
		rightThumb.gameObject.SetActive(true);
	}

	private void SpawnMarker(float y)
	{
		Vector3 position = new Vector3(ChampionManager.instance.playerTransform.position.x + markerOffsetX, y, 0f);
		marker = PrefabManager.instance.ObjectPool("tutorialMarker").Spawn(position).GetComponent<TutorialMarkerBehavior>();
		marker.ResetRotation();
	}
}
