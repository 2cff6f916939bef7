/// <summary>
/// A poro is caught in a lane, with what it looked like and whether a powerup caught it.
/// </summary>
public class PoroCaughtEvent : IEvent
{
	public readonly int lane;
	public readonly Enums.SpecialPoroType poroType;
	public readonly bool hadMustache;
	public readonly bool wasGlittering;
	public readonly bool fromPowerup;

	public PoroCaughtEvent(int lane, Enums.SpecialPoroType poroType, bool hadMustache, bool wasGlittering, bool fromPowerup)
	{
		this.lane = lane;
		this.poroType = poroType;
		this.hadMustache = hadMustache;
		this.wasGlittering = wasGlittering;
		this.fromPowerup = fromPowerup;
	}
}
