/*
 * Ties the shared grabbed-boss collision handling to Lissandra's manager, animation controller and
 * the movement behaviour on her object.
 */
using UnityEngine;

public class LissandraCollisionBehavior : GrabbedBossCollisionBehavior {

	protected override BossAttackManager bossManager { get { return LissandraBossManager.instance; } }
	protected override BossAnimationController bossAnimation { get { return LissandraAnimationController.instance; } }

	protected override MonoBehaviour FindMovement() {
		return GetComponent<LissandraMoveTowardsPlayerBehavior>();
	}
}
