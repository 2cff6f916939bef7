/// <summary>
/// A grab comes back empty.
/// </summary>
public class GrabMissedEvent : IEvent
{
}
