using System.Collections.Generic;

/// <summary>
/// A row of poros is bumped; the list holds the special IDs of the bumped poros.
/// </summary>
public class PoroBumpedEvent : IEvent
{
	public readonly int lane;
	public readonly Enums.SpecialPoroType poroType;
	public readonly List<int> bumpedPorosMinionIDs;

	public PoroBumpedEvent(int lane, Enums.SpecialPoroType poroType, List<int> bumpedPorosMinionIDs)
	{
		this.lane = lane;
		this.poroType = poroType;
		this.bumpedPorosMinionIDs = bumpedPorosMinionIDs;
	}
}
