/*
 * Runs the void rift attack as a timed sequence: move to the player's lane, spawn a rift, open its
 * hit area, close it, then request a new boss action. SoftUpdate advances the shared currentTime
 * and checks only the first unfinished stage. Each stage after the first waits for an event, such
 * as lane arrival, animation completion or unspawn. That event sets the stage's ready flag and
 * resets currentTime, so each later delay is measured from it. Flags and the timer are reset on
 * enable, and the last stage disables the component.
 */
using UnityEngine;

public class VelKozVoidRiftBehavior : MonoBehaviour
{
	public float timeToWaitBeforeMovingToLane;
	public float timeToWaitBeforeMakingRift;
	public float timeToWaitBeforeOpeningRift;
	public float timeToWaitBeforeClosingRift;
	public float timeToWaitBeforeSettingNewAction;

	private Transform myTransform;

	private MoveToLaneBehavior moveToLane;

	private Transform playerTransform;

	private Transform cameraTransform;

	private Transform voidRift;
	private Transform voidRiftHit;
	
	private GameObjectPool voidRiftPool;

	/// <summary>
	/// currentTime is shared by all stages and reset by each readiness handler.
	/// </summary>
	private float currentTime;

	private bool hasMovedToLane;
	private bool hasMadeRift;
	private bool hasOpenedRift;
	private bool hasClosedRift;

	private bool isReadyToMakeRift;
	private bool isReadyToOpenRift;
	private bool isReadyToCloseRift;
	private bool isReadyToSetNewAction;

	private void Awake()
	{
		myTransform = transform;

		moveToLane = GetComponent<MoveToLaneBehavior>();

		playerTransform = ChampionManager.instance.playerTransform;

		cameraTransform = Camera.main.transform;
	
		voidRiftPool = PrefabManager.instance.ObjectPool("voidRift");
	}
	
	private void OnEnable()
	{
		currentTime = 0;

		hasMovedToLane = false;
		hasMadeRift = false;
		hasOpenedRift = false;
		hasClosedRift = false;

		isReadyToMakeRift = false;
		isReadyToOpenRift = false;
		isReadyToCloseRift = false;
		isReadyToSetNewAction = false;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;

		if (!hasMovedToLane)
		{
			if (currentTime >= timeToWaitBeforeMovingToLane)
			{
				// Besides the delay, the lane move waits until the boss is no more than 0.9 to the
				// right of the camera's x.
				if (myTransform.position.x <= cameraTransform.position.x + 0.9f)
				{
					MoveToLane();
				}
			}
		}
		else if (!hasMadeRift && isReadyToMakeRift)
		{
			if (currentTime >= timeToWaitBeforeMakingRift)
			{
				MakeRift();
			}
		}
		else if (!hasOpenedRift && isReadyToOpenRift)
		{
			if (currentTime >= timeToWaitBeforeOpeningRift)
			{
				OpenRift();
			}
		}
		else if (!hasClosedRift && isReadyToCloseRift)
		{
			if (currentTime >= timeToWaitBeforeClosingRift)
			{
				CloseRift();
			}
		}
		else if (isReadyToSetNewAction)
		{
			if (currentTime >= timeToWaitBeforeSettingNewAction)
			{
				SetNewAction();
			}
		}
	}

	private void MoveToLane()
	{
		hasMovedToLane = true;

		// The lane is clamped to 1 through 5, so a closest index of 0 becomes 1 and 7 becomes 5.
		int targetLane = Mathf.Clamp(LaneManager.instance.ClosestLaneIndexToObject(playerTransform, 0f, false), 1, 5);

		// The lane mover is disabled, configured and re-enabled so it starts again with the new
		// lane and overrides.
		moveToLane.enabled = false;

		moveToLane.currentLane = targetLane;

		moveToLane.overrideInitialPlacement = true;
		moveToLane.forceMovement = true;
		moveToLane.overrideJump = true;
		moveToLane.overrideAdjustZ = true;

		// SetReadyToMakeRift unsubscribes itself, so it fires once per move.
		moveToLane.OnArrival += SetReadyToMakeRift;

		moveToLane.enabled = true;
	}
	
	private void SetReadyToMakeRift(GameObject e)
	{
		moveToLane.OnArrival -= SetReadyToMakeRift;

		currentTime = 0;

		isReadyToMakeRift = true;
	}

	private void MakeRift()
	{
		hasMadeRift = true;
	
		VelKozAnimationController.instance.PlayVoidRiftAnimation();

		// The rift is placed 1.446535 to the left of the boss, at the boss's y and a z of 0.01.
		voidRift = voidRiftPool.Spawn(new Vector3(myTransform.position.x - 1.446535f, myTransform.position.y, 0.01f), 
		                              Quaternion.identity, 
		                              Vector3.zero, 
		                              null).transform;

		voidRift.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
		
		tk2dSpriteAnimator animator = voidRift.GetComponent<tk2dSpriteAnimator>();
		animator.PlayFrom("void_rift_open", 0);
		animator.AnimationCompleted += SetReadyToOpenRift;

		voidRiftHit = voidRift.transform.Find("hit");

		// The hit area starts hidden, reset to its first frame and with its collider off, so it
		// has no collisions before OpenRift.
		voidRiftHit.position = new Vector3(voidRiftHit.position.x, voidRiftHit.position.y, -0.031f);
		
		voidRiftHit.GetComponent<MeshRenderer>().enabled = false;
		voidRiftHit.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();

		voidRiftHit.GetComponent<BoxCollider>().enabled = false;

		BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_VOID_RIFT_SOUND);
	}
	
	private void SetReadyToOpenRift(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= SetReadyToOpenRift;

		// The handler was removed before this name check, so it reacts only to the first clip that
		// completes.
		if (clip.name == "void_rift_open")
		{
			currentTime = 0;
			isReadyToOpenRift = true;

			// The looping clip plays while the OpenRift delay runs.
			animator.PlayFrom("void_rift_loop", 0);
		}
	}

	private void OpenRift()
	{
		hasOpenedRift = true;
		
		voidRiftHit.GetComponent<MeshRenderer>().enabled = true;

		tk2dSpriteAnimator animator = voidRiftHit.GetComponent<tk2dSpriteAnimator>();
		animator.Play();
		animator.AnimationCompleted += SetReadyToCloseRift;

		// The hit area's collider stays on only from here until the "void_rift_hit" clip finishes.
		voidRiftHit.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void SetReadyToCloseRift(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= SetReadyToCloseRift;

		if (clip.name == "void_rift_hit")
		{
			voidRiftHit.GetComponent<MeshRenderer>().enabled = false;
			voidRiftHit.GetComponent<BoxCollider>().enabled = false;

			currentTime = 0;
			isReadyToCloseRift = true;
		}
	}

	private void CloseRift()
	{
		hasClosedRift = true;

		UnspawnAfterAnimationCompleteBehavior unspawn = voidRift.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
		
		unspawn.enabled = true;
		// The last stage waits until the rift's unspawn component raises OnUnspawn.
		unspawn.OnUnspawn += SetReadyToSetNewAction;
	}
	
	private void SetReadyToSetNewAction(GameObject e)
	{
		voidRift.GetComponent<UnspawnAfterAnimationCompleteBehavior>().OnUnspawn -= SetReadyToSetNewAction;

		currentTime = 0;

		isReadyToSetNewAction = true;
	}
	
	private void SetNewAction()
	{
		// Disabling unhooks SoftUpdate in OnDisable, which ends the sequence.
		VelKozBossManager.instance.SetNewAction();

		this.enabled = false;
	}
}
