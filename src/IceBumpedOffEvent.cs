/// <summary>
/// A poro's ice is bumped off.
/// </summary>
public class IceBumpedOffEvent : IEvent
{
}
