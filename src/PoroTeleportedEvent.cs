/// <summary>
/// A poro is caught by a powerup and teleported.
/// </summary>
public class PoroTeleportedEvent : IEvent
{
}
