using UnityEngine;

/// <summary>
/// A powerup leaves the screen or is used up without being bumped.
/// </summary>
public class PowerupLostEvent : IEvent
{
	public readonly GameObject powerup;

	public PowerupLostEvent(GameObject powerup)
	{
		this.powerup = powerup;
	}
}
