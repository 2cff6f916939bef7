/// <summary>
/// A poro's armor is bumped off.
/// </summary>
public class ArmorBumpedOffEvent : IEvent
{
}
