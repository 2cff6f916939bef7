using UnityEngine;

/// <summary>
/// A powerup is bumped open.
/// </summary>
public class PowerupBumpedEvent : IEvent
{
	public readonly GameObject powerup;

	public PowerupBumpedEvent(GameObject powerup)
	{
		this.powerup = powerup;
	}
}
