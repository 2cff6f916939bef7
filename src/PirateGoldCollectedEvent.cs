/// <summary>
/// A pirate poro's coin is collected; poroID tells which pirate poro it came from.
/// </summary>
public class PirateGoldCollectedEvent : IEvent
{
	public readonly int poroID;

	public PirateGoldCollectedEvent(int poroID)
	{
		this.poroID = poroID;
	}
}
