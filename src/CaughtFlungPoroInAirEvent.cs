/// <summary>
/// A flung poro is caught in the air.
/// </summary>
public class CaughtFlungPoroInAirEvent : IEvent
{
}
