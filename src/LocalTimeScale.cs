using UnityEngine;

/// <summary>
/// A time scale for one hierarchy (on its uppermost parent) or for the camera target, read through
/// TimeManager.DeltaTimeForObject. The factor is added to normal speed: 0 runs at the game's speed,
/// -0.5 at half of it, -1 stands still.
/// </summary>
public class LocalTimeScale : MonoBehaviour
{
	public float factor;
}
