/// <summary>
/// An object that listens for events through the EventManager.
/// </summary>
public interface IEventListener
{
	bool HandleEvent(IEvent evt);
}
