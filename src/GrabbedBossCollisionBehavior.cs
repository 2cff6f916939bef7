/*
 * A grab runs through PrepSqueeze, which registers the hit, stops the boss's lane, track and own
 * movement and parents it to the grab point. SqueezeSelf and PullSelf then only set flags and play
 * animations. Once the squeeze has started, touching a poro hit box tosses the boss and switches
 * its box off. The box stays off until ReenableBox, which the boss manager calls when it queues
 * its next action.
 */
using UnityEngine;

/// <summary>
/// A grabbable boss whose grab, pull and toss are the same for each boss that derives from it;
/// each names its own manager, animation controller and movement. Flags reset after each toss,
/// so it can be grabbed again.
/// </summary>
public abstract class GrabbedBossCollisionBehavior : BossCollisionBehavior {

	/// <summary>
	/// FindMovement is called only once, in Awake, so the movement that gets switched off is fixed
	/// from then on.
	/// </summary>
	protected abstract BossAttackManager bossManager { get; }
	protected abstract BossAnimationController bossAnimation { get; }
	protected abstract MonoBehaviour FindMovement();

	public bool hasStartedSqueeze;
	public bool hasBeenSqueezed;
	public bool hasBeenPulled;
	private Transform myTransform;
	private Transform playerTransform;
	protected BoxCollider box;
	private float originalBoxSize;
	private bool hasCollided;
	private RunAlongTrackBehavior run;
	private MonoBehaviour movement;
	private AdjustZPositionBasedOnYPosition zAdjustment;
	private ShadowBehavior shadow;

	private void Awake() {
		myTransform = transform;
		GameObject player = ChampionManager.instance.player;
		playerTransform = player.transform;
		box = GetComponent<BoxCollider>();
		// The width is kept so TossSelf can restore it after PrepSqueeze narrows the box to 0.4.
		originalBoxSize = box.size.x;
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
		run = GetComponent<RunAlongTrackBehavior>();
		movement = FindMovement();
		zAdjustment = GetComponent<AdjustZPositionBasedOnYPosition>();
		shadow = GetComponent<ShadowBehavior>();
	}

	private void OnTriggerStay(Collider trig) {
		// A boss that is not being grabbed ignores poro hit boxes. hasCollided makes a long
		// overlap cause only one toss, until OnTriggerExit clears it.
		if (trig.name.Contains("poro hit box") && !hasCollided && hasStartedSqueeze) {
			hasCollided = true;
			TossSelf();
			box.enabled = false;
		}
	}

	private void OnTriggerExit(Collider trig) {
		if (trig.name.Contains("poro hit box")) {
			hasCollided = false;
		}
	}

	public override void PrepSqueeze(Transform grab) {
		// The guard makes TakeHit and the setup run once per grab, however often PrepSqueeze is
		// called.
		if (!hasStartedSqueeze) {
			hasStartedSqueeze = true;
			bossManager.TakeHit();
			GetComponent<MoveToLaneBehavior>().ClearEventListener();
			GetComponent<MoveToLaneBehavior>().enabled = false;
			bossAnimation.PlayGrabbedAnimation();
			run.enabled = false;
			movement.enabled = false;
			shadow.followParent = false;
			shadow.followBlitz = true;
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0, 0, 0.01f);
			box.size = new Vector3(0.4f, box.size.y, box.size.z);
		}
	}

	public override void SqueezeSelf() {
		if (!hasBeenSqueezed) {
			hasBeenSqueezed = true;
		}
	}

	public override void PullSelf(bool fromPowerup = false) {
		hasBeenPulled = true;
		bossAnimation.PlayPulledAnimation();
	}

	protected override void TossSelf() {
		// Setting the parent keeps the world position, so this moves the boss to the same local
		// offset under the player's "grab" child. Unparenting just after keeps that spot.
		if (playerTransform.name.Contains("nautilus")) {
			Vector3 oldPosition = myTransform.localPosition;
			myTransform.parent = playerTransform.Find("grab");
			myTransform.localPosition = oldPosition;
		}
			
		myTransform.parent = null;
		shadow.followParent = false;
		shadow.followBlitz = false;
		shadow.baseY = PlayerAnimationController.instance.ShadowY(false);
		run.enabled = true;
		box.size = new Vector3(originalBoxSize, box.size.y, box.size.z);
		bossAnimation.PlayTossedAnimation();
		SpeedManager.instance.ResetSpeed();
		PlayerAnimationController.instance.ResumeAllAnimations();
		PlayerAnimationController.instance.PlayBossUppercutAnimation(null);
		// All flags are cleared so the next PrepSqueeze starts a fresh grab.
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}

	public override void ReenableBox() {
		// Either component may be missing, because GetComponent returns null when it is not on the
		// object.
		if (box != null) {
			box.enabled = true;
		}

		if (zAdjustment != null) {
			zAdjustment.enabled = true;
		}
	}
}
