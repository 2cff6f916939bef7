/// <summary>
/// An event for the EventManager. Listeners subscribe by the event's class name.
/// </summary>
public interface IEvent
{
}
