/*
 * Ties the shared grabbed-boss collision handling to Katarina's manager, animation controller and
 * movement, and lets other code switch her box on or off.
 */
using UnityEngine;

public class KatarinaCollisionBehavior : GrabbedBossCollisionBehavior {

	protected override BossAttackManager bossManager { get { return KatarinaBossManager.instance; } }
	protected override BossAnimationController bossAnimation { get { return KatarinaAnimationController.instance; } }

	protected override MonoBehaviour FindMovement() {
		return GetComponent<KatarinaMoveTowardsPlayerBehavior>();
	}

	public void SetBoxEnabled(bool enabled) {
		box.enabled = enabled;
	}
}
