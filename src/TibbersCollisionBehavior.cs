/*
 * Handles Tibbers being grabbed and tossed in the Annie boss fight. PrepSqueeze attaches Tibbers
 * to the grab, narrows its box to 0.4 and stops Annie's attacks. After that, the first poro hit
 * box overlap calls TossSelf. TossSelf reparents Tibbers under the current boss object, restores
 * the box width, resets speed and player animations, plays the uppercut and clears every flag. The
 * box stays disabled until ReenableBox is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class TibbersCollisionBehavior : BossCollisionBehavior {

	public bool hasStartedSqueeze;
	public bool hasBeenSqueezed;
	public bool hasBeenPulled;
	private Transform myTransform;
	private Transform playerTransform;
	private BoxCollider box;
	private float originalBoxSize;
	private bool hasCollided;
	private ShadowBehavior shadow;

	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		box = GetComponent<BoxCollider>();
		// Saved so TossSelf can restore the width after PrepSqueeze narrows it to 0.4.
		originalBoxSize = box.size.x;
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
		shadow = GetComponent<ShadowBehavior>();
	}

	private void OnTriggerStay(Collider trig) {
		// Tosses only after a grab has started, and only once per overlap; OnTriggerExit clears
		// hasCollided for the next one.
		if (trig.name.Contains("poro hit box") && hasStartedSqueeze) {
			if (!hasCollided) {
				hasCollided = true;
				TossSelf();
				box.enabled = false;
			}
		}
	}

	private void OnTriggerExit(Collider trig) {
		if (trig.name.Contains("poro hit box")) {
			hasCollided = false;
		}
	}

	public override void PrepSqueeze(Transform grab) {
		// Guard so repeated grab calls run the hit setup once.
		if (!hasStartedSqueeze) {
			hasStartedSqueeze = true;
			AnnieBossManager.instance.isBeingHit = true;
			AnnieBossManager.instance.StopAttacks();
			TibbersAnimationController.instance.PlayGrabbedBigAnimation();
			AnnieAnimationController.instance.PlayTurnHeadAnimation();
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
		TibbersAnimationController.instance.PlayPulledBigAnimation();
	}

	protected override void TossSelf() {
		// Setting Transform.parent keeps world position, so restoring oldPosition moves Tibbers to
		// its former local offset relative to the player's grab child. The reparent below then
		// keeps that world spot.
		if (playerTransform.name.Contains("nautilus")) {
			Vector3 oldPosition = myTransform.localPosition;
			myTransform.parent = playerTransform.Find("grab");
			myTransform.localPosition = oldPosition;
		}
			
		myTransform.parent = BossManager.instance.currentBossObject.transform;
		// Shifts local z by -0.01 after moving under the boss object.
		myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, myTransform.localPosition.z - 0.01f);
		shadow.followParent = false;
		shadow.followBlitz = false;
		shadow.baseY = PlayerAnimationController.instance.ShadowY(false);
		box.size = new Vector3(originalBoxSize, box.size.y, box.size.z);
		// Left off after the toss; ReenableBox turns it back on.
		box.enabled = false;
		hasCollided = false;
		TibbersAnimationController.instance.PlayTossedBigAnimation();
		SpeedManager.instance.ResetSpeed();
		PlayerAnimationController.instance.ResumeAllAnimations();
		// The uppercut is given a list holding only Tibbers.
		List<GameObject> ambushed = new List<GameObject>();
		ambushed.Add(gameObject);
		PlayerAnimationController.instance.PlayBossUppercutAnimation(ambushed);
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}

	public override void ReenableBox() {
		// Null check covers calls made before Awake has cached the collider.
		if (box != null) {
			box.enabled = true;
		}
	}
}
