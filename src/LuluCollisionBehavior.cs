using UnityEngine;

/// <summary>
/// Lulu herself is hit by her own pet: Pix, punched by the player, flies into her box. Only Pix
/// is grabbed in this fight (PixCollisionBehavior), so Lulu's own grab steps do nothing.
/// </summary>
public class LuluCollisionBehavior : BossCollisionBehavior {

	private BoxCollider box;

	private void Awake() {
		box = GetComponent<BoxCollider>();
	}

	private void OnTriggerEnter(Collider trig) {
		if (trig.name == "pix(Clone)" && PixAnimationController.instance.hasBeenPunchedThisPhase) {
			PixPunchedBodyMovementBehavior pixPunched = trig.GetComponent<PixPunchedBodyMovementBehavior>();
			if (pixPunched.enabled) {
				pixPunched.enabled = false;
				// The box stays off until the next action is set, so one punch is one hit.
				box.enabled = false;
				LuluBossManager.instance.TakeHit();
				LuluAnimationController.instance.MovePixToLulu();
				LuluAnimationController.instance.PlayPunchedAnimation();
				if (LuluBossManager.instance.currentHealth <= 0) {
					BossManager.instance.CheckForConsecutiveKills();
					BossDefeatEffectManager.instance.enabled = true;
					EventManager.instance.QueueEvent(new BossFightEndedEvent(BossManager.instance.currentBoss));
				}
			}
		}
	}

	public override void PrepSqueeze(Transform grab) {
	}

	public override void SqueezeSelf() {
	}

	public override void PullSelf(bool fromPowerup = false) {
	}

	protected override void TossSelf() {
	}

	/// <summary>
	/// Null check lets this run even if Awake has not cached the box.
	/// </summary>
	public override void ReenableBox() {
		if (box != null) {
			box.enabled = true;
		}
	}
}
