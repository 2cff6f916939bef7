/// <summary>
/// A life is gained.
/// </summary>
public class LifeCollectedEvent : IEvent
{
}
