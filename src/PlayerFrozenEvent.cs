/// <summary>
/// The player is frozen.
/// </summary>
public class PlayerFrozenEvent : IEvent
{
}
