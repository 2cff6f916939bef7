/// <summary>
/// A listener's handler for one event name.
/// </summary>
public delegate bool DelegateEventHandler(IEvent e);
