using UnityEngine;

/// <summary>
/// The start of a run, enabled by GameManager when the run does not begin with a boss summon:
/// shows the level title card (story mode), lets the lanes make their first rows with the intro
/// offsets, and after timeToStartControls hands the player control and the grab. Then the debug
/// skip summons the boss at once, or the tutorial starts when it is due.
/// </summary>
public class IntroSequenceBehavior : MonoBehaviour
{
	private static IntroSequenceBehavior mInstance;
	public static IntroSequenceBehavior instance { get { return mInstance; } }

	public float titleCardDelay;
	public float timeToStartControls;

	/// <summary>
	/// False from the start of the intro until the player gets control.
	/// </summary>
	[HideInInspector]
	public bool canGrab;

	private float currentTime;

	private void Awake()
	{
		mInstance = this;
	}

	private void OnEnable()
	{
		canGrab = false;
		currentTime = 0f;

		if (!GameManager.instance.isInfiniteMode)
		{
			LevelTitleCardBehavior levelTitleCard = GameObject.Find("levelTitleCard").GetComponent<LevelTitleCardBehavior>();
			levelTitleCard.startDelay = titleCardDelay;
			levelTitleCard.enabled = true;
		}

		if (!DebugData.SkipToBoss)
		{
			LaneManager.instance.isIntro = true;
			LaneManager.instance.enabled = true;
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;

		if (currentTime >= timeToStartControls)
		{
			enabled = false;

			ControlsManager.StartInitialControlSequence();
			canGrab = true;

			if (DebugData.SkipToBoss)
			{
				GameManager.instance.SummonBoss(GameManager.instance.bossTriggerLane);
			}
			else if (!GameManager.instance.isInfiniteMode && TutorialSequenceBehavior.instance.IsDue())
			{
				TutorialSequenceBehavior.instance.enabled = true;
			}
		}
	}
}
