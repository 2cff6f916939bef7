/*
 * Contract for grabbable objects: prepare a squeeze toward a grab transform, squeeze, and pull,
 * optionally from a powerup.
 */
using UnityEngine;

public abstract class GrabbableCollisionBehavior : MonoBehaviour 
{
	public abstract void PrepSqueeze(Transform grab);
	public abstract void SqueezeSelf();
	public abstract void PullSelf(bool fromPowerup = false); 
}
