/*
 * Runs the dagger-toss action. Enabling stops poro-driven movement and starts the toss animation.
 * ExecuteHop picks a new spot relative to the camera and drives
 * MoveToPositionRelativeToTargetBehavior there over 0.5 seconds. On arrival, FinishHop starts a
 * wait of timeToWaitAfterHop, after which the component disables itself and asks the boss manager
 * for the next action.
 */
using UnityEngine;

public class KatarinaDaggerTossBehavior : MonoBehaviour {
	public float timeToWaitAfterHop;
	public float minBoundRelativeToCamera;
	public float maxBoundRelativeToCamera;
	public float minDistanceToMove;

	private Transform myTransform;
	private Transform cameraTransform;
	private MoveToPositionRelativeToTargetBehavior move;
	private KatarinaMoveTowardsPlayerBehavior poroMovement;
	private BoundedMovement playerBounds;

	private float currentTime;
	private bool isReadyToCountdown;

	void Awake() {
		myTransform = transform;
		cameraTransform = Camera.main.transform;
		move = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		poroMovement = GetComponent<KatarinaMoveTowardsPlayerBehavior>();
		playerBounds = ChampionManager.instance.player.GetComponent<BoundedMovement>();
	}

	void OnEnable() {
		isReadyToCountdown = false;

		if (poroMovement != null) {
			poroMovement.enabled = false;
		}
		StartProcess();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		move.ClearEvents();
		move.enabled = false;
		
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject e) {
		if (isReadyToCountdown) {
			currentTime += Time.deltaTime;
			if (currentTime >= timeToWaitAfterHop) {
				enabled = false;
				KatarinaBossManager.instance.SetNewAction();
			}
		}
	}

	public void StartProcess() {
		KatarinaAnimationController.instance.PlayDaggerTossAnimation();
	}

	public void ExecuteHop() {
		float currentXPosition = myTransform.position.x - cameraTransform.position.x;

		if (BossManager.instance.currentBoss == Enums.BossType.Katarina) {
			// newTarget is the lowest x the hop may reach. It slides from maxBound -
			// minDistanceToMove - 0.2 toward 0.35 as poros are grabbed, and becomes
			// minBoundRelativeToCamera once the count reaches the range.
			float newTarget = poroMovement.numPorosGrabbed < poroMovement.numPorosToGrabbableRange ? Mathf.Lerp(maxBoundRelativeToCamera - minDistanceToMove - .2f, 0.35f, (poroMovement.numPorosGrabbed / (float)poroMovement.numPorosToGrabbableRange)) : minBoundRelativeToCamera;
			// Integer Random.Range excludes its maximum, so this is true two times in three.
			bool shouldGoUp = Random.Range(0, 3) >= 1;

			// If a full step toward newTarget would pass it, the hop goes right instead. If even a
			// step left still leaves x beyond maxBound, the hop goes left.
			if (currentXPosition - minDistanceToMove < newTarget) {
				shouldGoUp = false;
			} else if (currentXPosition - minDistanceToMove > maxBoundRelativeToCamera) {
				shouldGoUp = true;
			}

			if (shouldGoUp) {
				currentXPosition = Random.Range(newTarget, currentXPosition - minDistanceToMove);
			} else {
				currentXPosition = Random.Range(currentXPosition + minDistanceToMove, maxBoundRelativeToCamera);
			}
		}

		float newYPosition = Random.Range(playerBounds.BOTTOM_BOUND, playerBounds.TOP_BOUND);

		move.timeToArriveAtDestination = 0.5f;
		move.relativeDestination = new Vector3(currentXPosition, newYPosition, 0f);
		move.target = cameraTransform;
		move.moveX = move.moveY = true;
		move.moveZ = false;
		// The handler is removed in FinishHop. OnDisable also clears move's events, so a hop cut
		// off before arrival leaves no handler behind.
		move.OnArrival += FinishHop;
		move.enabled = true;
	}

	void FinishHop(GameObject e) {
		move.OnArrival -= FinishHop;
		
		isReadyToCountdown = true;
		currentTime = 0f;
	}
}
