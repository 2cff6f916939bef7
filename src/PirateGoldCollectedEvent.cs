/// <summary>
/// A pirate poro's coin is collected; pirateID tells which pirate poro it came from.
/// </summary>
public class PirateGoldCollectedEvent : IEvent
{
	public readonly int pirateID;

	public PirateGoldCollectedEvent(int pirateID)
	{
		this.pirateID = pirateID;
	}
}
