/*
 * Ties the shared grabbed-boss collision handling to this boss's manager, animation controller and
 * the movement behaviour on its object.
 */
using UnityEngine;

public class JinxCollisionBehavior : GrabbedBossCollisionBehavior {

	protected override BossAttackManager bossManager { get { return JinxBossManager.instance; } }
	protected override BossAnimationController bossAnimation { get { return JinxAnimationController.instance; } }

	protected override MonoBehaviour FindMovement() {
		return GetComponent<JinxMoveTowardsPlayerBehavior>();
	}
}
