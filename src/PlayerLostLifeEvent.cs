/// <summary>
/// The player loses a life.
/// </summary>
public class PlayerLostLifeEvent : IEvent
{
}
