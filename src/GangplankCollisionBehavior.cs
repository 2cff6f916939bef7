/*
 * Plugs Gangplank's boss manager, animation controller and move-towards-player component into the
 * shared grab-and-toss logic.
 */
using UnityEngine;

public class GangplankCollisionBehavior : GrabbedBossCollisionBehavior {

	protected override BossAttackManager bossManager { get { return GangplankBossManager.instance; } }
	protected override BossAnimationController bossAnimation { get { return GangplankAnimationController.instance; } }

	protected override MonoBehaviour FindMovement() {
		return GetComponent<GangplankMoveTowardsPlayerBehavior>();
	}
}
