/*
 * Runs a lane pickup that the poro hit box can bump or activate, and that then summons a Braum
 * figure pinned to the camera. If the pickup has no parent, the first overlap bumps it one lane
 * away. Once PrepSqueeze has parented it to the grab, the first overlap sets hasActivated. A later
 * overlap past the hit box then calls DestroySelf. DestroySelf clears the pickup from its lane,
 * pools it away and spawns Braum left of the camera. Two animator and arrival callbacks then play
 * the idle clip and hold Braum at a fixed offset from the camera. OnTriggerExit clears
 * hasCollided, so each new overlap can act once.
 */
using UnityEngine;

public class StandBehindBraumPickupCollisionBehavior : GrabbableCollisionBehavior {

	public bool hasStartedSqueeze;
	public bool hasBeenPulled;
	private Transform myTransform;
	private Transform playerTransform;
	private Transform cameraTransform;
	private GameObjectPool pool;
	private bool hasCollided;
	private bool hasActivated;
	private bool hasFinishedActivation;
	private RunAwayFromPlayerBehavior run;
	private PowerupBumpBehavior bump;
	private float currentTime;
	private ShadowBehavior shadow;
	private tk2dSpriteAnimator animator;
	private MoveToLaneBehavior moveToLane;
	private PlayerMovementBehavior playerMovement;
	/// <summary>
	/// Lanes before and after a bump; 0 means no bump happened, which DestroySelf checks before
	/// reading FallToLaneBehavior instead.
	/// </summary>
	public int oldLane;
	public int newLane;

	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		cameraTransform = Camera.main.transform;
		// Strips "(Clone)" so an instance name maps back to its prefab's pool; when no pool is
		// found, DestroySelf falls back to Destroy.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
		run = GetComponent<RunAwayFromPlayerBehavior>();
		bump = GetComponent<PowerupBumpBehavior>();
		shadow = GetComponent<ShadowBehavior>();
		animator = myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>();
		moveToLane = GetComponent<MoveToLaneBehavior>();
		playerMovement = playerTransform.GetComponent<PlayerMovementBehavior>();
	}

	private void OnEnable() {
		// Pooled objects are re-enabled rather than recreated, so per-use flags and lanes are
		// reset here.
		hasStartedSqueeze = false;
		hasBeenPulled = false;
		hasCollided = false;
		hasActivated = false;
		oldLane = 0;
		newLane = 0;
	}

	private void OnTriggerStay(Collider trig) {
		if (trig.name.Contains("poro hit box")) {
			if (!hasActivated) {
				if (!hasCollided) {
					hasCollided = true;
					// A parent exists only after PrepSqueeze attached the pickup to the grab, so
					// this overlap activates instead of bumping.
					if (myTransform.parent != null) {
						ActivatePowerup();
					} else if (!bump.enabled) {
						run.enabled = false;
						bump.enabled = true;
						EventManager.instance.QueueEvent(new PowerupBumpedEvent(gameObject));
						// Lane bounds for the bump; any object tagged underConstructionSign raises
						// the top lane from 1 to 2.
						int topLane = 1;
						int bottomLane = 5;
						GameObject[] signs = GameObject.FindGameObjectsWithTag("underConstructionSign");
						if (signs.Length > 0) {
							topLane = 2;
						}
						oldLane = moveToLane.currentLane;
						// Edge lanes bounce inward and others follow the player's last direction:
						// lane 1 becomes 2, lane 5 becomes 4, and lane 3 becomes 2 if the last
						// move was up, else 4.
						if (moveToLane.currentLane == topLane) {
							moveToLane.currentLane = topLane + 1;
						} else if (moveToLane.currentLane == bottomLane) {
							moveToLane.currentLane = bottomLane - 1;
						} else {
							moveToLane.currentLane = moveToLane.currentLane + (playerMovement.lastDirectionWasUp ? -1 : 1);
						}
						newLane = moveToLane.currentLane;
					}
				}
			} else {
				// Only after activation: fires once the pickup's x is at most the hit box's x plus
				// the box's full width, with no hasCollided check.
				if (myTransform.position.x <= trig.transform.position.x + trig.GetComponent<BoxCollider>().size.x) {
					DestroySelf(true);
				}
			}
		}
	}

	private void OnTriggerExit(Collider trig) {
		hasCollided = false;
	}

	public override void PrepSqueeze(Transform grab) {
		// Guard so repeated grab calls attach only once. Running, lane movement and z adjustment
		// stop so the grab transform alone positions the pickup.
		if (!hasStartedSqueeze) {
			hasStartedSqueeze = true;
			run.enabled = false;
			moveToLane.enabled = false;
			GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
			shadow.followParent = false;
			shadow.followBlitz = true;
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0, 0, 0.01f);
			animator.StopAndResetFrame();
			// Cleared so the next poro overlap, now with a parent, reaches ActivatePowerup.
			hasCollided = false;
		}
	}

	public override void SqueezeSelf() {
	}

	public override void PullSelf(bool fromPowerup = false) {
		hasBeenPulled = true;
	}

	public void DestroySelf(bool activate = true) {
		// Reads the lane from MoveToLaneBehavior, which a bump has already changed. An empty lane
		// makes its spawner start a new row.
		SpawnManager spawn = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
		spawn.laneContents.Remove(gameObject);
		if (spawn.laneContents.Count <= 0) {
			spawn.SpawnNewRow(false, false, false);
		}
		myTransform.parent = null;

		if (activate) {
			// No bump recorded, so both lanes come from FallToLaneBehavior.
			if (oldLane == 0 || newLane == 0) {
				oldLane = newLane = GetComponent<FallToLaneBehavior>().currentLane;
			}

			// Braum uses the higher of the two lanes, never below 2: old 3 and new 2 give lane 3,
			// and both 1 gives lane 2.
			Transform lane = LaneManager.instance.lanes[Mathf.Max(2, Mathf.Max(oldLane, newLane))].transform;
			GameObjectPool braumPool = PrefabManager.instance.ObjectPool("standBehindBraum");
			// Spawns 1.75 units left of the camera, minus the aspect padding. The move below ends
			// at 1.3 units, so Braum slides 0.45 units right over 0.25 seconds.
			float spawnX = cameraTransform.position.x - 1.75f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
			GameObject braum = braumPool.Spawn(new Vector3(spawnX, lane.position.y, lane.position.z), Quaternion.identity, default(Vector3), null);

			tk2dSpriteAnimator braumAnimator = braum.GetComponent<tk2dSpriteAnimator>();
			// Subscribed on Braum's animator, not the pickup's; the handler removes itself after
			// the first completion.
			braumAnimator.AnimationCompleted += OnBraumEntranceAnimationComplete;
			braumAnimator.Play("stand_behind_braum_entrance");
			BPRSoundManager.instance.PlaySound(Constants.instance.BRAUM_INTRO_SOUND, 1f, null);

			Transform braumShadow = braum.transform.Find("shadow");
			braumShadow.localPosition = new Vector3(-0.275f, -0.07f, 0.001f);
			braumShadow.GetComponent<tk2dSprite>().scale = new Vector3(2.3f, 1f, 1f);

			StayInPositionRelativeToTargetBehavior stay = braum.GetComponent<StayInPositionRelativeToTargetBehavior>();
			// Held off during the slide so it does not fight the move; OnBraumArrivedInPlace turns
			// it back on.
			stay.enabled = false;

			MoveToPositionRelativeToTargetBehavior move = braum.GetComponent<MoveToPositionRelativeToTargetBehavior>();
			move.target = cameraTransform;
			move.timeToArriveAtDestination = 0.25f;
			move.relativeDestination = new Vector3(-1.3f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, 0);
			move.OnArrival += OnBraumArrivedInPlace;
			move.enabled = true;
		}

		EventManager.instance.QueueEvent(new PowerupLostEvent(gameObject));
		if (pool != null) {
			pool.Unspawn(gameObject);
		} else {
			Destroy(gameObject);
		}
		// This runs after the pickup is returned to its pool or destroyed.
		PlayerAnimationController.instance.doorState = 3;
		hasStartedSqueeze = false;
		hasBeenPulled = false;
	}

	private void OnBraumEntranceAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Unsubscribes on whichever clip completes first; idle follows only if that clip was the
		// entrance.
		animator.AnimationCompleted -= OnBraumEntranceAnimationComplete;
		if (clip.name == "stand_behind_braum_entrance") {
			animator.Play("stand_behind_braum_idle");
		}
	}

	private void OnBraumArrivedInPlace(GameObject braum) {
		braum.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnBraumArrivedInPlace;
		// Uses Braum's actual x offset from the camera on arrival, so the stay behaviour holds it
		// exactly where the move ended; only x is set.
		float offsetX = braum.transform.position.x - cameraTransform.position.x;
		StayInPositionRelativeToTargetBehavior stay = braum.GetComponent<StayInPositionRelativeToTargetBehavior>();
		stay.enabled = true;
		stay.relativeDestination.x = offsetX;
		stay.target = cameraTransform;
		stay.enabled = true;
	}

	private void ActivatePowerup() {
		// Only raises the flag; the destroy happens in a later OnTriggerStay once the position
		// test passes.
		hasActivated = true;
	}
}
