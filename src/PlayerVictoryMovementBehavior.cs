/*
 * Runs the player's victory exit. On enable it shows the player, starts the punch animation, and
 * unpins the shadow and the z adjustment. It then moves the player over movementTime: x follows
 * horizontalMovementCurve as a fraction of amountToMoveHorizontally, and y follows
 * verticalMovementCurve directly. At the end it shows the UI bar, the standing animation and the
 * gold text, and a chain of Invoke calls begins by name. Four seconds later TweenTextOut hides the
 * text and then schedules either a jump or StartVictorySequence, depending on the object's name.
 * StartVictorySequence registers its own countdown handler, which OnDisable does not remove.
 */
using UnityEngine;

public class PlayerVictoryMovementBehavior : MonoBehaviour
{
	public float amountToMoveHorizontally;

	public AnimationCurve horizontalMovementCurve;

	public AnimationCurve verticalMovementCurve;

	public float movementTime;

	public float timeToWaitBeforeVictoryCard;

	private Transform myTransform;

	private float currentTime;

	private float baseX;

	private float destinationX;

	private ShadowBehavior shadow;

	private bool hasEnded;

	private AdjustZPositionBasedOnYPosition adjustZ;

	private float victorySequenceStartTime;

	private void Awake()
	{
		myTransform = base.transform;
		shadow = GetComponent<ShadowBehavior>();
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	private void OnEnable()
	{
		PlayerAnimationController.instance.SetVisible(true, true, false);
		PlayerAnimationController.instance.PlayVictoryPunchAnimation();
		currentTime = 0f;
		baseX = myTransform.position.x;
		destinationX = baseX + amountToMoveHorizontally;
		shadow.followParent = false;
		// The shadow stops following the player and is held at a fixed y.
		shadow.baseY = -0.145f;
		hasEnded = false;
		adjustZ.enabled = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (!hasEnded)
		{
			float progress = currentTime / movementTime;
			float horizontalProgress = horizontalMovementCurve.Evaluate(progress);
			// For example, with baseX 0, amountToMoveHorizontally 3 and a curve value of 0.5, x is
			// 1.5. The vertical curve gives an absolute y, not an offset.
			float x = (destinationX - baseX) * horizontalProgress + baseX;
			float y = verticalMovementCurve.Evaluate(progress);
			myTransform.position = new Vector3(x, y, myTransform.position.z);
			// The end check comes first so the last frame triggers the finish. Between half and
			// full progress the run animation is requested every frame.
			if (progress >= 1f)
			{
				hasEnded = true;
				UIVisibilityManager.instance.TweenUIBar(true);
				PlayerAnimationController.instance.PlayVictoryStandingAnimation();
				BossDefeatEffectManager.instance.ShowGoldText();
				// Invoke targets methods by name, so renaming TweenTextOut, PlayJumpAnimation,
				// StartVictorySequence or StartOutroComic means updating these strings.
				Invoke("TweenTextOut", 4f);
			}
			else if (progress >= 0.5f)
			{
				PlayerAnimationController.instance.PlayVictoryRunAnimation();
			}
		}
		else if (currentTime >= timeToWaitBeforeVictoryCard)
		{
			base.enabled = false;
		}
	}

	private void TweenTextOut()
	{
		BossDefeatEffectManager.instance.TweenOutText(null);
		// Objects whose name contains "thresh" skip the jump and start the victory sequence 2.2 s
		// later. The others only play the jump; StartVictorySequence, which is public, is not
		// invoked from this branch.
		if (!myTransform.name.Contains("thresh"))
		{
			Invoke("PlayJumpAnimation", 1.7f);
		}
		else
		{
			Invoke("StartVictorySequence", 2.2f);
		}
	}

	private void PlayJumpAnimation()
	{
		// The player shifts 0.1 along negative z before the jump animation starts.
		myTransform.Translate(0f, 0f, -0.1f);
		PlayerAnimationController.instance.PlayVictoryJumpAnimation();
	}

	public void StartVictorySequence()
	{
		CameraManager.instance.FlashScreen(0.2f);
		// The border is found by its scene object name on every call.
		GameObject.Find("victory border").GetComponent<UISprite>().enabled = true;
		AnimationManager.pause();
		// Urf's wins are not counted: the achievements read them for the other champions only.
		if (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Urf)
			StatisticsManager.IncrementStatistic("numTimeGamesBeatenAs" + ChampionManager.instance.currentBaseChampion);
		EventManager.instance.QueueEvent(new VictoryEvent());
		// The counter starts at 0 here, and CountdownToVictoryPopup removes itself after 1 s, so
		// the popup is set once per sequence.
		victorySequenceStartTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, CountdownToVictoryPopup);
	}

	private void CountdownToVictoryPopup(GameObject e)
	{
		victorySequenceStartTime += Time.deltaTime;
		if (victorySequenceStartTime >= 1f)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, CountdownToVictoryPopup);
			PopupManager.instance.currentPopup = Enums.PopupType.Victory;
			Invoke("StartOutroComic", 3f);
		}
	}

	/// <summary>
	/// The end of the game: saved as such, then the outro comic plays soft-paused and hands on to
	/// the results.
	/// </summary>
	private void StartOutroComic()
	{
		EndGameBehavior.instance.SetFinalSaveData(true);
		// The save data is marked final before soft pause is set and the comic popup is shown.
		SoftPauseScript.softPaused = true;
		PopupManager.instance.currentPopup = Enums.PopupType.OutroComic;
	}
}
