/// <summary>
/// A poro's ice is gone.
/// </summary>
public class IceRemovedEvent : IEvent
{
}
