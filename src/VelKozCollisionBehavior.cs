/*
 * Ties the shared grabbed-boss collision handling to Vel'Koz's boss manager, animation controller
 * and move-towards-player movement.
 */
using UnityEngine;

public class VelKozCollisionBehavior : GrabbedBossCollisionBehavior {

	protected override BossAttackManager bossManager { get { return VelKozBossManager.instance; } }
	protected override BossAnimationController bossAnimation { get { return VelKozAnimationController.instance; } }

	protected override MonoBehaviour FindMovement() {
		return GetComponent<VelKozMoveTowardsPlayerBehavior>();
	}
}
