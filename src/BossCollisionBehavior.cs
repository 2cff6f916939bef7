using UnityEngine;

/// <summary>
/// A boss the grab can catch: after the squeeze it is tossed over the player for the uppercut,
/// and its hit box is switched back on when the boss may be grabbed again.
/// </summary>
public abstract class BossCollisionBehavior : GrabbableCollisionBehavior {
	protected abstract void TossSelf();
	public abstract void ReenableBox();
}
