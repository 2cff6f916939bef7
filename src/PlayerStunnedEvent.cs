/// <summary>
/// The player is stunned.
/// </summary>
public class PlayerStunnedEvent : IEvent
{
}
