using UnityEngine;

/// <summary>
/// Common squeeze contract for things a grab can catch.
/// </summary>
public abstract class GrabbableCollisionBehavior : MonoBehaviour 
{
	public abstract void PrepSqueeze(Transform grab);
	public abstract void SqueezeSelf();
	public abstract void PullSelf(bool fromPowerup = false); 
}
