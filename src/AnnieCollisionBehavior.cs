/*
 * Grab handling for Annie: the shared grabbed-boss collision logic, bound to Annie's boss manager,
 * animation controller and move-towards-player movement.
 */
using UnityEngine;

public class AnnieCollisionBehavior : GrabbedBossCollisionBehavior {

	protected override BossAttackManager bossManager { get { return AnnieBossManager.instance; } }
	protected override BossAnimationController bossAnimation { get { return AnnieAnimationController.instance; } }

	protected override MonoBehaviour FindMovement() {
		return GetComponent<AnnieMoveTowardsPlayerBehavior>();
	}
}
