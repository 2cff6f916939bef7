/// <summary>
/// A poro is spawned.
/// </summary>
public class NewPoroSpawnedEvent : IEvent
{
	public readonly Enums.SpecialPoroType poroType;

	public NewPoroSpawnedEvent(Enums.SpecialPoroType poroType)
	{
		this.poroType = poroType;
	}
}
